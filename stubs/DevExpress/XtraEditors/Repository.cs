// Stand-in for DevExpress.XtraEditors.Repository and .Controls (DevExpress is served by no
// registry): the editor settings objects ("Properties") and the enums the project's code sets.
// Each setting that a System.Windows.Forms control can show is handed to the owning editor.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
	public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
	public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
	public enum ButtonPredefines { Glyph, Combo, Ellipsis, Delete, Close, Right, Left, Up, Down, OK, Plus, Minus, Redo, Undo, Search, Clear, DropDown }
	public enum PictureSizeMode { Clip, Stretch, Zoom, StretchHorizontal, StretchVertical, Squeeze }
	public enum PictureEditMaskType { None, Circle, RoundedRectangle }
	public enum CameraMenuItemVisibility { Auto, Always, Never }
	public enum ProgressViewStyle { Solid, Broken }

	public partial class EditorButton
	{
		public EditorButton() { }
		public EditorButton(ButtonPredefines kind) { Kind = kind; }
		public EditorButton(ButtonPredefines kind, string caption) { Kind = kind; Caption = caption; }
		public ButtonPredefines Kind { get; set; }
		public string Caption { get; set; }
		public object Tag { get; set; }
		public bool Visible { get; set; } = true;
		public bool Enabled { get; set; } = true;
		public string ToolTip { get; set; }
		public Image Image { get; set; }
		public EditorButtonImageOptions ImageOptions { get; } = new EditorButtonImageOptions();
		public int Index { get; internal set; }
	}

	public class EditorButtonImageOptions
	{
		public Image Image { get; set; }
		public Svg.SvgImageHolder SvgImage { get; set; }
	}

	public class EditorButtonCollection : List<EditorButton>
	{
		public new void Add(EditorButton button) { button.Index = Count; base.Add(button); }
		public new void AddRange(IEnumerable<EditorButton> buttons) { foreach (var b in buttons) Add(b); }
	}

	public class ButtonPressedEventArgs : EventArgs
	{
		public ButtonPressedEventArgs(EditorButton button) { Button = button; }
		public EditorButton Button { get; }
	}
	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	public class ComboBoxItemCollection : List<object>
	{
		internal event EventHandler Changed;
		public new void Add(object item) { base.Add(item); Changed?.Invoke(this, EventArgs.Empty); }
		public new void AddRange(IEnumerable<object> items) { base.AddRange(items); Changed?.Invoke(this, EventArgs.Empty); }
		public void AddRange(object[] items) => AddRange((IEnumerable<object>)items);
		public new void Clear() { base.Clear(); Changed?.Invoke(this, EventArgs.Empty); }
		/// <summary>
		/// Empty here, so nothing is held back: every Add, AddRange or Clear between BeginUpdate
		/// and EndUpdate still raises Changed at once, and EndUpdate raises it one more time,
		/// whereas DevExpress defers the notifications until EndUpdate.
		/// </summary>
		public void BeginUpdate() { }
		public void EndUpdate() => Changed?.Invoke(this, EventArgs.Empty);
	}

	public class ImageComboBoxItem
	{
		public ImageComboBoxItem() { }
		public ImageComboBoxItem(string description, object value) { Description = description; Value = value; }
		public ImageComboBoxItem(string description, object value, int imageIndex) : this(description, value) { ImageIndex = imageIndex; }
		public string Description { get; set; }
		public object Value { get; set; }
		public int ImageIndex { get; set; } = -1;
		public override string ToString() => Description;
	}

}

namespace DevExpress.XtraEditors.Controls.Svg
{
	/// <summary>Slot for an SVG image set on a button.</summary>
	public class SvgImageHolder
	{
		public DevExpress.Utils.Svg.SvgImage Image { get; set; }
		public static implicit operator SvgImageHolder(DevExpress.Utils.Svg.SvgImage image) => new SvgImageHolder { Image = image };
	}
}

namespace DevExpress.XtraEditors.Mask
{
	public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }

	public class MaskProperties
	{
		public MaskType MaskType { get; set; }
		public string EditMask { get; set; }
		public bool UseMaskAsDisplayFormat { get; set; }
	}
}

namespace DevExpress.XtraEditors.Repository
{
	public enum CalendarView { Default, Classic, Vista, TouchUI }

	public class FormatInfo
	{
		public FormatType FormatType { get; set; }
		public string FormatString { get; set; }
	}

	public class MaskSettingsCollection
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public void Set(string name, object value) => values[name] = value;
		public object Get(string name) => values.TryGetValue(name, out var v) ? v : null;
	}

	/// <summary>Settings of one editor; Changed tells the editor to show them again.</summary>
	public class RepositoryItem : Component, ISupportInitialize
	{
		bool readOnly;
		public RepositoryItem() { Appearance.Changed += (s, e) => OnChanged(); }
		internal event EventHandler Changed;
		protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
		public string Name { get; set; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public BorderStyles BorderStyle { get; set; }
		public bool ReadOnly { get => readOnly; set { readOnly = value; OnChanged(); } }
		public bool AllowFocused { get; set; } = true;
		public string NullText { get; set; }
		public string NullValuePrompt { get; set; }
		public bool NullValuePromptShowForEmptyValue { get; set; }
		public bool ShowNullValuePromptWhenFocused { get; set; }
		public FormatInfo DisplayFormat { get; } = new FormatInfo();
		public FormatInfo EditFormat { get; } = new FormatInfo();
		public Mask.MaskProperties Mask { get; } = new Mask.MaskProperties();
		public MaskSettingsCollection MaskSettings { get; } = new MaskSettingsCollection();
		public ContextItemCollection ContextButtons { get; } = new ContextItemCollection();
		public ContextButtonOptions ContextButtonOptions { get; } = new ContextButtonOptions();
		public event EventHandler EditValueChanged;
		internal void RaiseEditValueChanged(object editor) => EditValueChanged?.Invoke(editor, EventArgs.Empty);
		/// <summary>
		/// Does nothing in this stub, so setters called during initialization still raise Changed
		/// one by one; EndInit then raises it once more for the whole item.
		/// </summary>
		public virtual void BeginInit() { }
		public virtual void EndInit() => OnChanged();
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		bool useSystemPasswordChar;
		char passwordChar;
		public bool UseSystemPasswordChar { get => useSystemPasswordChar; set { useSystemPasswordChar = value; OnChanged(); } }
		public char PasswordChar { get => passwordChar; set { passwordChar = value; OnChanged(); } }
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
		public TextEditStyles TextEditStyle { get; set; }
		public int ActionButtonIndex { get; set; }
		public event ButtonPressedEventHandler ButtonClick;
		public event ButtonPressedEventHandler ButtonPressed;
		/// <summary>
		/// Both events fire together on one click here, ButtonPressed first, while in DevExpress
		/// ButtonPressed comes when the button is pushed down and ButtonClick only after it is
		/// released over the button.
		/// </summary>
		internal void RaiseButtonClick(object editor, EditorButton button)
		{
			ButtonPressed?.Invoke(editor, new ButtonPressedEventArgs(button));
			ButtonClick?.Invoke(editor, new ButtonPressedEventArgs(button));
		}
	}

	public class RepositoryItemMemoEdit : RepositoryItemTextEdit { }

	public partial class RepositoryItemComboBox : RepositoryItemButtonEdit
	{
		public RepositoryItemComboBox() { Items.Changed += (s, e) => OnChanged(); }
		public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
		public bool Sorted { get; set; }
	}

	public partial class RepositoryItemImageComboBox : RepositoryItemComboBox
	{
		public object SmallImages { get; set; }
		public object LargeImages { get; set; }
	}

	public partial class RepositoryItemCheckEdit : RepositoryItem
	{
		string caption;
		public string Caption { get => caption; set { caption = value; OnChanged(); } }
	}

	public class RepositoryItemToggleSwitch : RepositoryItemCheckEdit
	{
		string onText = "On", offText = "Off";
		public string OnText { get => onText; set { onText = value; OnChanged(); } }
		public string OffText { get => offText; set { offText = value; OnChanged(); } }
	}

	public partial class RepositoryItemSpinEdit : RepositoryItemButtonEdit
	{
		public decimal MinValue { get; set; }
		public decimal MaxValue { get; set; }
		public decimal Increment { get; set; } = 1;
		public bool IsFloatValue { get; set; } = true;
	}

	public partial class RepositoryItemDateEdit : RepositoryItemButtonEdit
	{
		public CalendarView CalendarView { get; set; }
		public DevExpress.Utils.DefaultBoolean VistaEditTime { get; set; }
		public DefaultBoolean VistaDisplayMode { get; set; }
		public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
		public DateTime MinValue { get; set; }
		public DateTime MaxValue { get; set; }
	}

	public enum TimeEditStyle { SpinButtons, TouchUI }

	public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
	{
		public TimeEditStyle TimeEditStyle { get; set; }
		public string EditMask { get => Mask.EditMask; set => Mask.EditMask = value; }
	}

	public partial class RepositoryItemTimeSpanEdit : RepositoryItemButtonEdit { }

	public class RepositoryItemPictureEdit : RepositoryItem
	{
		PictureSizeMode sizeMode;
		public PictureSizeMode SizeMode { get => sizeMode; set { sizeMode = value; OnChanged(); } }
		public bool ShowMenu { get; set; } = true;
		public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
		public PictureEditOptionsMask OptionsMask { get; } = new PictureEditOptionsMask();
	}

	public class PictureEditOptionsMask
	{
		public PictureEditMaskType MaskType { get; set; }
	}

	public partial class RepositoryItemRatingControl : RepositoryItem
	{
		public int ItemCount { get; set; } = 5;
	}

	public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit
	{
		public object PopupControl { get; set; }
		public bool ShowPopupCloseButton { get; set; }
	}

	public partial class RepositoryItemColorPickEdit : RepositoryItemButtonEdit { }

	public class RepositoryItemProgressBar : RepositoryItem
	{
		public int Minimum { get; set; }
		public int Maximum { get; set; } = 100;
		public ProgressViewStyle ProgressViewStyle { get; set; }
		public Color StartColor { get; set; }
		public Color EndColor { get; set; }
		public bool ShowTitle { get; set; }
	}

	public class RepositoryItemMarqueeProgressBar : RepositoryItemProgressBar
	{
		public bool Stopped { get; set; }
	}
}
