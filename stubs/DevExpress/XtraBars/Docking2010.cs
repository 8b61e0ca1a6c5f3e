// Stand-in for DevExpress.XtraBars.Docking2010 button panels (DevExpress is served by no
// registry): WindowsUIButtonPanel is a FlowLayoutPanel that shows each WindowsUIButton as a
// System.Windows.Forms button and raises ButtonClick when one is pressed.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.ButtonPanel;

namespace DevExpress.XtraEditors.ButtonPanel
{
	public interface IBaseButton
	{
		string Caption { get; set; }
		bool Enabled { get; set; }
		bool Visible { get; set; }
		object Tag { get; set; }
	}
}

namespace DevExpress.XtraBars.Docking2010
{
	public enum ButtonStyle { PushButton, CheckButton }

	public interface IButton : IBaseButton { }

	public class WindowsUIButtonImageOptions
	{
		public int ImageIndex { get; set; } = -1;
		public Image Image { get; set; }
		public Utils.Svg.SvgImage SvgImage { get; set; }
		public Size SvgImageSize { get; set; }
		public object ImageUri { get; set; }
	}

	public partial class WindowsUIButton : IButton
	{
		string caption;
		bool enabled = true, visible = true;
		internal Action Changed;
		public WindowsUIButton() { }
		public WindowsUIButton(string caption, ButtonStyle style) { this.caption = caption; Style = style; }
		/// <summary>The designer's long form: caption, checked, image options, style, tooltip, width,
		/// enabled, super tip, visible, separator, use caption, tag, group index, caption in image.</summary>
		public WindowsUIButton(string caption, bool isChecked, WindowsUIButtonImageOptions imageOptions, ButtonStyle style, string toolTip, int width, bool enabled, SuperToolTip superTip, bool visible, bool isSeparator, bool useCaption, object tag, int groupIndex, bool useImage)
		{
			this.caption = caption;
			Checked = isChecked;
			ImageOptions = imageOptions ?? new WindowsUIButtonImageOptions();
			Style = style;
			ToolTip = toolTip;
			this.enabled = enabled;
			this.visible = visible;
			Tag = tag;
		}
		public string Caption { get => caption; set { caption = value; Changed?.Invoke(); } }
		public bool Enabled { get => enabled; set { enabled = value; Changed?.Invoke(); } }
		public bool Visible { get => visible; set { visible = value; Changed?.Invoke(); } }
		public bool Checked { get; set; }
		public object Tag { get; set; }
		public string ToolTip { get; set; }
		public ButtonStyle Style { get; set; }
		public WindowsUIButtonImageOptions ImageOptions { get; } = new WindowsUIButtonImageOptions();
	}

	public class ButtonEventArgs : EventArgs
	{
		public ButtonEventArgs(IBaseButton button) { Button = button as IButton; }
		public IButton Button { get; }
	}
	public delegate void ButtonEventHandler(object sender, ButtonEventArgs e);

	public class WindowsUIButtonCollection : Collection<IBaseButton>
	{
		internal Action Changed;
		protected override void InsertItem(int index, IBaseButton item) { base.InsertItem(index, item); Changed?.Invoke(); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
		protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
		public void AddRange(IBaseButton[] buttons) { foreach (var b in buttons) Add(b); }
	}

	public class WindowsUIButtonPanel : FlowLayoutPanel
	{
		System.Drawing.ContentAlignment contentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
		public WindowsUIButtonPanel()
		{
			Buttons.Changed = Rebuild;
			AppearanceButton.Normal.Changed += (s, e) => Rebuild();
		}
		public WindowsUIButtonCollection Buttons { get; } = new WindowsUIButtonCollection();
		public StateAppearances AppearanceButton { get; } = new StateAppearances();
		public object Images { get; set; }
		public bool UseButtonBackgroundImages { get; set; }
		public bool UseMnemonic { get; set; }
		public System.Drawing.ContentAlignment ContentAlignment
		{
			get => contentAlignment;
			// Only the horizontal part of the alignment matters here, and it only flips the flow:
			// centred alignments still pack buttons from the left, whereas DevExpress centres
			// them.
			set { contentAlignment = value; FlowDirection = value == System.Drawing.ContentAlignment.MiddleRight || value == System.Drawing.ContentAlignment.TopRight || value == System.Drawing.ContentAlignment.BottomRight ? FlowDirection.RightToLeft : FlowDirection.LeftToRight; Rebuild(); }
		}
		public event ButtonEventHandler ButtonClick;
		public event ButtonEventHandler ButtonChecked;

		void Rebuild()
		{
			SuspendLayout();
			foreach (Control c in Controls.Cast<Control>().ToArray()) { Controls.Remove(c); c.Dispose(); }
			// A right-aligned panel flows right to left; adding in reverse keeps the designer order on screen.
			var buttons = FlowDirection == FlowDirection.RightToLeft ? Buttons.Reverse() : Buttons;
			foreach (var b in buttons)
			{
				var button = new Button { AutoSize = true, MinimumSize = new Size(75, 40), Margin = new Padding(4) };
				if (AppearanceButton.Normal.HasFont) button.Font = AppearanceButton.Normal.Font;
				Action show = () =>
				{
					if (button.IsDisposed) return;
					button.Text = b.Caption;
					button.Enabled = b.Enabled;
					button.Visible = b.Visible;
					var ui = b as WindowsUIButton;
					button.Image = ui?.ImageOptions.Image ?? (ui != null && Images is ImageCollection ic ? ic[ui.ImageOptions.ImageIndex] : null);
					button.TextImageRelation = button.Image == null ? TextImageRelation.Overlay : TextImageRelation.ImageBeforeText;
				};
				if (b is WindowsUIButton w) w.Changed = show;
				show();
				button.Click += (s, e) => OnButtonClick(b);
				Controls.Add(button);
			}
			ResumeLayout();
		}

		protected virtual void OnButtonClick(IBaseButton button)
		{
			if (button is WindowsUIButton w && w.Style == ButtonStyle.CheckButton)
			{
				w.Checked = !w.Checked;
				// ButtonChecked is raised for both checking and unchecking here; DevExpress raises
				// ButtonUnchecked when a check button is cleared.
				ButtonChecked?.Invoke(this, new ButtonEventArgs(button));
			}
			ButtonClick?.Invoke(this, new ButtonEventArgs(button));
		}
	}
}
