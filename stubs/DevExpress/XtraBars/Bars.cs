// Stand-in for DevExpress.XtraBars bars, ribbon and gallery (DevExpress is served by no
// registry). BarManager's dock controls are plain panels; a ribbon is a ToolStrip whose buttons
// are its bar items; the gallery is a FlowLayoutPanel of captioned pictures.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
	public class ItemClickEventArgs : EventArgs
	{
		public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
		public BarItem Item { get; }
		public BarItemLink Link { get; }
	}
	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	public class BarItemLink
	{
		public BarItemLink(BarItem item) { Item = item; }
		public BarItem Item { get; }
		public bool BeginGroup { get; set; }
	}

	public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

	public class BarItemImageOptions
	{
		public Image Image { get; set; }
		public Image LargeImage { get; set; }
		public Utils.Svg.SvgImage SvgImage { get; set; }
		public int ImageIndex { get; set; } = -1;
	}

	public class BarItem : Component
	{
		internal ToolStripButton Button;
		string caption;
		BarItemVisibility visibility;
		public BarItem() { }
		public BarItem(BarManager manager, string caption) { this.caption = caption; Manager = manager; manager?.Items.Add(this); }
		public BarManager Manager { get; set; }
		public int Id { get; set; }
		public string Name { get; set; }
		public object Tag { get; set; }
		public string Caption { get => caption; set { caption = value; if (Button != null) Button.Text = value; } }
		/// <summary>
		/// Enabled is only stored here: the strip button stays enabled, whereas DevExpress shows a
		/// disabled item greyed out and raises no ItemClick for it.
		/// </summary>
		public bool Enabled { get; set; } = true;
		public BarItemVisibility Visibility { get => visibility; set { visibility = value; if (Button != null) Button.Visible = value != BarItemVisibility.Never; } }
		public Image Glyph { get => ImageOptions.Image; set => ImageOptions.Image = value; }
		public Image LargeGlyph { get => ImageOptions.LargeImage; set => ImageOptions.LargeImage = value; }
		public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
		public event ItemClickEventHandler ItemClick;
		public void PerformClick() => ItemClick?.Invoke(this, new ItemClickEventArgs(this, new BarItemLink(this)));
	}

	public class BarButtonItem : BarItem
	{
		public BarButtonItem() { }
		public BarButtonItem(BarManager manager, string caption) : base(manager, caption) { }
	}

	public class BarCheckItem : BarItem
	{
		/// <summary>
		/// Checked is only stored here: a click does not toggle it, whereas a DevExpress check item
		/// flips its check state on each click.
		/// </summary>
		public bool Checked { get; set; }
	}


	public class BarItems : Collection<BarItem>
	{
		public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
	}

	public class BarItemLinkCollection : Collection<BarItemLink>
	{
		public BarItemLink Add(BarItem item) { var link = new BarItemLink(item); Add(link); return link; }
	}

	public class BarDockControl : Panel
	{
		public BarDockControl() { Size = Size.Empty; }
		public BarManager Manager { get; set; }
	}

	public class BarDockControls : Collection<BarDockControl> { }

	public class BarManager : Component, ISupportInitialize
	{
		public BarManager() { }
		public BarManager(IContainer container) { container?.Add(this); }
		public BarDockControls DockControls { get; } = new BarDockControls();
		public BarItems Items { get; } = new BarItems();
		public Control Form { get; set; }
		public int MaxItemId { get; set; }
		public object Images { get; set; }
		public void BeginInit() { }
		public void EndInit() { }
	}
}

namespace DevExpress.XtraBars.Ribbon
{
	public class RibbonPageGroup : Component
	{
		public RibbonPageGroup() { }
		public RibbonPageGroup(string text) { Text = text; }
		public string Name { get; set; }
		public string Text { get; set; }
		public bool Visible { get; set; } = true;
		public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
		public bool AllowTextClipping { get; set; }
		public bool ShowCaptionButton { get; set; }
	}

	public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
	{
		public void AddRange(RibbonPageGroup[] groups) { foreach (var g in groups) Add(g); }
		public RibbonPageGroup this[string text] => this.FirstOrDefault(g => g.Text == text || g.Name == text);
	}

	public class RibbonPage : Component
	{
		public RibbonPage() { }
		public RibbonPage(string text) { Text = text; }
		public string Name { get; set; }
		public string Text { get; set; }
		public bool Visible { get; set; } = true;
		public RibbonPageGroupCollection Groups { get; } = new RibbonPageGroupCollection();
	}

	public class RibbonPageCollection : Collection<RibbonPage>
	{
		public RibbonPage this[string text] => this.FirstOrDefault(p => p.Text == text || p.Name == text);
	}

	/// <summary>Switching TouchUI (as the touch/mouse mode selector does) resizes the ribbon: touch mode is taller. The selector shows on the ribbon when asked for.</summary>
	public class RibbonOptionsTouch
	{
		internal event EventHandler TouchUIChanged;
		internal event EventHandler SelectorChanged;
		bool showSelector;
		DevExpress.Utils.DefaultBoolean touchUI;
		public DevExpress.Utils.DefaultBoolean TouchUI
		{
			get { return touchUI; }
			set { if(touchUI == value) return; touchUI = value; TouchUIChanged?.Invoke(this, EventArgs.Empty); }
		}
		public bool ShowTouchUISelectorInQAT { get { return showSelector; } set { showSelector = value; SelectorChanged?.Invoke(this, EventArgs.Empty); } }
		public bool ShowTouchUISelectorVisibilityItemInQAT { get; set; }
		public bool ShowTouchUISelectorVisibilityItemInQATMenu { get; set; }
		public Image TouchMouseModeSelectorGlyph { get; set; }
		public Image TouchModeGlyph { get; set; }
		public Image MouseModeGlyph { get; set; }
	}

	/// <summary>A ToolStrip with one button per bar item added to it, and the touch mode selector (a toggle button) when shown.</summary>
	public class RibbonControl : ToolStrip
	{
		public RibbonControl()
		{
			Manager = new BarManager();
			ExpandCollapseItem = new BarButtonItem();
			Items.CollectionChanged += (s, e) => Rebuild();
			PageHeaderItemLinks.CollectionChanged += (s, e) => Rebuild();
			OptionsTouch.TouchUIChanged += (s, e) => { AutoSize = false; Height = OptionsTouch.TouchUI == DefaultBoolean.True ? 48 : 25; };
			OptionsTouch.SelectorChanged += (s, e) => Rebuild();
		}
		public BarManager Manager { get; }
		public new RibbonBarItems Items { get; } = new RibbonBarItems();
		public RibbonBarItems PageHeaderItemLinks { get; } = new RibbonBarItems();
		/// <summary>
		/// Pages and their groups are kept but never shown: the ribbon is one flat strip of item
		/// buttons, whereas DevExpress shows page tabs with items laid out in groups.
		/// </summary>
		public RibbonPageCollection Pages { get; } = new RibbonPageCollection();
		public BarButtonItem ExpandCollapseItem { get; }
		public RibbonOptionsTouch OptionsTouch { get; } = new RibbonOptionsTouch();
		public DefaultBoolean ShowFullScreenButton { get; set; }
		public DefaultBoolean ShowExpandCollapseButton { get; set; }
		public DefaultBoolean ShowToolbarCustomizeItem { get; set; }
		public bool ShowPageHeadersInFormCaption { get; set; }
		public string ApplicationButtonText { get; set; }
		/// <summary>
		/// Minimized is only stored; DevExpress collapses the ribbon to its page headers when it is
		/// true.
		/// </summary>
		public bool Minimized { get; set; }
		public int MaxItemId { get; set; }

		void Rebuild()
		{
			base.Items.Clear();
			// Items without a caption get no button here even when they have an image, whereas
			// DevExpress shows such an item by its glyph alone.
			foreach (var item in Items.Concat(PageHeaderItemLinks).Where(i => i != ExpandCollapseItem && !string.IsNullOrEmpty(i.Caption)).Distinct())
			{
				var button = new ToolStripButton(item.Caption, item.ImageOptions.Image) { Visible = item.Visibility != BarItemVisibility.Never };
				button.Click += (s, e) => item.PerformClick();
				item.Button = button;
				base.Items.Add(button);
			}
			if (!OptionsTouch.ShowTouchUISelectorInQAT) return;
			var selector = new ToolStripButton("Touch Mode") { Name = "TouchUISelector", CheckOnClick = true, Checked = OptionsTouch.TouchUI == DefaultBoolean.True };
			selector.CheckedChanged += (s, e) => OptionsTouch.TouchUI = selector.Checked ? DefaultBoolean.True : DefaultBoolean.False;
			base.Items.Add(selector);
		}
	}

	public class RibbonBarItems : ObservableCollection<BarItem>
	{
		public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
	}

	public class RibbonForm : XtraEditors.XtraForm
	{
		public RibbonControl Ribbon { get; set; }
	}

	public class GalleryItem
	{
		public GalleryItem() { }
		public GalleryItem(Image image, string caption, string description) { Image = image; Caption = caption; Description = description; }
		public string Caption { get; set; }
		public string Description { get; set; }
		public Image Image { get; set; }
		public object Tag { get; set; }
		public bool Checked { get; set; }
	}

	public class GalleryItemCollection : Collection<GalleryItem>
	{
		internal Action Changed;
		protected override void InsertItem(int index, GalleryItem item) { base.InsertItem(index, item); Changed?.Invoke(); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
		protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
		public void AddRange(GalleryItem[] items) { foreach (var i in items) Add(i); }
	}

	public class GalleryItemGroup
	{
		public GalleryItemGroup() { }
		public GalleryItemGroup(string caption) { Caption = caption; }
		public string Caption { get; set; }
		public GalleryItemCollection Items { get; } = new GalleryItemCollection();
	}

	public class GalleryItemGroupCollection : Collection<GalleryItemGroup>
	{
		internal Action Changed;
		protected override void InsertItem(int index, GalleryItemGroup item) { base.InsertItem(index, item); item.Items.Changed = Changed; Changed?.Invoke(); }
		/// <summary>
		/// Removing or clearing groups does not rebuild the view here, unlike DevExpress.
		/// </summary>
		public void AddRange(GalleryItemGroup[] groups) { foreach (var g in groups) Add(g); }
	}

	public class GalleryOptionsImageLoad
	{
		public bool AsyncLoad { get; set; }
	}

	public class StandaloneGallery
	{
		internal StandaloneGallery(Action changed) { Groups.Changed = changed; }
		public GalleryItemGroupCollection Groups { get; } = new GalleryItemGroupCollection();
		public Size ImageSize { get; set; } = new Size(64, 64);
		public Size ItemSize { get; set; }
		public Utils.Drawing.ImageLayoutMode ItemImageLayout { get; set; }
		public GalleryOptionsImageLoad OptionsImageLoad { get; } = new GalleryOptionsImageLoad();
		/// <summary>
		/// Group captions are never drawn here and all groups' items run together in one flow;
		/// DevExpress heads each group with its caption when this is true.
		/// </summary>
		public bool ShowGroupCaption { get; set; } = true;
		public bool ShowItemText { get; set; }
		public Gallery.ShowScrollBar ShowScrollBar { get; set; }
	}

	/// <summary>Shows the gallery's items as captioned pictures.</summary>
	public class GalleryControl : Panel, ISupportInitialize
	{
		readonly FlowLayoutPanel view = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
		public GalleryControl()
		{
			Gallery = new StandaloneGallery(Rebuild);
			Controls.Add(view);
		}
		public StandaloneGallery Gallery { get; }
		public int DesignGalleryGroupIndex { get; set; }
		public int DesignGalleryItemIndex { get; set; }
		public void BeginInit() { }
		public void EndInit() { }

		void Rebuild()
		{
			foreach (Control c in view.Controls.Cast<Control>().ToArray()) { view.Controls.Remove(c); c.Dispose(); }
			foreach (var item in Gallery.Groups.SelectMany(g => g.Items))
			{
				var size = Gallery.ItemSize.IsEmpty ? Gallery.ImageSize : Gallery.ItemSize;
				var cell = new Panel { Size = size, Margin = new Padding(4) };
				cell.Controls.Add(new PictureBox { Image = item.Image, SizeMode = PictureBoxSizeMode.Zoom, Dock = DockStyle.Fill });
				if (Gallery.ShowItemText) cell.Controls.Add(new Label { Text = item.Caption, Dock = DockStyle.Bottom, TextAlign = ContentAlignment.MiddleCenter });
				view.Controls.Add(cell);
			}
		}
	}

	/// <summary>The designer's client area of a gallery control.</summary>
	public class GalleryControlClient : Control
	{
		public GalleryControl GalleryControl { get; set; }
	}
}

namespace DevExpress.XtraBars.Ribbon.Gallery
{
	public enum ShowScrollBar { Auto, Show, Hide }
}
