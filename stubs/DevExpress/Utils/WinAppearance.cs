// Stand-in for DevExpress.Utils (DevExpress is served by no registry): the appearance, image
// and context-button types the project's WinForms code uses. Called members only; an appearance
// hands its font and colours to the System.Windows.Forms control that owns it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public enum DefaultBoolean { True, False, Default }
	public enum HorzAlignment { Default, Near, Center, Far }
	public enum VertAlignment { Default, Top, Center, Bottom }
	public enum WordWrap { Default, Wrap, NoWrap }
	public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
	public enum FormatType { None, Numeric, DateTime, Custom }

	public class TextOptions
	{
		public HorzAlignment HAlignment { get; set; }
		public VertAlignment VAlignment { get; set; }
		public WordWrap WordWrap { get; set; }
		public Trimming Trimming { get; set; }
	}

	public class AppearanceOptions
	{
		public bool UseFont { get; set; }
		public bool UseBackColor { get; set; }
		public bool UseForeColor { get; set; }
		public bool UseBorderColor { get; set; }
		public bool UseTextOptions { get; set; }
		public bool UseImage { get; set; }
	}

	/// <summary>Font, colours and text options; Changed tells the owning control to apply them.</summary>
	public class AppearanceObject
	{
		Font font;
		Color backColor = Color.Empty, foreColor = Color.Empty;
		public static Font DefaultFont { get; set; } = Control.DefaultFont;
		public event EventHandler Changed;
		public AppearanceOptions Options { get; } = new AppearanceOptions();
		public TextOptions TextOptions { get; } = new TextOptions();
		public Font Font { get => font ?? DefaultFont; set { font = value; OnChanged(); } }
		public Color BackColor { get => backColor; set { backColor = value; OnChanged(); } }
		/// <summary>
		/// Unlike Font, BackColor and ForeColor, setting BackColor2 or BorderColor raises no
		/// Changed event in this stub, and ApplyTo leaves both out; the DevExpress AppearanceObject
		/// raises Changed when any of its appearance properties is set.
		/// </summary>
		public Color BackColor2 { get; set; }
		public Color ForeColor { get => foreColor; set { foreColor = value; OnChanged(); } }
		public Color BorderColor { get; set; }
		public Image Image { get; set; }
		internal bool HasFont => font != null;
		public void Reset() { font = null; backColor = foreColor = Color.Empty; OnChanged(); }
		void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

		/// <summary>Copies the set font and colours onto a WinForms control.</summary>
		public void ApplyTo(Control control)
		{
			if (font != null) control.Font = font;
			if (!backColor.IsEmpty) control.BackColor = backColor;
			if (!foreColor.IsEmpty) control.ForeColor = foreColor;
		}

		internal ContentAlignment ToContentAlignment(ContentAlignment fallback)
		{
			if (TextOptions.HAlignment == HorzAlignment.Default && TextOptions.VAlignment == VertAlignment.Default) return fallback;
			int col = TextOptions.HAlignment == HorzAlignment.Center ? 1 : TextOptions.HAlignment == HorzAlignment.Far ? 2 : 0;
			int row = TextOptions.VAlignment == VertAlignment.Center ? 1 : TextOptions.VAlignment == VertAlignment.Bottom ? 2 : 0;
			return (ContentAlignment)(1 << (row * 4 + col));
		}
	}

	/// <summary>Appearances of an element in its states (tiles, button panels).</summary>
	public class StateAppearances
	{
		public AppearanceObject Normal { get; } = new AppearanceObject();
		public AppearanceObject Hovered { get; } = new AppearanceObject();
		public AppearanceObject Pressed { get; } = new AppearanceObject();
		public AppearanceObject Selected { get; } = new AppearanceObject();
		public AppearanceObject Disabled { get; } = new AppearanceObject();
	}

	/// <summary>Holds images by index and key, as an ImageList does.</summary>
	public class ImageCollection : Component, ISupportInitialize
	{
		readonly ImageList list = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
		public ImageCollection() { Images = new ImageCollectionImages(list); }
		public ImageCollection(IContainer container) : this() { container?.Add(this); }
		public Size ImageSize { get => list.ImageSize; set => list.ImageSize = value; }
		public ImageCollectionImages Images { get; }
		/// <summary>The designer's serialized images; the placeholder resources hold none.</summary>
		public ImageCollectionStreamer ImageStream { get; set; }
		public Image this[int index] => index >= 0 && index < list.Images.Count ? list.Images[index] : null;
		public void BeginInit() { }
		public void EndInit() { }
		protected override void Dispose(bool disposing) { if (disposing) list.Dispose(); base.Dispose(disposing); }
	}

	/// <summary>
	/// This type is empty and ImageCollection never reads it, so an ImageStream assigned in
	/// designer code adds no images to the collection; in DevExpress, that stream restores the
	/// collection's images.
	/// </summary>
	[Serializable]
	public class ImageCollectionStreamer { }

	public class ImageCollectionImages
	{
		readonly ImageList list;
		internal ImageCollectionImages(ImageList list) { this.list = list; }
		public int Count => list.Images.Count;
		public Image this[int index] => list.Images[index];
		public void Add(Image image) => list.Images.Add(image);
		public void Add(Image image, string key) => list.Images.Add(key, image);
		/// <summary>Names an image; an image the (placeholder) image stream did not hold is
		/// added blank first.</summary>
		public void SetKeyName(int index, string name)
		{
			while (list.Images.Count <= index) list.Images.Add(new Bitmap(list.ImageSize.Width, list.ImageSize.Height));
			list.Images.SetKeyName(index, name);
		}
	}

	public enum ContextItemVisibility { Auto, Visible, Hidden }
	public enum ContextItemAlignment { TopNear, TopFar, BottomNear, BottomFar, CenterNear, CenterFar, MiddleTop, MiddleBottom, Center }

	public class ContextItem
	{
		public string Name { get; set; }
		public Guid Id { get; set; }
		public ContextItemAlignment Alignment { get; set; }
		public bool Visible { get; set; } = true;
		public ContextItemVisibility Visibility { get; set; }
		public object Tag { get; set; }
	}

	public class ContextButton : ContextItem
	{
		public Image Glyph { get; set; }
		public string Caption { get; set; }
		public string ToolTip { get; set; }
		public string ToolTipTitle { get; set; }
	}

	public class ContextItemCollection : List<ContextItem> { }

	public class ContextItemClickEventArgs : EventArgs
	{
		public ContextItemClickEventArgs(ContextItem item, object dataItem) { Item = item; DataItem = dataItem; }
		public ContextItem Item { get; }
		public object DataItem { get; }
	}
	public delegate void ContextItemClickEventHandler(object sender, ContextItemClickEventArgs e);

	public class ContextButtonOptions
	{
		public Color TopPanelColor { get; set; }
		public Color BottomPanelColor { get; set; }
		public Padding TopPanelPadding { get; set; }
		public Padding BottomPanelPadding { get; set; }
		public int Indent { get; set; }
	}

	public class SuperToolTip
	{
		public List<object> Items { get; } = new List<object>();
	}
}

namespace DevExpress.Utils.Svg
{
	/// <summary>An SVG picture kept as its text; the stand-in draws nothing from it.</summary>
	public class SvgImage
	{
		public SvgImage() { }
		public SvgImage(System.IO.Stream stream) { using (var r = new System.IO.StreamReader(stream)) Text = r.ReadToEnd(); }
		public string Text { get; }
		public static SvgImage FromStream(System.IO.Stream stream) => new SvgImage(stream);
		public static implicit operator SvgImage(byte[] data) => data == null ? null : new SvgImage(new System.IO.MemoryStream(data));
	}
}

namespace DevExpress.Utils.Animation
{
	public enum WaitingAnimatorType { Default, Ring, Line, Bar }
}

namespace DevExpress.Utils.Drawing
{
	public enum ImageLayoutMode { Default, Stretch, ZoomInside, ZoomOutside, MiddleCenter, Squeeze }
}
