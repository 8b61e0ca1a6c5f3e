/*
 * Collects a username and a password masked with asterisks in a fixed dialog centered on its
 * parent, and callers read both values through the getters after it closes. OK and Cancel close it
 * with the matching DialogResult, and Enter and Escape also trigger them.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace PaymentGateway
{
  internal sealed class UserChangeDialog : Form
  {
    private Label label_username;
    private TextBox textbox_username;
    private TextBox textbox_password;
    private Button button_OK;
    private Button button_Cancel;
    private Label label_password;

    /// <summary>
    /// Returns the raw box text with no trimming or checks, so it is empty if nothing was typed.
    /// </summary>
    public string GetUsername() { return textbox_username.Text; }
    public string GetPassword() { return textbox_password.Text; }

    /// <summary>
    /// Sets resource strings.
    /// </summary>
    public void ApplyResources(ResourceManager rm) {
      // A null manager leaves the English captions set in InitializeComponent.
      if (rm != null) {
        Text = rm.GetString("Logon_Title");
        label_username.Text = rm.GetString("Username");
        label_password.Text = rm.GetString("Password");
        button_OK.Text = rm.GetString("OK");
        button_Cancel.Text = rm.GetString("Cancel");
      }
    }

    /// <summary>
    /// The user selector form constructor.
    /// </summary>
    public UserChangeDialog()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Initialize the components for this form.
    /// </summary>
    private void InitializeComponent()
    {
      label_username = new Label();
      label_password = new Label();
      textbox_username = new TextBox();
      textbox_password = new TextBox();
      button_OK = new Button();
      button_Cancel = new Button();
      SuspendLayout();
      // 
      // label_username
      // 
      label_username.AutoSize = true;
      label_username.Location = new Point(12, 15);
      label_username.Name = "label_username";
      label_username.Size = new Size(58, 13);
      label_username.TabIndex = 0;
      label_username.Text = "Username:";
      // 
      // label_password
      // 
      label_password.AutoSize = true;
      label_password.Location = new Point(12, 41);
      label_password.Name = "label_password";
      label_password.Size = new Size(56, 13);
      label_password.TabIndex = 1;
      label_password.Text = "Password:";
      // 
      // textbox_username
      // 
      textbox_username.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) 
                  | AnchorStyles.Right));
      textbox_username.Location = new Point(76, 12);
      textbox_username.Name = "textbox_username";
      textbox_username.Size = new Size(226, 20);
      textbox_username.TabIndex = 0;
      // 
      // textbox_password
      // 
      textbox_password.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) 
                  | AnchorStyles.Right));
      textbox_password.Location = new Point(76, 38);
      textbox_password.Name = "textbox_password";
      textbox_password.PasswordChar = '*';
      textbox_password.Size = new Size(226, 20);
      textbox_password.TabIndex = 1;
      // 
      // button_OK
      // 
      button_OK.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
      button_OK.DialogResult = DialogResult.OK;
      button_OK.Location = new Point(146, 64);
      button_OK.Name = "button_OK";
      button_OK.Size = new Size(75, 23);
      button_OK.TabIndex = 3;
      button_OK.Text = "OK";
      // 
      // button_Cancel
      // 
      button_Cancel.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
      button_Cancel.DialogResult = DialogResult.Cancel;
      button_Cancel.Location = new Point(227, 64);
      button_Cancel.Name = "button_Cancel";
      button_Cancel.Size = new Size(75, 23);
      button_Cancel.TabIndex = 4;
      button_Cancel.Text = "Cancel";
      // 
      // UserSelectorForm
      // 
      AcceptButton = button_OK;
      CancelButton = button_Cancel;
      ClientSize = new Size(314, 99);
      Controls.Add(button_Cancel);
      Controls.Add(button_OK);
      Controls.Add(textbox_password);
      Controls.Add(textbox_username);
      Controls.Add(label_password);
      Controls.Add(label_username);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      Name = "UserSelectorForm";
      StartPosition = FormStartPosition.CenterParent;
      Text = "Enter a Username and Password";
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
