/*
 * Lets the user activate the software in one of three ways: signing in through the identity
 * service and activating with the returned access token, submitting trial details, or choosing
 * read-only mode. Each successful path sets DialogResult to OK, which closes the form when it is
 * shown as a dialog. The two manager fields carry all the work. SetProfileInfo and
 * ClearProfileInfo switch the signed-in display on and off. Both async handlers disable the three
 * action links while awaiting and re-enable them in a finally block, so a second click cannot
 * start an overlapping request.
 */
using System;
using System.Windows.Forms;
using ZalnoRo.ExpressApp.Win.Properties;
using ZalnoRo.ExpressApp.Module.Win.Validation;
using ZalnoRo.Common.Win.Helpers;
using DevExpress.XtraEditors;

namespace ZalnoRo.ExpressApp.Win.Forms
{
    public partial class ActivationForm : XtraForm
    {
        readonly AuthManager authManager;
        readonly LicenseManager licenseManager;

        /// <summary>
        /// The message is only shown when the logo is double-clicked. The refresh token only
        /// decides whether Logout is visible. The identity token only feeds the profile display.
        /// </summary>
        public ActivationForm(LicenseManager licenseManager, string message, string refreshToken = null, string identityToken = null)
        {
            InitializeComponent();
            // The scope string uses standard OpenID Connect scopes; offline_access asks for a
            // refresh token alongside the identity and access tokens.
            authManager = new AuthManager(Constants.AUTH_DESKTOP_CLIENT_ID, "openid profile email offline_access");
            this.licenseManager = licenseManager;
            SetProfileInfo(identityToken);
            hyperlinkLabelControlLogout.Visible = !string.IsNullOrEmpty(refreshToken);

            PictureLogo.DoubleClick += (s, e) =>
            {
                XtraMessageBox.Show(message);
            };

            // This is set after InitializeComponent so that it takes the place of the designer's
            // not-blank rule on the email box. Its Critical error type marks a bad address as an
            // error rather than a warning.
            EmailValidationRule emailValidationRule = new EmailValidationRule();
            emailValidationRule.ErrorText = "Please enter a valid email";
            emailValidationRule.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
            dxValidationProvider1.SetValidationRule(textEditTrialEmail, emailValidationRule);
        }

        /// <summary>
        /// A null profile hides both the picture and the name. A non-empty name shows as "Name
        /// (Email)" and renames the login link, because the user is already known. When no picture
        /// URL is present, the picture's visibility is left as it was.
        /// </summary>
        void SetProfileInfo(string identityToken)
        {
            var profile = authManager.GetProfileFromIdentityToken(identityToken);

            if (profile == null)
            {
                pictureEditProfile.Visible = false;
                labelControlProfileName.Visible = false;
                return;
            }

            if (!string.IsNullOrEmpty(profile.Name))
            {
                labelControlProfileName.Text = $"{profile.Name} ({profile.Email})";
                labelControlProfileName.Visible = true;
                hyperlinkLabelControlLogin.Text = "Activate with this RENSATIX ID";
            }
            else
            {
                labelControlProfileName.Visible = false;
            }

            if (!string.IsNullOrEmpty(profile.Picture))
            {
                pictureEditProfile.Visible = true;
                // The image is fetched from the URL in the background, so the form stays
                // responsive while it loads.
                pictureEditProfile.LoadAsync(profile.Picture);
            }
        }

        /// <summary>
        /// Returns the form to its signed-out look, including the original login link text that
        /// SetProfileInfo may have changed.
        /// </summary>
        void ClearProfileInfo()
        {
            hyperlinkLabelControlLogin.Text = "Login with RENSATIX ID";
            hyperlinkLabelControlLogout.Visible = false;
            labelControlProfileName.Visible = false;
            pictureEditProfile.Visible = false;
        }

        void ClearValidationErrors()
        {
            // The invalid controls are copied first, so removing errors does not change the
            // collection that is being looped over.
            var validationControlsClone = new System.Collections.ArrayList(dxValidationProvider1.GetInvalidControls());
            foreach (Control control in validationControlsClone)
            {
                dxValidationProvider1.RemoveControlError(control);
            }
        }

        private async void HyperlinkLabelControlLogin_Click(object sender, EventArgs e)
        {
            // Clears any errors left by a failed trial attempt, so they do not linger while
            // signing in.
            ClearValidationErrors();
            try
            {
                Cursor = Cursors.WaitCursor;
                hyperlinkLabelControlLogin.Enabled = false;
                hyperlinkLabelControlActivateTrial.Enabled = false;
                hyperlinkLabelControlLogout.Enabled = false;
                // The refresh token comes from the shared app context, not from the constructor
                // argument.
                var tokens = await authManager.GetTokensAsync(REV23AppContext.Instance.RefreshToken, false, true);

                // Returning here still runs the finally block, so the links are re-enabled.
                if (tokens == null)
                {
                    XtraMessageBox.Show("Could not acquire auth tokens.", "RENSATIX ID Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // An empty access token ends the handler silently, with no message shown.
                if (!string.IsNullOrEmpty(tokens.AccessToken))
                {
                    if (!string.IsNullOrEmpty(tokens.IdentityToken))
                    {
                        SetProfileInfo(tokens.IdentityToken);
                    }

                    hyperlinkLabelControlLogout.Visible = true;

                    var result = await licenseManager.ActivateAsync(tokens.AccessToken);

                    if (result.Success)
                    {
                        DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        XtraMessageBox.Show(result.Message, "RENSATIX Desktop Activation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                // A failure to reach the discovery endpoint gets a connectivity hint placed in
                // front of the original exception text.
                if (ex.Message.Contains("Error loading discovery document: Error connecting to"))
                {
                    msg = "Cannot connect to RENSATIX ID. Check your internet connection and try again or check your firewall which may be blocking the connection to our authentication service at auth.vendor.example\r\n" + ex.Message;
                }
                XtraMessageBox.Show(msg, "RENSATIX ID Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
                hyperlinkLabelControlLogin.Enabled = true;
                hyperlinkLabelControlActivateTrial.Enabled = true;
                hyperlinkLabelControlLogout.Enabled = true;
            }
        }

        private async void HyperlinkLabelControlLogout_Click(object sender, EventArgs e)
        {
            // Signs out on the client first, then drops the stored tokens, and only then resets
            // the display.
            await authManager.Client.LogoutAsync();
            authManager.ClearTokens();
            ClearProfileInfo();
        }

        private void HyperlinkLabelControlOrder_Click(object sender, EventArgs e)
        {
            BrowserHelper.LaunchUrl("https://www.vendor.example/products/software/desktop/");
        }

        private async void HyperlinkLabelControlActivateTrial_Click(object sender, EventArgs e)
        {
            // Runs only when every field rule passes: email, company and name must be non-blank,
            // and the email must also satisfy the email rule.
            if (dxValidationProvider1.Validate())
            {
                Cursor = Cursors.WaitCursor;
                hyperlinkLabelControlLogin.Enabled = false;
                hyperlinkLabelControlActivateTrial.Enabled = false;
                hyperlinkLabelControlLogout.Enabled = false;

                try
                {
                    // Passes the raw box texts through unchanged; the phone text may be empty.
                    var result = await licenseManager.ActivateTrialAsync(textEditTrialEmail.Text, textEditTrialName.Text, textEditTrialCompany.Text, textEditTrialPhoneNumber.Text);
                    if (result.Success)
                    {
                        DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        XtraMessageBox.Show(result.Message, "RENSATIX Desktop Activation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show($"Could not activate software. {ex.Message}", "Activation failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    hyperlinkLabelControlLogin.Enabled = true;
                    hyperlinkLabelControlActivateTrial.Enabled = true;
                    hyperlinkLabelControlLogout.Enabled = true;
                    Cursor = Cursors.Default;
                }
            }
        }

        private void hyperlinkLabelControlReadOnlyMode_Click(object sender, EventArgs e)
        {
            // Switches to read-only mode and closes the form right away, with no validation or
            // confirmation.
            licenseManager.ReadOnlyMode();
            DialogResult = DialogResult.OK;
        }
    }
}
