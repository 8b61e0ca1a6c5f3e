// Stand-in for the DevExpress tile control (DevExpress is served by no registry). TileControl is
// a FlowLayoutPanel that shows each tile of its groups as a System.Windows.Forms button: the
// tile's text and its elements' texts (HTML tags dropped), its image, and its current frame.
// Clicking the button raises the tile's ItemClick and the control's ItemClick.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
	public enum TileItemContentAlignment { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight, Manual }
	public enum TileItemSize { Default, Small, Medium, Wide, Large }
	public enum TileItemBorderVisibility { Auto, Always, Never }
	public enum TileControlScrollMode { Default, None, ScrollBar, ScrollButtons, Touch }

	public class TileItemEventArgs : EventArgs
	{
		public TileItemEventArgs(TileItem item) { Item = item; }
		public TileItem Item { get; }
	}
	public delegate void TileItemClickEventHandler(object sender, TileItemEventArgs e);

	public class TileItemElement
	{
		string text;
		Image image;
		internal TileItem Owner;
		public string Text { get => text; set { text = value; Owner?.Update(); } }
		public Image Image { get => image; set { image = value; Owner?.Update(); } }
		public TileItemContentAlignment TextAlignment { get; set; }
		public TileItemContentAlignment ImageAlignment { get; set; }
		public StateAppearances Appearance { get; } = new StateAppearances();
		public DefaultBoolean AnimateTransition { get; set; }
		public bool UseTextInTransition { get; set; } = true;
		public Size ImageSize { get; set; }
		public Point TextLocation { get; set; }
	}

	public class TileItemElementCollection : Collection<TileItemElement>
	{
		readonly Func<TileItem> owner;
		internal TileItemElementCollection(Func<TileItem> owner) { this.owner = owner; }
		protected override void InsertItem(int index, TileItemElement item) { base.InsertItem(index, item); item.Owner = owner(); item.Owner?.Update(); }
		protected override void ClearItems() { base.ClearItems(); owner()?.Update(); }
	}

	public partial class TileItemFrame
	{
		internal TileItem Owner;
		Image backgroundImage;
		public TileItemFrame() { Elements = new TileItemElementCollection(() => Owner); }
		public TileItemElementCollection Elements { get; }
		public Image BackgroundImage { get => backgroundImage; set { backgroundImage = value; Owner?.Update(); } }
		public Image Image { get; set; }
		public int Interval { get; set; } = 3000;
		public bool AnimateText { get; set; }
		public bool AnimateImage { get; set; }
	}

	public class TileItemFrameCollection : Collection<TileItemFrame>
	{
		readonly TileItem owner;
		internal TileItemFrameCollection(TileItem owner) { this.owner = owner; }
		protected override void InsertItem(int index, TileItemFrame item)
		{
			base.InsertItem(index, item);
			item.Owner = owner;
			foreach (var e in item.Elements) e.Owner = owner;
			owner.Update();
		}
	}

	public partial class TileItem : Component
	{
		string text;
		Image image, backgroundImage;
		bool visible = true, enabled = true;
		int currentFrameIndex;
		internal Action Changed;
		public TileItem()
		{
			Elements = new TileItemElementCollection(() => this);
			Frames = new TileItemFrameCollection(this);
		}
		public string Name { get; set; }
		public int Id { get; set; }
		public object Tag { get; set; }
		public string Text { get => text; set { text = value; Update(); } }
		public Image Image { get => image; set { image = value; Update(); } }
		public Image BackgroundImage { get => backgroundImage; set { backgroundImage = value; Update(); } }
		public TileItemContentAlignment TextAlignment { get; set; }
		public TileItemContentAlignment ImageAlignment { get; set; }
		public TileItemContentAlignment BackgroundImageAlignment { get; set; }
		public TileItemSize ItemSize { get; set; }
		public bool Visible { get => visible; set { visible = value; Update(); } }
		public bool Enabled { get => enabled; set { enabled = value; Update(); } }
		public bool Checked { get; set; }
		public StateAppearances AppearanceItem { get; } = new StateAppearances();
		public TileItemElementCollection Elements { get; }
		public TileItemFrameCollection Frames { get; }
		public int CurrentFrameIndex { get => currentFrameIndex; set { currentFrameIndex = value; Update(); } }
		public bool AnimationStopped { get; private set; }
		public void StopAnimation() => AnimationStopped = true;
		public void StartAnimation() => AnimationStopped = false;
		public TileItemFrame CurrentFrame => Frames.Count > 0 ? Frames[Math.Max(0, Math.Min(currentFrameIndex, Frames.Count - 1))] : null;
		public event TileItemClickEventHandler ItemClick;
		/// <summary>
		/// Never raised in this stub, so a right click on a tile does nothing, unlike DevExpress,
		/// which raises this event on a right click.
		/// </summary>
		public event TileItemClickEventHandler RightItemClick;
		internal void Update() => Changed?.Invoke();
		internal void RaiseClick() => ItemClick?.Invoke(this, new TileItemEventArgs(this));

		/// <summary>What the tile shows: its text and the texts of its (current frame's) elements.</summary>
		internal string DisplayText
		{
			get
			{
				var elements = CurrentFrame?.Elements ?? Elements;
				var parts = new[] { Text }.Concat(elements.Select(e => e.Text)).Where(t => !string.IsNullOrEmpty(t)).Select(t => Regex.Replace(t, @"</?[a-zA-Z][^<>]*>", ""));
				return string.Join(Environment.NewLine, parts);
			}
		}

		internal Image DisplayImage => CurrentFrame?.BackgroundImage ?? (CurrentFrame?.Elements ?? Elements).Select(e => e.Image).FirstOrDefault(i => i != null) ?? Image ?? BackgroundImage;
	}

	public class TileItemCollection : Collection<TileItem>
	{
		internal Action Changed;
		protected override void InsertItem(int index, TileItem item) { base.InsertItem(index, item); Changed?.Invoke(); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
		protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
		public void AddRange(TileItem[] items) { foreach (var i in items) Add(i); }
	}

	public class TileGroup : Component
	{
		public TileGroup() { Items.Changed = () => Owner?.Rebuild(); }
		internal TileControl Owner;
		public string Name { get; set; }
		public string Text { get; set; }
		public bool Visible { get; set; } = true;
		public TileItemCollection Items { get; } = new TileItemCollection();
	}

	public class TileGroupCollection : Collection<TileGroup>
	{
		readonly TileControl owner;
		internal TileGroupCollection(TileControl owner) { this.owner = owner; }
		protected override void InsertItem(int index, TileGroup item) { base.InsertItem(index, item); item.Owner = owner; owner.Rebuild(); }
		protected override void RemoveItem(int index) { this[index].Owner = null; base.RemoveItem(index); owner.Rebuild(); }
		public void AddRange(TileGroup[] groups) { foreach (var g in groups) Add(g); }
	}

	public partial class TileControl : FlowLayoutPanel
	{
		/// <summary>
		/// One fixed 3000 ms tick advances every animated tile together, so each frame's own
		/// Interval is ignored, whereas DevExpress shows each frame for its Interval.
		/// </summary>
		readonly Timer frameTimer = new Timer { Interval = 3000 };
		int itemSize = 120;
		public TileControl()
		{
			AutoScroll = true;
			Groups = new TileGroupCollection(this);
			AppearanceItem.Normal.Changed += (s, e) => Rebuild();
			frameTimer.Tick += (s, e) => NextFrames();
		}
		public TileGroupCollection Groups { get; }
		public StateAppearances AppearanceItem { get; } = new StateAppearances();
		public AppearanceObject AppearanceText { get; } = new AppearanceObject();
		public int ItemSize { get => itemSize; set { itemSize = value; Rebuild(); } }
		public bool AllowDrag { get; set; }
		public Size DragSize { get; set; }
		public int MaxId { get; set; }
		public TileItemBorderVisibility ItemBorderVisibility { get; set; }
		public TileItemContentAlignment ItemImageAlignment { get; set; }
		public TileItemContentAlignment ItemTextAlignment { get; set; }
		public TileControlScrollMode ScrollMode { get; set; }
		/// <summary>
		/// Orientation, the indents and ShowGroupText are only stored: the buttons always flow left
		/// to right with a 4-pixel margin and no group captions, unlike DevExpress, which lays
		/// tiles out in that orientation and can show group texts.
		/// </summary>
		public Orientation Orientation { get; set; }
		public int IndentBetweenItems { get; set; }
		public int IndentBetweenGroups { get; set; }
		public bool ShowGroupText { get; set; }
		public event TileItemClickEventHandler ItemClick;
		public void BeginUpdate() => SuspendLayout();
		public void EndUpdate() { ResumeLayout(); Rebuild(); }

		/// <summary>One button per visible tile, in group order.</summary>
		internal void Rebuild()
		{
			SuspendLayout();
			foreach (Control c in Controls.Cast<Control>().ToArray()) { Controls.Remove(c); c.Dispose(); }
			foreach (var group in Groups.Where(g => g.Visible))
				foreach (var item in group.Items)
				{
					var button = new Button { Tag = item, TextAlign = ContentAlignment.BottomLeft, ImageAlign = ContentAlignment.MiddleCenter, Margin = new Padding(4), UseVisualStyleBackColor = false };
					if (AppearanceItem.Normal.HasFont) button.Font = AppearanceItem.Normal.Font;
					var width = item.ItemSize == TileItemSize.Wide || item.ItemSize == TileItemSize.Large ? itemSize * 2 + 8 : item.ItemSize == TileItemSize.Small ? itemSize / 2 : itemSize;
					// Wide and Large tiles get the same height as Medium ones here, so with
					// ItemSize 120 a Large tile is 248 × 120 and a Small one 60 × 60, while in
					// DevExpress a Large tile is also twice as tall.
					button.Size = new Size(width, item.ItemSize == TileItemSize.Small ? itemSize / 2 : itemSize);
					button.Click += (s, e) => OnItemClick(item);
					item.Changed = () => Show(item, button);
					Show(item, button);
					Controls.Add(button);
				}
			ResumeLayout();
			frameTimer.Enabled = Groups.Any(g => g.Items.Any(i => i.Frames.Count > 1));
		}

		static void Show(TileItem item, Button button)
		{
			if (button.IsDisposed) return;
			button.Text = item.DisplayText;
			button.Image = item.DisplayImage;
			button.TextImageRelation = button.Image == null ? TextImageRelation.Overlay : TextImageRelation.ImageAboveText;
			button.Visible = item.Visible;
			button.Enabled = item.Enabled;
			if (!item.AppearanceItem.Normal.BackColor.IsEmpty) button.BackColor = item.AppearanceItem.Normal.BackColor;
		}

		void NextFrames()
		{
			foreach (var item in Groups.SelectMany(g => g.Items).Where(i => i.Frames.Count > 1 && !i.AnimationStopped))
				item.CurrentFrameIndex = (item.CurrentFrameIndex + 1) % item.Frames.Count;
		}

		protected virtual void OnItemClick(TileItem item)
		{
			item.RaiseClick();
			ItemClick?.Invoke(this, new TileItemEventArgs(item));
		}

		protected override void Dispose(bool disposing) { if (disposing) frameTimer.Dispose(); base.Dispose(disposing); }
	}
}
