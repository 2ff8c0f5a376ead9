// Example host: loads the mod's scripts as the game's script hook would, then reads one command a line from
// standard input (frames, keys, controls and world changes) and prints the world on `state` and after the unload.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;

static class Program
{
	static void Main(string[] args)
	{
		// The first argument, or "." when none is given, becomes the working directory, so
		// relative paths the scripts open resolve against it.
		Directory.SetCurrentDirectory(args.Length > 0 ? args[0] : ".");
		// The scripts are constructed once, before any command is read and before any frame runs.
		ScriptDomain.Load(Assembly.Load("GangModV1"));
		string line;
		// Input ends at end of stream or at a line that trims to "quit"; either way, the scripts
		// are then aborted and the final state is printed.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			// Empty entries are dropped, so "tick   3" gives ["tick", "3"] and a blank line gives
			// an empty array, which is skipped.
			string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				if (w.Length > 0)
				{
					Run(w);
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException || e is InvalidCastException)
			{
				// Only these exception types count as a malformed command: too few words, an
				// unparsable number, an unknown enum name, a handle that matches no entity, or a
				// vehicle given where a ped is needed. Any other exception ends the host.
				Console.WriteLine($"[host] bad command: {line}");
			}
		}
		// Aborted is raised before the last printout, so it shows the world after the scripts'
		// cleanup.
		ScriptDomain.Abort();
		State();
	}

	/// <summary>
	/// This is read on each use because a native call can switch the player to another ped.
	/// </summary>
	static Ped Player => Game.Player.Character;

	/// <summary>
	/// Invariant culture makes "1.5" parse the same under any system locale.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// Reads the three words from index i, so "goto 1 2 3" with i = 1 gives (1, 2, 3).
	/// </summary>
	static Vector3 V(string[] w, int i) => new Vector3(F(w[i]), F(w[i + 1]), F(w[i + 2]));

	/// <summary>
	/// An unknown handle gives null, so "aim 99" sets a null target without error, while other
	/// commands fail with a bad command when they use it.
	/// </summary>
	static Entity E(string s) => s == "player" ? Player : Entity.FromHandle(int.Parse(s));

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "tick":
				// "tick" alone runs one frame and "tick 5" runs five; zero or a negative count
				// runs none.
				for (int i = w.Length > 1 ? int.Parse(w[1]) : 1; i > 0; i--)
				{
					ScriptDomain.Frame();
				}
				break;
			case "key":
				// A key and a press each run one frame at once, because a press counts only during
				// the frame that follows and is cleared after it.
				ScriptDomain.KeyDown((Keys)Enum.Parse(typeof(Keys), w[1]));
				ScriptDomain.Frame();
				break;
			case "press":
				Game.Press((GTA.Control)Enum.Parse(typeof(GTA.Control), w[1]));
				ScriptDomain.Frame();
				break;
			case "hold":
			case "release":
				// Holding or releasing runs no frame, so the change is seen only on the next tick.
				Game.Hold((GTA.Control)Enum.Parse(typeof(GTA.Control), w[1]), w[0] == "hold");
				break;
			case "goto":
				Player.Position = V(w, 1);
				break;
			case "spawn":
				// Words 2 to 4 give the position, and an optional sixth word names a relationship
				// group, which is hashed by name.
				Ped ped = World.CreatePed(new Model(w[1]), V(w, 2));
				if (w.Length > 5)
				{
					ped.RelationshipGroup = new RelationshipGroup(StringHash.AtStringHash(w[5]));
				}
				Console.WriteLine($"[host] ped {ped.Handle}");
				break;
			case "vehicle":
				Vector3 p = Player.Position;
				// The vehicle is placed 2 units along X from the player and recorded as the
				// player's last vehicle.
				Player.LastVehicle = World.CreateVehicle(new Model(w[1]), new Vector3(p.X + 2f, p.Y, p.Z));
				Console.WriteLine($"[host] vehicle {Player.LastVehicle.Handle}");
				break;
			case "aim":
				// "none" clears the aim.
				Game.Player.TargetedEntity = w[1] == "none" ? null : E(w[1]);
				break;
			// Both words must name peds.
			case "attack":
				((Ped)E(w[1])).Task.Combat((Ped)E(w[2]));
				break;
			case "kill":
				E(w[1]).Kill();
				break;
			case "weapon":
				// Gives 100 rounds and equips the weapon at once.
				Player.Weapons.Give((WeaponHash)Enum.Parse(typeof(WeaponHash), w[1]), 100, true, true);
				break;
			case "state":
				State();
				break;
			default:
				Console.WriteLine($"[host] unknown command: {w[0]}");
				break;
		}
	}

	/// <summary>
	/// Gives the handle, or "-" for null.
	/// </summary>
	static string H(Entity e) => e?.Handle.ToString() ?? "-";

	static void State()
	{
		// The player is also listed among the peds below, because the player's ped is in the
		// world's list.
		Console.WriteLine($"[state] player {Player.Handle} {Player.Model} at {Player.Position} group {Player.RelationshipGroup} weapons {string.Join(",", Player.Weapons.Owned)} current {Player.Weapons.Current.Hash} frozen {Player.IsPositionFrozen} invincible {Player.IsInvincible}");
		foreach (Ped ped in World.GetAllPeds())
		{
			string seat = ped.IsInVehicle() ? $"{ped.CurrentVehicle.Handle} seat {ped.Seat}" : "-";
			Console.WriteLine($"[state] ped {ped.Handle} {ped.Model} at {ped.Position} group {ped.RelationshipGroup} dead {ped.IsDead} persistent {ped.IsPersistent} blocking {ped.BlockPermanentEvents} blip {ped.AttachedBlip?.Name ?? "-"} task {ped.TaskName ?? "-"} {H(ped.TaskTarget)} anim {ped.Animation ?? "-"} combat {H(ped.CombatTarget)} vehicle {seat}");
		}
		foreach (Vehicle vehicle in World.GetAllVehicles())
		{
			Console.WriteLine($"[state] vehicle {vehicle.Handle} {vehicle.Model} at {vehicle.Position} dead {vehicle.IsDead} persistent {vehicle.IsPersistent} blip {vehicle.AttachedBlip?.Name ?? "-"}");
		}
		foreach (Blip blip in World.GetAllBlips())
		{
			Console.WriteLine($"[state] blip {blip.Name} sprite {blip.Sprite} color {blip.Color} at {blip.Position} radius {blip.Radius} entity {H(blip.Entity)}");
		}
		// Pairs are sorted by both group names so that the output order does not depend on the
		// dictionary's order.
		foreach (var pair in Function.Relationships.OrderBy(r => StringHash.NameOf(r.Key.Item1)).ThenBy(r => StringHash.NameOf(r.Key.Item2)))
		{
			Console.WriteLine($"[state] relationship {StringHash.NameOf(pair.Key.Item1)} {StringHash.NameOf(pair.Key.Item2)} {pair.Value}");
		}
		Console.WriteLine($"[state] camera rendering {ScriptCameraDirector.IsRendering} radar {Game.IsRadarShown} faded {GTA.UI.Screen.IsFadedOut}");
		// Only markers from the last frame are listed, because each frame clears them.
		foreach (string marker in World.Markers)
		{
			Console.WriteLine($"[state] marker {marker}");
		}
	}
}
