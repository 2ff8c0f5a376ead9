// Plain stand-in for the game world: spawning, blips, ped look-ups, markers, the script camera, hashes and the
// script hook's INI settings.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GTA.Math;

namespace GTA
{
	public static class World
	{
		internal static readonly List<string> markers = new List<string>();

		/// <summary>The markers drawn during the last frame.</summary>
		public static IReadOnlyList<string> Markers => markers;

		public static Ped CreatePed(Model model, Vector3 position, float heading = 0f) => new Ped(model, position, heading);

		public static Vehicle CreateVehicle(Model model, Vector3 position, float heading = 0f) => new Vehicle(model, position, heading);

		/// <summary>A blip at a point, or over an area when a radius is given.</summary>
		public static Blip CreateBlip(Vector3 position, float radius = 0f) => new Blip(null, position, radius);

		public static Ped[] GetAllPeds(params Model[] models) => Entity.all.OfType<Ped>().Where(p => models.Length == 0 || models.Contains(p.Model)).ToArray();

		public static Vehicle[] GetAllVehicles() => Entity.all.OfType<Vehicle>().ToArray();

		public static Blip[] GetAllBlips() => Blip.all.ToArray();

		public static Ped[] GetNearbyPeds(Vector3 position, float radius, params Model[] models) => GetAllPeds(models).Where(p => p.Position.DistanceTo(position) <= radius).ToArray();

		/// <summary>Around a ped, leaving that ped out.</summary>
		public static Ped[] GetNearbyPeds(Ped ped, float radius, params Model[] models) => GetNearbyPeds(ped.Position, radius, models).Where(p => p != ped).ToArray();

		public static void DrawMarker(MarkerType type, Vector3 pos, Vector3 dir, Vector3 rot, Vector3 scale, Color color) => markers.Add($"{type} at {pos}");
	}

	public sealed class Camera
	{
		public static Camera Create(ScriptedCameraNameHash hash, Vector3 position, Vector3 rotation, float fieldOfView, bool active, EulerRotationOrder rotationOrder) => new Camera { IsActive = active };

		public bool IsActive { get; set; }

		public void PointAt(Vector3 position)
		{
		}

		public void Delete() => IsActive = false;
	}

	public static class ScriptCameraDirector
	{
		public static bool IsRendering { get; private set; }

		public static void StartRendering(bool ease = false) => IsRendering = true;

		public static void StopRendering(bool ease = false) => IsRendering = false;
	}

	public static class StringHash
	{
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();

		/// <summary>The game's one-at-a-time hash of the lower-cased string.</summary>
		public static uint AtStringHash(string text)
		{
			uint hash = 0;
			foreach (char c in text.ToLowerInvariant())
			{
				hash += c;
				hash += hash << 10;
				hash ^= hash >> 6;
			}
			hash += hash << 3;
			hash ^= hash >> 11;
			hash += hash << 15;
			names[unchecked((int)hash)] = text;
			return hash;
		}

		/// <summary>The name last hashed to this value, else the number.</summary>
		public static string NameOf(int hash) => names.TryGetValue(hash, out string name) ? name : hash.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>An INI file: [section] lines, then key=value lines.</summary>
	public sealed class ScriptSettings
	{
		readonly string path;
		readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();

		ScriptSettings(string path)
		{
			this.path = path;
		}

		/// <summary>A backslash is a directory separator, as on the game's own system.</summary>
		public static ScriptSettings Load(string filename)
		{
			var settings = new ScriptSettings(filename.Replace('\\', '/'));
			if (File.Exists(settings.path))
			{
				string section = "";
				foreach (string raw in File.ReadAllLines(settings.path))
				{
					string line = raw.Trim();
					int eq = line.IndexOf('=');
					if (line.StartsWith("[") && line.EndsWith("]"))
					{
						section = line.Substring(1, line.Length - 2);
					}
					else if (eq > 0)
					{
						settings.SetValue(section, line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
					}
				}
			}
			return settings;
		}

		/// <summary>Parses the value into the default's type; a missing key or an unreadable value gives the default.</summary>
		public T GetValue<T>(string section, string name, T defaultvalue)
		{
			if (!sections.TryGetValue(section, out var keys) || !keys.TryGetValue(name, out string value))
			{
				return defaultvalue;
			}
			try
			{
				return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), value, true) : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException)
			{
				return defaultvalue;
			}
		}

		public void SetValue<T>(string section, string name, T value)
		{
			if (!sections.TryGetValue(section, out var keys))
			{
				sections[section] = keys = new Dictionary<string, string>();
			}
			keys[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public bool Save()
		{
			var text = new StringBuilder();
			foreach (var section in sections)
			{
				text.Append('[').Append(section.Key).Append("]\n");
				foreach (var key in section.Value)
				{
					text.Append(key.Key).Append('=').Append(key.Value).Append('\n');
				}
				text.Append('\n');
			}
			File.WriteAllText(path, text.ToString());
			return true;
		}
	}
}
