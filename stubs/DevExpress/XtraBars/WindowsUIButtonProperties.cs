// Stand-in for DevExpress.XtraBars.Docking2010 (DevExpress is served by no registry): the short
// designer constructor of a button with an image, and the button's Properties view.
using System.Drawing;

namespace DevExpress.XtraBars.Docking2010
{
	public class WindowsUIButtonProperties
	{
		readonly WindowsUIButton owner;
		internal WindowsUIButtonProperties(WindowsUIButton owner) { this.owner = owner; }
		public string Caption { get => owner.Caption; set => owner.Caption = value; }
	}

	public partial class WindowsUIButton
	{
		public WindowsUIButton(string caption, Image image, int imageIndex, ButtonStyle style, int groupIndex)
			: this(caption, style)
		{
			ImageOptions.Image = image;
			ImageOptions.ImageIndex = imageIndex;
		}

		public WindowsUIButtonProperties Properties => new WindowsUIButtonProperties(this);
	}
}
