// Stand-in for DevExpress.Skins (DevExpress is served by no registry): skins are not drawn, the
// calls that turn them on are kept so that the project's start-up code runs.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.LookAndFeel;

namespace DevExpress.Skins
{
	public class SkinManager
	{
		public static SkinManager Default { get; } = new SkinManager();
		public static bool FormSkinsEnabled { get; private set; }
		public static void EnableFormSkins() => FormSkinsEnabled = true;
		public List<SkinContainer> Skins { get; } = new List<SkinContainer> { new SkinContainer("Basic") };
	}

	public class SkinContainer
	{
		public SkinContainer(string name) { SkinName = name; }
		public string SkinName { get; }
	}

	public class Skin
	{
		public SkinColors Colors { get; } = new SkinColors();
	}

	public static class CommonSkins
	{
		public static Skin GetSkin(UserLookAndFeel lookAndFeel) => new Skin();
	}

	public static class CommonColors
	{
		public static Color GetInformationColor(UserLookAndFeel lookAndFeel) => SystemColors.HotTrack;
	}

	/// <summary>Named colours of the current skin, taken from the system colours.</summary>
	public class SkinColors
	{
		public Color GetColor(string name)
		{
			switch (name)
			{
				case "WindowText": return SystemColors.WindowText;
				case "HighlightText": return SystemColors.HighlightText;
				case "Highlight": return SystemColors.Highlight;
				case "HighlightAlternate": return SystemColors.HotTrack;
				case "Window": return SystemColors.Window;
				case "Control": return SystemColors.Control;
				default: return Color.FromName(name);
			}
		}
	}
}
