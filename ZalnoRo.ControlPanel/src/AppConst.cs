/*
 * Turns colors of the current DevExpress skin into "R,G,B" strings for HTML-formatted text, and
 * holds a tile size constant. Each property reads the skin of UserLookAndFeel.Default on every
 * call, so a skin change shows up on the next read. HtmlTextColor is a darkened copy of the skin's
 * WindowText color.
 */
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting.BarCode;


namespace ZalnoRo.ControlPanel
{
	public class AppConst
	{
		public const int
			TileSize = 170;

		public static string HtmlInformationColor
		{
			get
			{
				return GetRGBColor(CommonColors.GetInformationColor(UserLookAndFeel.Default));
			}
		}

		public static string HtmlHighlightTextColor
		{
			get
			{
				return GetRGBColor(CommonSkins.GetSkin(UserLookAndFeel.Default).Colors.GetColor("HighlightText"));
			}
		}

		public static string HtmlHighlightAlternateTextColor
		{
			get
			{
				return GetRGBColor(CommonSkins.GetSkin(UserLookAndFeel.Default).Colors.GetColor("HighlightAlternate"));
			}
		}

		public static string HtmlTextColor
		{
			get
			{
				// Same source color as HtmlWindowTextColor, but each channel is darkened by
				// GetHighlight.
				return GetRGBColorHighlight(CommonSkins.GetSkin(UserLookAndFeel.Default).Colors.GetColor("WindowText"));
			}
		}

		public static string HtmlWindowTextColor
		{
			get
			{
				return GetRGBColor(CommonSkins.GetSkin(UserLookAndFeel.Default).Colors.GetColor("WindowText"));
			}
		}

		private static string GetRGBColor(System.Drawing.Color color)
		{
			return string.Format("{0},{1},{2}", color.R, color.G, color.B);
		}

		private static string GetRGBColorHighlight(System.Drawing.Color color)
		{
			return string.Format("{0},{1},{2}", GetHighlight(color.R), GetHighlight(color.G), GetHighlight(color.B));
		}

		/// <summary>
		/// Subtracts 50 and clamps at zero, so the cast to byte never wraps: 200 becomes 150, while
		/// 30 gives -20 and becomes 0.
		/// </summary>
		private static byte GetHighlight(byte p)
		{
			int value = p - 50;
			if (value < 0)
			{
				value = 0;
			}
			return (byte)value;
		}
	}
}
