using System;
using System.Diagnostics;
using System.IO;

namespace GangModV1.Tests
{
	/// <summary>Runs the built ScriptHost.exe under Mono in a fresh copy of scripts/, feeding it commands.</summary>
	public sealed class Host
	{
		public const string JoinSpot = "goto 0.4408 -1824.528 29.5366\n";
		public const string Ballas = JoinSpot + "key E\npress FrontendAccept\npress FrontendDown\npress FrontendAccept\n";
		public const string Vagos = JoinSpot + "key E\npress FrontendDown\npress FrontendAccept\npress FrontendDown\npress FrontendAccept\n";
		public const string Families = JoinSpot + "key E\npress FrontendDown\npress FrontendDown\npress FrontendAccept\npress FrontendDown\npress FrontendAccept\n";

		public string Folder { get; } = Path.Combine(Path.GetTempPath(), "gangmod-" + Guid.NewGuid().ToString("N"));

		public Host(Action<string> prepare = null)
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "GangModV1.sln")))
			{
				root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
			}
			Copy(Path.Combine(root, "scripts"), Path.Combine(Folder, "scripts"));
			prepare?.Invoke(Path.Combine(Folder, "scripts"));
		}

		/// <summary>The INI file as the last run left it.</summary>
		public string Ini { get; private set; }

		/// <summary>The output cut at each `state`: [1] is the first state and what follows it up to the next.</summary>
		public static string[] States(string output) => output.Split(new[] { "[state] player " }, StringSplitOptions.None);

		public static int Count(string output, string text) => output.Split(new[] { text }, StringSplitOptions.None).Length - 1;

		static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
			{
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			}
			foreach (string dir in Directory.GetDirectories(from))
			{
				Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
			}
		}

		/// <summary>The host's whole output for these commands, in a folder used once; the script hook's [error] lines fail the test.</summary>
		public string Run(string commands, bool errorsAllowed = false)
		{
			var start = new ProcessStartInfo("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScriptHost.exe")}\" \"{Folder}\"")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				UseShellExecute = false,
			};
			using (Process process = Process.Start(start))
			{
				process.StandardInput.Write(commands);
				process.StandardInput.Close();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				string ini = Path.Combine(Folder, "scripts", "LS_FactionWarfare.ini");
				Ini = File.Exists(ini) ? File.ReadAllText(ini) : null;
				Directory.Delete(Folder, true);
				if (!errorsAllowed && output.Contains("[error]"))
				{
					throw new Exception("the host printed an error:\n" + output);
				}
				return output;
			}
		}
	}
}
