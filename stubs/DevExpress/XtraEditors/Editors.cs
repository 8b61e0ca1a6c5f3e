// Stand-in for the DevExpress.XtraEditors editors (DevExpress is served by no registry). Each
// editor is a subclass of the matching System.Windows.Forms control, so forms open for real;
// "Properties" holds the editor settings, EditValue the edited value.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	/// <summary>What every editor offers (in DevExpress a common base class; here each editor
	/// derives from its own WinForms control).</summary>
	public interface BaseEdit
	{
		RepositoryItem Properties { get; }
		ControlBindingsCollection DataBindings { get; }
		object EditValue { get; set; }
		event EventHandler EditValueChanged;
	}

	public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
	public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }
	public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

	static class HtmlText
	{
		/// <summary>Shows DevExpress HTML-formatted text as plain text: line breaks kept, tags dropped.</summary>
		public static string ToPlain(string text) => text == null ? null : Regex.Replace(Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase), @"</?[a-zA-Z][^<>]*>", "");
	}

	public partial class LabelControl : Label
	{
		public LabelControl() { Appearance.Changed += (s, e) => ApplyAppearance(); base.AutoSize = true; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public bool AllowHtmlString { get; set; }
		public LabelAutoSizeMode AutoSizeMode
		{
			get => autoSizeMode;
			set { autoSizeMode = value; base.AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; FitText(); }
		}
		LabelAutoSizeMode autoSizeMode;
		public LabelControlImageOptions ImageOptions { get; } = new LabelControlImageOptions();
		/// <summary>A label sized by the vertical mode keeps its width and takes the height of its
		/// wrapped text; an HTML label is sized to its text without the tags.</summary>
		void FitText()
		{
			var plain = AllowHtmlString ? HtmlText.ToPlain(Text) : Text;
			if (autoSizeMode == LabelAutoSizeMode.Vertical)
				Height = TextRenderer.MeasureText(plain, Font, new Size(Width, 0), TextFormatFlags.WordBreak).Height + Padding.Vertical;
			else if (AllowHtmlString && autoSizeMode != LabelAutoSizeMode.None)
			{
				base.AutoSize = false;
				Size = TextRenderer.MeasureText(plain, Font) + Padding.Size;
				// An <image=...;size=w,h> tag takes its room even though the image is not drawn.
				var image = Regex.Match(Text ?? "", @"<image=[^<>]*size=(\d+),(\d+)", RegexOptions.IgnoreCase);
				if (image.Success)
					Size = new Size(Math.Max(Width, int.Parse(image.Groups[1].Value) + Padding.Horizontal), Math.Max(Height, int.Parse(image.Groups[2].Value) + Padding.Vertical));
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			FitText();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (autoSizeMode == LabelAutoSizeMode.Vertical && Width != fittedWidth)
			{
				fittedWidth = Width;
				FitText();
			}
		}
		int fittedWidth;

		/// <summary>The text keeps its HTML tags; the label is drawn without them.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (!AllowHtmlString) { base.OnPaint(e); return; }
			var flags = TextFormatFlags.WordBreak | (TextAlign == ContentAlignment.TopLeft ? TextFormatFlags.Default : TextFormatFlags.HorizontalCenter);
			TextRenderer.DrawText(e.Graphics, HtmlText.ToPlain(Text), Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, flags);
		}
		void ApplyAppearance()
		{
			Appearance.ApplyTo(this);
			TextAlign = Appearance.ToContentAlignment(ContentAlignment.TopLeft);
		}
	}

	public class LabelControlImageOptions
	{
		public Image Image { get; set; }
		public ContentAlignment Alignment { get; set; }
		public Utils.Svg.SvgImage SvgImage { get; set; }
		public Size SvgImageSize { get; set; }
	}

	public class HyperlinkLabelControl : LabelControl
	{
		public HyperlinkLabelControl() { Cursor = Cursors.Hand; ForeColor = Color.Blue; }
	}

	public class SimpleButtonImageOptions
	{
		internal Action Changed;
		Image image;
		public Image Image { get => image; set { image = value; Changed?.Invoke(); } }
		public ImageLocation Location { get; set; }
		public Utils.Svg.SvgImage SvgImage { get; set; }
		public Size SvgImageSize { get; set; }
		public ImageCollection Images { get; set; }
		public int ImageIndex { get; set; } = -1;
	}

	public class SimpleButton : Button
	{
		public SimpleButton()
		{
			Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
			// Only ImageOptions.Image reaches the button. Location, SvgImage, and Images with
			// ImageIndex are stored but never shown, whereas DevExpress draws the SVG or indexed
			// image as well.
			ImageOptions.Changed = () => base.Image = ImageOptions.Image;
		}
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();
		public new Image Image { get => base.Image; set { base.Image = value; TextImageRelation = value == null ? TextImageRelation.Overlay : TextImageRelation.ImageBeforeText; } }
		/// <summary>
		/// ImageToTextAlignment, ImageToTextIndent, ImageLocation, ButtonStyle and LookAndFeel are
		/// only stored and change nothing on screen, unlike DevExpress, where they change how the
		/// button is drawn.
		/// </summary>
		public ImageAlignToText ImageToTextAlignment { get; set; }
		public int ImageToTextIndent { get; set; }
		public ImageLocation ImageLocation { get; set; }
		public Controls.BorderStyles ButtonStyle { get; set; }
		public UserLookAndFeelHolder LookAndFeel { get; } = new UserLookAndFeelHolder();
	}

	/// <summary>Look-and-feel settings of one control.</summary>
	public class UserLookAndFeelHolder : LookAndFeel.UserLookAndFeel { }

	public class CheckButton : CheckBox
	{
		public CheckButton() { base.Appearance = System.Windows.Forms.Appearance.Button; Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
		public new AppearanceObject Appearance { get; } = new AppearanceObject();
		/// <summary>
		/// GroupIndex is only stored, so checking one CheckButton never unchecks another, unlike
		/// DevExpress, where buttons that share a GroupIndex act as one radio group.
		/// </summary>
		public int GroupIndex { get; set; }
		public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();
	}

	public class TextEdit : TextBox, BaseEdit
	{
		RepositoryItem properties;
		public TextEdit() { Properties = (RepositoryItemTextEdit)CreateRepositoryItem(); }
		protected virtual RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();
		public RepositoryItemTextEdit Properties
		{
			get => (RepositoryItemTextEdit)properties;
			private set { properties = value; value.Changed += (s, e) => ApplyProperties(); }
		}
		RepositoryItem BaseEdit.Properties => properties;
		protected virtual void ApplyProperties()
		{
			properties.Appearance.ApplyTo(this);
			var p = Properties;
			UseSystemPasswordChar = p.UseSystemPasswordChar;
			if (p.PasswordChar != '\0') PasswordChar = p.PasswordChar;
			base.ReadOnly = p.ReadOnly;
			TextAlign = p.Appearance.TextOptions.HAlignment == HorzAlignment.Far ? HorizontalAlignment.Right : p.Appearance.TextOptions.HAlignment == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
		}
		/// <summary>
		/// Reading always gives the current text as a string. A number or other object set here
		/// comes back as its text, and null comes back as an empty string, unlike DevExpress, which
		/// keeps the object that was set.
		/// </summary>
		public virtual object EditValue { get => Text; set => Text = value?.ToString() ?? ""; }
		public event EventHandler EditValueChanged;
		/// <summary>
		/// Never raised in this stub, so a handler can't cancel a change, unlike DevExpress, which
		/// raises it before the edit value changes.
		/// </summary>
		public event CancelEventHandler EditValueChanging;
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			EditValueChanged?.Invoke(this, EventArgs.Empty);
			properties.RaiseEditValueChanged(this);
		}
		public new bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }
		public bool IsModified { get => Modified; set => Modified = value; }
		public string ErrorText { get; set; }
	}

	public class ButtonEdit : TextEdit
	{
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemButtonEdit();
		public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;
		public event ButtonPressedEventHandler ButtonClick { add => Properties.ButtonClick += value; remove => Properties.ButtonClick -= value; }
		public event ButtonPressedEventHandler ButtonPressed { add => Properties.ButtonPressed += value; remove => Properties.ButtonPressed -= value; }
		/// <summary>Double-clicking the box presses the editor's action button.</summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			var p = Properties;
			if (p.Buttons.Count > 0) p.RaiseButtonClick(this, p.Buttons[Math.Max(0, Math.Min(p.ActionButtonIndex, p.Buttons.Count - 1))]);
		}
		public void PerformClick(EditorButton button) => Properties.RaiseButtonClick(this, button);
	}

	public class MemoEdit : TextEdit
	{
		public MemoEdit() { Multiline = true; ScrollBars = ScrollBars.Vertical; AcceptsReturn = true; }
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoEdit();
	}

	public partial class TimeSpanEdit : ButtonEdit
	{
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTimeSpanEdit();
		public TimeSpan TimeSpan { get => TimeSpan.TryParse(Text, out var t) ? t : TimeSpan.Zero; set => Text = value.ToString(); }
		public override object EditValue { get => TimeSpan; set => Text = value?.ToString() ?? ""; }
	}

	public class ColorPickEdit : ButtonEdit
	{
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemColorPickEdit();
		public Color Color { get => EditValue is Color c ? c : Color.Empty; set => EditValue = value; }
		object value;
		public override object EditValue { get => value; set { this.value = value; Text = value?.ToString() ?? ""; } }
	}

	public class ComboBoxEdit : ComboBox, BaseEdit
	{
		RepositoryItemComboBox properties;
		public ComboBoxEdit() { SetProperties(CreateRepositoryItem()); }
		protected virtual RepositoryItemComboBox CreateRepositoryItem() => new RepositoryItemComboBox();
		void SetProperties(RepositoryItemComboBox value) { properties = value; value.Changed += (s, e) => ApplyProperties(); }
		public RepositoryItemComboBox Properties => properties;
		RepositoryItem BaseEdit.Properties => properties;
		void ApplyProperties()
		{
			properties.Appearance.ApplyTo(this);
			DropDownStyle = properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
			Enabled = Enabled;
			var selected = SelectedItem;
			if (!properties.Items.SequenceEqual(Items.Cast<object>()))
			{
				Items.Clear();
				Items.AddRange(properties.Items.ToArray());
				if (selected != null && Items.Contains(selected)) SelectedItem = selected;
			}
			if (SelectedIndex < 0 && pendingEditValue != null) EditValue = pendingEditValue;
		}
		object pendingEditValue;
		/// <summary>The selected item (an image combo item's value); a value set before its item
		/// exists is selected once the item is added.</summary>
		public object EditValue
		{
			get => SelectedItem is ImageComboBoxItem i ? i.Value : SelectedItem ?? (DropDownStyle == ComboBoxStyle.DropDown && Text.Length > 0 ? Text : null);
			set
			{
				pendingEditValue = null;
				var item = Items.Cast<object>().FirstOrDefault(o => Equals(o, value) || o is ImageComboBoxItem i && Equals(i.Value, value) || Equals(o?.ToString(), value?.ToString()));
				if (item != null) SelectedItem = item;
				else if (value == null) SelectedIndex = -1;
				else
				{
					if (DropDownStyle == ComboBoxStyle.DropDown) Text = value.ToString();
					pendingEditValue = value;
				}
			}
		}
		public event EventHandler EditValueChanged;
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			EditValueChanged?.Invoke(this, EventArgs.Empty);
			properties.RaiseEditValueChanged(this);
		}
		/// <summary>
		/// Read-only here disables the whole combo box, which greys it out and stops it taking
		/// focus, unlike DevExpress, where a read-only editor stays enabled and only refuses edits.
		/// </summary>
		public bool ReadOnly { get => properties.ReadOnly; set { properties.ReadOnly = value; Enabled = !value; } }
		public event ButtonPressedEventHandler ButtonClick { add => properties.ButtonClick += value; remove => properties.ButtonClick -= value; }
		public void ShowPopup() => DroppedDown = true;
	}

	public class ImageComboBoxEdit : ComboBoxEdit
	{
		protected override RepositoryItemComboBox CreateRepositoryItem() => new RepositoryItemImageComboBox();
		public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)base.Properties;
	}

	public class CheckEdit : CheckBox, BaseEdit
	{
		public CheckEdit() { Properties.Changed += (s, e) => { Properties.Appearance.ApplyTo(this); if (Properties.Caption != null) base.Text = Properties.Caption; AutoCheck = !Properties.ReadOnly; }; }
		public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();
		RepositoryItem BaseEdit.Properties => Properties;
		public override string Text { get => base.Text; set { base.Text = value; } }
		/// <summary>
		/// Any value that is not a bool, null included, unchecks the box, unlike DevExpress, which
		/// maps EditValue through Properties.ValueChecked and ValueUnchecked and can show null as
		/// the grayed state.
		/// </summary>
		public object EditValue { get => Checked; set => Checked = value is bool b && b; }
		public event EventHandler EditValueChanged;
		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);
			EditValueChanged?.Invoke(this, EventArgs.Empty);
			Properties.RaiseEditValueChanged(this);
		}
		public bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }
	}

	public class ToggleSwitch : CheckBox, BaseEdit
	{
		public ToggleSwitch() { Properties.Changed += (s, e) => UpdateText(); CheckedChanged += (s, e) => { UpdateText(); EditValueChanged?.Invoke(this, EventArgs.Empty); }; UpdateText(); }
		public RepositoryItemToggleSwitch Properties { get; } = new RepositoryItemToggleSwitch();
		RepositoryItem BaseEdit.Properties => Properties;
		public bool IsOn { get => Checked; set => Checked = value; }
		public object EditValue { get => Checked; set => Checked = value is bool b && b; }
		public event EventHandler EditValueChanged;
		public event EventHandler Toggled { add => CheckedChanged += value; remove => CheckedChanged -= value; }
		void UpdateText() => base.Text = Checked ? Properties.OnText : Properties.OffText;
	}

	public class SpinEdit : NumericUpDown, BaseEdit
	{
		public SpinEdit()
		{
			Maximum = decimal.MaxValue; Minimum = decimal.MinValue; DecimalPlaces = 2;
			Properties.Changed += (s, e) =>
			{
				Properties.Appearance.ApplyTo(this);
				if (Properties.MinValue != 0 || Properties.MaxValue != 0) { Minimum = Properties.MinValue; Maximum = Properties.MaxValue; }
				Increment = Properties.Increment;
				DecimalPlaces = Properties.IsFloatValue ? 2 : 0;
				base.ReadOnly = Properties.ReadOnly;
			};
		}
		public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();
		RepositoryItem BaseEdit.Properties => Properties;
		public object EditValue { get => Value; set => Value = value == null ? 0 : Convert.ToDecimal(value); }
		public event EventHandler EditValueChanged;
		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);
			EditValueChanged?.Invoke(this, EventArgs.Empty);
			Properties.RaiseEditValueChanged(this);
		}
		public new bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }
	}

	public class DateEdit : DateTimePicker, BaseEdit
	{
		public DateEdit() { Properties.Changed += (s, e) => { Properties.Appearance.ApplyTo(this); Enabled = !Properties.ReadOnly; }; ShowCheckBox = false; }
		public RepositoryItemDateEdit Properties { get; } = new RepositoryItemDateEdit();
		RepositoryItem BaseEdit.Properties => Properties;
		public DateTime DateTime { get => Value; set => Value = value; }
		/// <summary>
		/// A null, non-DateTime or out-of-range value is ignored and the old date stays, and
		/// reading always gives a DateTime, unlike DevExpress, where a null EditValue clears the
		/// editor.
		/// </summary>
		public object EditValue { get => Value; set { if (value is DateTime d && d >= MinDate && d <= MaxDate) Value = d; } }
		public event EventHandler EditValueChanged;
		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);
			EditValueChanged?.Invoke(this, EventArgs.Empty);
			Properties.RaiseEditValueChanged(this);
		}
		public bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }
	}

	public class TimeEdit : DateTimePicker, BaseEdit
	{
		public TimeEdit() { Format = DateTimePickerFormat.Time; ShowUpDown = true; Properties.Changed += (s, e) => Properties.Appearance.ApplyTo(this); }
		public RepositoryItemTimeEdit Properties { get; } = new RepositoryItemTimeEdit();
		RepositoryItem BaseEdit.Properties => Properties;
		public DateTime Time { get => Value; set => Value = value; }
		public object EditValue { get => Value; set { if (value is DateTime d) Value = d; else if (value is TimeSpan t) Value = DateTime.Today + t; } }
		public event EventHandler EditValueChanged;
		protected override void OnValueChanged(EventArgs e) { base.OnValueChanged(e); EditValueChanged?.Invoke(this, EventArgs.Empty); }
	}

	public partial class PictureEdit : PictureBox, BaseEdit
	{
		RepositoryItemPictureEdit properties;
		object editValue;
		public PictureEdit()
		{
			properties = new RepositoryItemPictureEdit();
			properties.Changed += (s, e) =>
			{
				if (!properties.Appearance.BackColor.IsEmpty) BackColor = properties.Appearance.BackColor;
				SizeMode = properties.SizeMode == PictureSizeMode.Stretch ? PictureBoxSizeMode.StretchImage : properties.SizeMode == PictureSizeMode.Clip ? PictureBoxSizeMode.Normal : PictureBoxSizeMode.Zoom;
			};
			SizeMode = PictureBoxSizeMode.Zoom;
		}
		public RepositoryItemPictureEdit Properties => properties;
		RepositoryItem BaseEdit.Properties => properties;
		/// <summary>An image, or the bytes of one; the picture shows it.</summary>
		public object EditValue
		{
			get => editValue;
			set
			{
				editValue = value;
				base.Image = value is Image img ? img : value is byte[] bytes && bytes.Length > 0 ? TryLoad(bytes) : null;
				EditValueChanged?.Invoke(this, EventArgs.Empty);
				properties.RaiseEditValueChanged(this);
			}
		}
		static Image TryLoad(byte[] bytes) { try { return Image.FromStream(new MemoryStream(bytes)); } catch (ArgumentException) { return null; } }
		public new Image Image { get => base.Image; set => EditValue = value; }
		public event EventHandler EditValueChanged;
		/// <summary>
		/// Never raised in this stub, since no context buttons are drawn, unlike DevExpress, which
		/// raises it when a context button is clicked.
		/// </summary>
		public event ContextItemClickEventHandler ContextButtonClick;
		public event EventHandler PropertiesChanged { add => properties.Changed += value; remove => properties.Changed -= value; }
		public bool ReadOnly { get => properties.ReadOnly; set => properties.ReadOnly = value; }
		public void LoadImage()
		{
			using (var dialog = new OpenFileDialog { Filter = "Images|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|All files|*.*" })
				if (dialog.ShowDialog(FindForm()) == DialogResult.OK) EditValue = Image.FromFile(dialog.FileName);
		}
	}

	public partial class ListBoxControl : ListBox
	{
		public ListBoxControl() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public object EditValue => SelectedValue ?? SelectedItem;
	}

	public class RatingControl : Control, BaseEdit
	{
		decimal rating;
		public RatingControl() { SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true); Size = new Size(120, 24); }
		public RepositoryItemRatingControl Properties { get; } = new RepositoryItemRatingControl();
		RepositoryItem BaseEdit.Properties => Properties;
		public decimal Rating { get => rating; set { rating = value; Invalidate(); EditValueChanged?.Invoke(this, EventArgs.Empty); } }
		public object EditValue { get => rating; set => Rating = value == null ? 0 : Convert.ToDecimal(value); }
		public event EventHandler EditValueChanged;
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (!Properties.ReadOnly && Width > 0) Rating = Math.Min(Properties.ItemCount, e.X * Properties.ItemCount / Width + 1);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int n = Properties.ItemCount, w = Width / Math.Max(1, n);
			for (int i = 0; i < n; i++)
				e.Graphics.DrawString(i < rating ? "\u2605" : "\u2606", Font, Brushes.DarkOrange, i * w, 0);
		}
	}

	public class ProgressBarControl : ProgressBar, BaseEdit
	{
		public ProgressBarControl() { Properties.Changed += (s, e) => { Minimum = Properties.Minimum; Maximum = Properties.Maximum; }; }
		public virtual RepositoryItemProgressBar Properties { get; } = new RepositoryItemProgressBar();
		RepositoryItem BaseEdit.Properties => Properties;
		public int Position { get => Value; set => Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
		public object EditValue { get => Position; set => Position = Convert.ToInt32(value); }
		/// <summary>
		/// Never raised here, not even when Position or EditValue changes, unlike DevExpress, which
		/// raises it whenever the position changes.
		/// </summary>
		public event EventHandler EditValueChanged;
		public void Increment(int value) => Position += value;
		public void PerformStep() => base.PerformStep();
	}

	public class MarqueeProgressBarControl : ProgressBar, BaseEdit
	{
		public MarqueeProgressBarControl() { Style = ProgressBarStyle.Marquee; Properties.Changed += (s, e) => MarqueeAnimationSpeed = Properties.Stopped ? 0 : 100; }
		public RepositoryItemMarqueeProgressBar Properties { get; } = new RepositoryItemMarqueeProgressBar();
		RepositoryItem BaseEdit.Properties => Properties;
		public object EditValue { get => Text; set => Text = value?.ToString(); }
		public event EventHandler EditValueChanged;
	}
}
