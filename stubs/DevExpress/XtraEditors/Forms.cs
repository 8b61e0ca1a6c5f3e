// Stand-in for the DevExpress.XtraEditors forms, panels and dialogs (DevExpress is served by no
// registry): each is a subclass of the matching System.Windows.Forms class; XtraMessageBox and
// XtraInputBox show real WinForms dialogs.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
	public class XtraForm : Form
	{
		string htmlText;
		public XtraForm()
		{
			Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
		}
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		/// <summary>
		/// Stored but never read: the form keeps the standard Windows look, whereas in DevExpress
		/// this look and feel selects the skin used to paint the form and its title bar.
		/// </summary>
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
		/// <summary>Caption with DevExpress HTML tags; the title bar shows it without them.</summary>
		public string HtmlText { get => htmlText; set { htmlText = value; Text = global::DevExpress.XtraEditors.HtmlText.ToPlain(value)?.Replace("\n", " "); } }
		public DefaultBoolean AllowFormSkin { get; set; }
		public bool ShowMdiChildCaptionInParentTitle { get; set; }
	}

	public class XtraUserControl : UserControl
	{
		public XtraUserControl() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
	}

	public class XtraScrollableControl : ScrollableControl
	{
		public XtraScrollableControl() { AutoScroll = true; Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
	}

	public partial class PanelControl : Panel
	{
		public PanelControl() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
		/// <summary>Border style of the panel (DevExpress names).</summary>
		public new XtraEditors.Controls.BorderStyles BorderStyle
		{
			get => borderStyle;
			// Every DevExpress style other than NoBorder draws the same single line here, so
			// Simple, Flat, Style3D and the others all look alike.
			set { borderStyle = value; base.BorderStyle = value == XtraEditors.Controls.BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
		}
		XtraEditors.Controls.BorderStyles borderStyle;
		public bool ShowCaption { get; set; }
	}

	/// <summary>Message boxes: the real WinForms message box.</summary>
	public static partial class XtraMessageBox
	{
		public static DialogResult Show(string text) => MessageBox.Show(text);
		public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);
		public static DialogResult Show(IWin32Window owner, string text) => MessageBox.Show(owner, text);
		public static DialogResult Show(IWin32Window owner, string text, string caption) => MessageBox.Show(owner, text, caption);
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(owner, text, caption, buttons);
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
		/// <summary>
		/// The look and feel is ignored and the standard Windows message box appears, while
		/// DevExpress paints its own message box in that skin.
		/// </summary>
		public static DialogResult Show(UserLookAndFeel lookAndFeel, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
		public static DialogResult Show(UserLookAndFeel lookAndFeel, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
	}

	/// <summary>A small dialog with a prompt and a text box; returns the text, or an empty string when cancelled.</summary>
	public static class XtraInputBox
	{
		public static string Show(string prompt, string title, string defaultResponse) => Show(null, prompt, title, defaultResponse);

		public static string Show(IWin32Window owner, string prompt, string title, string defaultResponse)
		{
			using (var form = new XtraForm { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(360, 110) })
			{
				var label = new Label { Text = prompt, Location = new Point(12, 12), AutoSize = true };
				var box = new TextBox { Text = defaultResponse ?? "", Location = new Point(12, 36), Width = 336 };
				var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 72) };
				var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 72) };
				form.Controls.AddRange(new Control[] { label, box, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				return form.ShowDialog(owner) == DialogResult.OK ? box.Text : string.Empty;
			}
		}
	}

	/// <summary>Application-wide editor settings.</summary>
	public static class WindowsFormsSettings
	{
		public static TouchUIMode TouchUIMode { get; set; }
		/// <summary>
		/// Empty in this stub, so no skin or font settings are read from the application
		/// configuration file, unlike DevExpress, which applies the project's stored settings here.
		/// </summary>
		public static void LoadApplicationSettings() { }
	}
}
