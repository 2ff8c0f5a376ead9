// Small working replacement for the LemonUI menu library (SHVDN3 build): the same menus and items, driven by
// the game's frontend controls, and drawn as one text line each time a visible menu changes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GTA;
using LemonUI.Menus;

namespace LemonUI
{
	public sealed class ObjectPool
	{
		readonly List<NativeMenu> menus = new List<NativeMenu>();

		public void Add(NativeMenu menu) => menus.Add(menu);

		/// <summary>Handles the input of each visible menu and draws it; call it every frame.</summary>
		public void Process() => menus.ForEach(menu => menu.Process());
	}
}

namespace LemonUI.Menus
{
	public sealed class MenuPart
	{
		public Color Color { get; set; }
	}

	public class NativeItem
	{
		public NativeItem(string title, string description = "")
		{
			Title = title;
			Description = description;
		}

		public string Title { get; set; }
		public string Description { get; set; }

		public event EventHandler Activated;

		internal virtual string Text => Title;

		internal virtual void Activate() => Activated?.Invoke(this, EventArgs.Empty);

		internal virtual void Change(int step)
		{
		}
	}

	public class NativeCheckboxItem : NativeItem
	{
		bool check;

		public NativeCheckboxItem(string title, string description = "", bool check = false) : base(title, description)
		{
			this.check = check;
		}

		/// <summary>Raises CheckboxChanged whenever it takes a new value, by code too.</summary>
		public bool Checked
		{
			get => check;
			set
			{
				if (check == value)
				{
					return;
				}
				check = value;
				CheckboxChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public event EventHandler CheckboxChanged;

		internal override string Text => (Checked ? "[x] " : "[ ] ") + Title;

		internal override void Activate()
		{
			Checked = !Checked;
			base.Activate();
		}
	}

	public class NativeListItem<T> : NativeItem
	{
		readonly List<T> items;
		int index;

		public NativeListItem(string title, string description, params T[] items) : base(title, description)
		{
			this.items = items.ToList();
		}

		public T SelectedItem => items[index];

		internal override string Text => $"{Title} < {SelectedItem} >";

		internal override void Change(int step) => index = (index + step + items.Count) % items.Count;
	}

	public class NativeMenu
	{
		bool visible;
		int openedFrame;
		int selected;
		string drawn;

		public NativeMenu(string title, string subtitle)
		{
			Title = title;
			Subtitle = subtitle;
		}

		public string Title { get; set; }
		public string Subtitle { get; set; }
		public List<NativeItem> Items { get; } = new List<NativeItem>();
		public MenuPart Banner { get; } = new MenuPart();
		public MenuPart BannerText { get; } = new MenuPart();

		/// <summary>An opened menu starts on its first item, and takes no input until the next frame.</summary>
		public bool Visible
		{
			get => visible;
			set
			{
				if (value && !visible)
				{
					openedFrame = Game.FrameCount;
					selected = 0;
				}
				visible = value;
				drawn = null;
			}
		}

		public void Add(NativeItem item) => Items.Add(item);

		internal void Process()
		{
			if (!Visible)
			{
				return;
			}
			Draw();
			if (openedFrame == Game.FrameCount)
			{
				return;
			}
			if (selected >= Items.Count)
			{
				selected = 0;
			}
			if (Game.IsControlJustPressed(Control.FrontendCancel))
			{
				Visible = false;
			}
			else if (Items.Count > 0 && Game.IsControlJustPressed(Control.FrontendUp))
			{
				selected = (selected + Items.Count - 1) % Items.Count;
			}
			else if (Items.Count > 0 && Game.IsControlJustPressed(Control.FrontendDown))
			{
				selected = (selected + 1) % Items.Count;
			}
			else if (Items.Count > 0 && Game.IsControlJustPressed(Control.FrontendLeft))
			{
				Items[selected].Change(-1);
			}
			else if (Items.Count > 0 && Game.IsControlJustPressed(Control.FrontendRight))
			{
				Items[selected].Change(1);
			}
			else if (Items.Count > 0 && Game.IsControlJustPressed(Control.FrontendAccept))
			{
				Items[selected].Activate();
			}
			Draw();
		}

		/// <summary>Prints the menu when it is visible and differs from what was printed last.</summary>
		void Draw()
		{
			if (!Visible)
			{
				return;
			}
			if (selected >= Items.Count)
			{
				selected = 0;
			}
			string text = $"[menu] {Title} / {Subtitle}: " + string.Join(" | ", Items.Select((item, i) => (i == selected ? "> " : "") + item.Text));
			if (text != drawn)
			{
				Console.WriteLine(text);
				drawn = text;
			}
		}
	}
}
