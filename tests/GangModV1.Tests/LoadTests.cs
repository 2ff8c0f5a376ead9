/*
 * Checks start-up with the shipped scripts folder, and with the INI, the radio sound or the whole
 * sounds folder removed. In each missing case the mod reports what is absent and prints no
 * version, prompt or start blip.
 */
using System.IO;
using Xunit;

namespace GangModV1.Tests
{
	public class LoadTests
	{
		[Fact]
		public void LoadsWithTheShippedFiles()
		{
			string output = new Host().Run("state\n");
			Assert.Contains("Mod Version 1.00", output);
			Assert.Contains("[state] blip Start - Gang sprite Weed color 37 at (0.4408, -1824.528, 29.5366)", output);
		}

		[Fact]
		public void WithoutTheIniItWritesItWithTheDefaultsAndStaysOff()
		{
			// host.Ini is read after the run and before the folder is deleted, so it shows the
			// file the mod rewrote with defaults.
			var host = new Host(scripts => File.Delete(Path.Combine(scripts, "LS_FactionWarfare.ini")));
			string output = host.Run(Host.JoinSpot + "tick\nkey F11\nstate\n");
			Assert.Contains("LS_FactionWarfare.ini Is Not Found", output);
			Assert.DoesNotContain("Mod Version 1.00", output);
			Assert.DoesNotContain("[help]", output);
			Assert.DoesNotContain("Start - Gang", output);
			Assert.Contains("[Config]\nMenu_Key=F11\n", host.Ini);
			Assert.Contains("[Missions Config]\nTHE REVENGE=False\n", host.Ini);
		}

		[Fact]
		public void WithoutTheRadioSoundItStaysOff()
		{
			string output = new Host(scripts => File.Delete(Path.Combine(scripts, "sounds", "radio.wav"))).Run(Host.JoinSpot + "tick\nstate\n");
			Assert.Contains("radio.wav is missing in sounds folder", output);
			Assert.DoesNotContain("Sounds Folder Is Not Found", output);
			Assert.DoesNotContain("Mod Version 1.00", output);
			Assert.DoesNotContain("[help]", output);

			// With the whole folder gone, the folder and the sound file are both reported.
			output = new Host(scripts => Directory.Delete(Path.Combine(scripts, "sounds"), true)).Run("tick\n");
			Assert.Contains("Sounds Folder Is Not Found", output);
			Assert.Contains("radio.wav is missing in sounds folder", output);
			Assert.DoesNotContain("Mod Version 1.00", output);
		}
	}
}
