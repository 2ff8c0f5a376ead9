// Plain stand-in for the script hook (ScriptHookVDotNet v3): scripts, their events, the player and the controls.
// ScriptDomain is the part the example host drives: it loads the mod's scripts and feeds them keys and frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace GTA
{
	public abstract class Script
	{
		public event EventHandler Tick;
		public event KeyEventHandler KeyDown;
		public event EventHandler Aborted;

		internal bool Running = true;

		/// <summary>Returns at once: nothing else runs meanwhile.</summary>
		public static void Wait(int ms)
		{
		}

		internal void Raise(Action<Script> handler)
		{
			if (!Running)
			{
				return;
			}
			try
			{
				handler(this);
			}
			catch (Exception e)
			{
				Running = false;
				Console.WriteLine($"[error] {GetType().Name}: {e}");
			}
		}

		internal void RaiseTick() => Raise(s => s.Tick?.Invoke(s, EventArgs.Empty));

		internal void RaiseKeyDown(Keys key) => Raise(s => s.KeyDown?.Invoke(s, new KeyEventArgs(key)));

		internal void RaiseAborted() => Raise(s => s.Aborted?.Invoke(s, EventArgs.Empty));
	}

	/// <summary>The host's side of the script hook.</summary>
	public static class ScriptDomain
	{
		static readonly List<Script> scripts = new List<Script>();

		/// <summary>Constructs every Script subclass of the assembly, in the order the assembly lists them.</summary>
		public static void Load(Assembly assembly)
		{
			foreach (Type type in assembly.GetTypes())
			{
				if (!type.IsSubclassOf(typeof(Script)) || type.IsAbstract)
				{
					continue;
				}
				try
				{
					scripts.Add((Script)Activator.CreateInstance(type));
				}
				catch (TargetInvocationException e)
				{
					Console.WriteLine($"[error] {type.Name}: {e.InnerException}");
				}
			}
		}

		public static void KeyDown(Keys key) => scripts.ForEach(s => s.RaiseKeyDown(key));

		public static void Frame()
		{
			Game.FrameCount++;
			World.markers.Clear();
			scripts.ForEach(s => s.RaiseTick());
			Game.justPressed.Clear();
			UI.Screen.EndFrame();
		}

		public static void Abort() => scripts.ForEach(s => s.RaiseAborted());
	}

	public static class Game
	{
		internal static readonly HashSet<Control> justPressed = new HashSet<Control>();
		static readonly HashSet<Control> held = new HashSet<Control>();

		public static Player Player { get; } = new Player();

		public static int FrameCount { get; internal set; }

		public static bool IsRadarShown { get; internal set; } = true;

		public static bool IsControlJustPressed(Control control) => justPressed.Contains(control);

		public static bool IsControlPressed(Control control) => held.Contains(control) || justPressed.Contains(control);

		/// <summary>The host presses a control; it counts as just pressed during the next frame.</summary>
		public static void Press(Control control) => justPressed.Add(control);

		/// <summary>The host holds or releases a control across frames.</summary>
		public static void Hold(Control control, bool down)
		{
			if (down)
			{
				held.Add(control);
			}
			else
			{
				held.Remove(control);
			}
		}
	}

	public sealed class Player
	{
		internal Player()
		{
			Character = World.CreatePed(new Model("player_zero"), new Math.Vector3(-20f, -1800f, 29.5f), 0f);
			Character.RelationshipGroup = new RelationshipGroup(StringHash.AtStringHash("PLAYER"));
		}

		public Ped Character { get; internal set; }

		/// <summary>Set by the host: what the player aims at.</summary>
		public Entity TargetedEntity { get; set; }

		public void DisableFiringThisFrame()
		{
		}
	}
}
