/*
 * Resets the local Administrator account password after the user signs in through Auth0. Clicking
 * the button clears any cached login and stops if the desktop application process is running.
 * Otherwise it signs the user in, reads hardware identifiers and asks the licensing API whether
 * this machine's license belongs to the signed-in account. If it does, the desktop web API returns
 * a new password. That password is salted, hashed and written to the Administrator row in the
 * Employee table, with a password change required at next logon. A DevExpress wait form reports
 * progress, and the click handler's finally block closes it.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using Auth0.OidcClient;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using RENSATIX.Encryption;
using RENSATIX.Xrms.ApiClient.Licensing;
using Refit;
using System.Data;
using Microsoft.Data.SqlClient;
using System.ComponentModel;
using ZalnoRo.ControlPanel.BaseModules;
using ZalnoRo.ControlPanel.Forms;
using ZalnoRo.Common.Win;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.Common.Win.WebApi;
using System.IO;
using System.Security.Claims;
using System.Drawing;

namespace ZalnoRo.ControlPanel.Modules
{
    public class ResetAdministratorPasswordModule : BaseModule
    {
        private readonly HttpClient _client = new HttpClient();
        /// <summary>
        /// Built on first use by AuthClient and then reused, so the logout and login in the click
        /// handler share one client.
        /// </summary>
        Auth0Client authClient;

        private IContainer components;
        private LabelControl labelControl1;
        private SimpleButton buttonResetPassword;
        private XtraScrollableControl xtraScrollableControl1;

        public ResetAdministratorPasswordModule()
        {
            InitializeComponent();

            _client.BaseAddress = new Uri(Constants.DESKTOP_API_BASE_URL);
            _client.Timeout = TimeSpan.FromMinutes(5);
        }

        public override bool AllowReuse
        {
            get
            {
                return false;
            }
        }

        public override string ModuleCaption
        {
            get
            {
                return "Reset Administrator Password";
            }
        }

        /// <summary>
        /// Called only after the web API returns a non-empty password; any SQL error propagates to
        /// the click handler's outer catch.
        /// </summary>
        void UpdatePassword(string newPassword)
        {

            // Generate a new Salt and Hash the password.
            string storedPassword = Password.GenerateSaltedPassword(newPassword, 6);

            System.Data.Common.DbConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
            ((SqlConnectionStringBuilder)connectionStringBuilder).TrustServerCertificate = true;
            using (SqlConnection cn = new SqlConnection(connectionStringBuilder.ConnectionString))
            {
                SqlCommand command = cn.CreateCommand();
                // The hash is passed as a parameter; if no row has UserName 'Administrator', the
                // update affects zero rows and raises no error.
                command.CommandText = "UPDATE Employee SET StoredPassword = @StoredPassword, ChangePasswordOnFirstLogon = 1 WHERE UserName = 'Administrator'";
                command.Parameters.AddWithValue("@StoredPassword", storedPassword);

                cn.Open();
                command.ExecuteNonQuery();
                cn.Close();
            }
        }

        Auth0Client AuthClient
        {
            get
            {
                if (authClient == null)
                {
                    Auth0ClientOptions options = new Auth0ClientOptions
                    {
                        Domain = Constants.AUTH0_DOMAIN,
                        ClientId = Constants.DESKTOP_CLIENT_ID,
                        Scope = "openid profile email offline_access"
                    };

                    // Logout returns to the same URI that login redirects to.
                    options.PostLogoutRedirectUri = options.RedirectUri;
                    // Login pages appear in an embedded WebView2 window whose data folder is under
                    // the machine-wide application data directory.
                    options.Browser = new WebView2Browser(
                        "RENSATIX ID",
                        380,
                        590,
                        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENSATIX Desktop")
                    );

                    authClient = new Auth0Client(options);
                }
                
                return authClient;
            }
        }

        async void buttonResetPassword_Click(object sender, EventArgs e)
        {
            // Clear cached login.
            await AuthClient.LogoutAsync();

            // Checked after the logout and before login, so a running desktop app stops the reset
            // before any sign-in prompt appears.
            if(Process.GetProcessesByName("ZalnoRo.ExpressApp.Win").Length > 0)
            {
                XtraMessageBox.Show($"You must close RENSATIX Desktop before requesting a new Administrator password.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The audience is passed so the access token is issued for the APIs called below.
            var loginResult = await AuthClient.LoginAsync(new { audience = Constants.API_AUDIENCE });

            if (loginResult.IsError)
            {
                // A cancelled login is recognised by comparing the error text with the UserCancel
                // name, so closing the window returns without a message.
                if (loginResult.Error.CompareTo(Duende.IdentityModel.OidcClient.Browser.BrowserResultType.UserCancel.ToString()) != 0)
                {
                    XtraMessageBox.Show(loginResult.Error, "RENSATIX Login Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            SplashScreenManager.ShowForm(FindForm(), typeof(MyWaitForm), true, true);
            SplashScreenManager.Default.SetWaitFormCaption("Resetting Administrator Password");
            SplashScreenManager.Default.SetWaitFormDescription("Please wait...");

            SplashScreenManager.Default.SetWaitFormDescription("Gathering hardware...");
            // These four values, with the product id, are what the licensing API uses to find this
            // machine's license.
            string machineName = Environment.MachineName;
            string macAddress = Hardware.MacAddress;
            string volumeSerial = Hardware.PrimaryVolumeSerial;
            string processorId = Hardware.ProcessorId;

            SplashScreenManager.Default.SetWaitFormDescription("Please wait...");

            try
            {
                var email = loginResult.User.FindFirst(c => c.Type == "email")?.Value;

                if (string.IsNullOrEmpty(email))
                {
                    XtraMessageBox.Show(this, $"Could not detect email address from token.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returning inside the try still runs the finally block, which closes the wait
                    // form.
                    return;
                }

                // The token is passed as a ready-made Authorization header value, so the Bearer
                // prefix is added here.
                string accessToken = $"Bearer {loginResult.AccessToken}";

                var xrmsApiClient = RestService.For<ILicensingClient>(Constants.XRMS_API_BASE_URL);
                var zalnoRoClient = RestService.For<IZalnoRoWebApiClient>(Constants.DESKTOP_API_BASE_URL);

                try
                {
                    SplashScreenManager.Default.SetWaitFormDescription("Checking machine license...");
                    var machineLicense = await xrmsApiClient.GetMachineLicenseByHardwareAsync(new Guid(Constants.DESKTOP_PRODUCT_ID), machineName, macAddress, volumeSerial, processorId, accessToken);

                    // A null result means no license matches this hardware for the signed-in
                    // account, and the flow stops before any password is requested.
                    if (machineLicense == null)
                    {
                        SplashScreenManager.CloseForm(false);
                        XtraMessageBox.Show("This RENSATIX Desktop license does not appear to be activated with the provided RENSATIX ID.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    SplashScreenManager.Default.SetWaitFormDescription("Requesting new password...");
                    var newPassword = await zalnoRoClient.ResetAdminPassword(new ResetAdminPasswordModel(email), accessToken);

                    // On an empty result nothing is written and no message is shown; only the
                    // finally block runs.
                    if (!string.IsNullOrEmpty(newPassword))
                    {
                        // The local database is updated before the wait form closes, so the
                        // success message appears only after the write succeeds.
                        UpdatePassword(newPassword);

                        SplashScreenManager.CloseForm(false);

                        XtraMessageBox.Show(this, $"Your password has been reset and emailed to you at {email}.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (ValidationApiException ex)
                {
                    // This catch comes before the ApiException catch because Refit's
                    // ValidationApiException derives from ApiException and carries problem
                    // details.
                    SplashScreenManager.CloseForm(false);
                    XtraMessageBox.Show(this, $"Could not reset password.\r\n{ex.Content.Detail}", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (ApiException ex)
                {
                    SplashScreenManager.CloseForm(false);
                    XtraMessageBox.Show(this, $"Could not reset password.\r\n{ex.Content}", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the Refit exceptions, including SQL errors from
                // UpdatePassword.
                SplashScreenManager.CloseForm(false);
                XtraMessageBox.Show(this, $"Error occured while resetting password.\r\n{ex.Message}", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                SplashScreenManager.CloseForm(false);
                Cursor = Cursors.Default;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a resource-loaded HTML label and the reset button inside a scroll
        /// container that fills the module. The button's Click event is wired to the handler here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ResetAdministratorPasswordModule));
            labelControl1 = new LabelControl();
            buttonResetPassword = new SimpleButton();
            xtraScrollableControl1 = new XtraScrollableControl();
            xtraScrollableControl1.SuspendLayout();
            SuspendLayout();

            labelControl1.AllowHtmlString = true;
            labelControl1.Appearance.Font = new Font("Segoe UI", 8.25F);
            labelControl1.Appearance.Options.UseFont = true;
            labelControl1.AutoSizeMode = LabelAutoSizeMode.Vertical;
            labelControl1.Location = new Point(3, 3);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new Size(496, 77);
            labelControl1.TabIndex = 0;
            labelControl1.Text = resources.GetString("labelControl1.Text");

            buttonResetPassword.Appearance.Font = new Font("Segoe UI", 8.25F);
            buttonResetPassword.Appearance.Options.UseFont = true;
            buttonResetPassword.Location = new Point(3, 114);
            buttonResetPassword.Name = "buttonResetPassword";
            buttonResetPassword.Size = new Size(272, 23);
            buttonResetPassword.TabIndex = 5;
            buttonResetPassword.Text = "Request New Admin Password";
            buttonResetPassword.Click += new EventHandler(buttonResetPassword_Click);

            xtraScrollableControl1.Controls.Add(labelControl1);
            xtraScrollableControl1.Controls.Add(buttonResetPassword);
            xtraScrollableControl1.Dock = DockStyle.Fill;
            xtraScrollableControl1.Font = new Font("Segoe UI", 8.25F);
            xtraScrollableControl1.Location = new Point(0, 0);
            xtraScrollableControl1.Name = "xtraScrollableControl1";
            xtraScrollableControl1.Size = new Size(503, 251);
            xtraScrollableControl1.TabIndex = 6;

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(xtraScrollableControl1);
            Name = "ResetAdministratorPasswordModule";
            Size = new Size(503, 251);
            xtraScrollableControl1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
