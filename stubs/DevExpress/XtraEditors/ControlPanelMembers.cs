// Stand-in for DevExpress XtraEditors (DevExpress is served by no registry): members the control
// panel (006) uses. A tile frame keeps a tag; a tile's Appearance is its normal appearance, and a
// change to it (the back colour of a tile in error) redraws the tile.
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
	public partial class TileItemFrame
	{
		public object Tag { get; set; }
	}

	public partial class TileItem
	{
		bool appearanceHooked;

		public AppearanceObject Appearance
		{
			get
			{
				if (!appearanceHooked)
				{
					appearanceHooked = true;
					AppearanceItem.Normal.Changed += (s, e) => Update();
				}
				return AppearanceItem.Normal;
			}
		}
	}

	public partial class TileControl
	{
		public AppearanceObject ItemAppearance => AppearanceItem.Normal;
	}

	/// <summary>Designer code brackets a control's set-up with BeginInit/EndInit; nothing is deferred here.</summary>
	public partial class PanelControl : System.ComponentModel.ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
	}

	public partial class ListBoxControl : System.ComponentModel.ISupportInitialize
	{
		public bool ItemAutoHeight { get; set; }
		public void BeginInit() { }
		public void EndInit() { }
	}

	public static partial class XtraMessageBox
	{
		/// <summary>allowHtmlText is kept for the call's shape; the text is shown as it is.</summary>
		public static System.Windows.Forms.DialogResult Show(string text, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon, DefaultBoolean allowHtmlText) => System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon);
	}
}
