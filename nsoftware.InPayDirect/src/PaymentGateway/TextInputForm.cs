/*
 * A resizable dialog with a multiline, scrollable text box and OK and Cancel buttons that set
 * DialogResult; the constructor fills the box and GetInputText reads it back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace PaymentGateway
{
  internal class TextInputForm : Form
  {
    private Button okButton;
    private Button cancelButton;
    private TextBox inputTextBox;

    public TextInputForm(System.String text)
    {
      InitializeComponent();
      SetInputText(text);
    }

    private void InitializeComponent()
    {
      this.inputTextBox = new TextBox();
      this.okButton = new Button();
      this.cancelButton = new Button();
      this.SuspendLayout();

      this.inputTextBox.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Bottom) 
        | AnchorStyles.Left) | AnchorStyles.Right));
      this.inputTextBox.Location = new Point(12, 12);
      this.inputTextBox.Multiline = true;
      this.inputTextBox.Name = "D";
      this.inputTextBox.ScrollBars = ScrollBars.Both;
      this.inputTextBox.Size = new Size(518, 286);
      this.inputTextBox.TabIndex = 0;

      this.okButton.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.okButton.DialogResult = DialogResult.OK;
      this.okButton.Location = new Point(374, 304);
      this.okButton.Name = "b";
      this.okButton.Size = new Size(75, 23);
      this.okButton.TabIndex = 1;
      this.okButton.Text = "Ok";

      this.cancelButton.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.cancelButton.DialogResult = DialogResult.Cancel;
      this.cancelButton.Location = new Point(455, 304);
      this.cancelButton.Name = "n";
      this.cancelButton.Size = new Size(75, 23);
      this.cancelButton.TabIndex = 2;
      this.cancelButton.Text = "Cancel";

      this.ClientSize = new Size(542, 339);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.inputTextBox);
      this.Name = "bq";
      this.Text = "Enter Data";

      this.ResumeLayout(false);
      this.PerformLayout();
    }

    public System.String GetInputText()
    {
      return inputTextBox.Text;
    }

    public void SetInputText(System.String text)
    {
      inputTextBox.Text = text;
    }
  }
}
