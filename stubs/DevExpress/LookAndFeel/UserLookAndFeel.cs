// Stand-in for DevExpress.LookAndFeel (DevExpress is served by no registry): the skin and
// look-and-feel settings the project sets. Skins are not drawn; System.Windows.Forms draws the
// controls in its own style, and the settings are kept so that they can be read back.
using System;
using System.Drawing;

namespace DevExpress.LookAndFeel
{
	public enum TouchUIMode { Default, True, False }

	public class UserLookAndFeel
	{
		public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
		public string SkinName { get; set; } = "Basic";
		public event EventHandler StyleChanged;
		public void SetSkinStyle(string skinName) { SkinName = skinName; StyleChanged?.Invoke(this, EventArgs.Empty); }
		public void SetSkinStyle(string skinName, string paletteName) => SetSkinStyle(skinName);
		public void UpdateStyleSettings() => StyleChanged?.Invoke(this, EventArgs.Empty);
	}
}
