/*
 * Shows a modal notice that the license is inactive, filled from the shared REV23LicenseContext
 * singleton. The constructor records when the notice was first acknowledged, fills the
 * remaining-limit labels, and hides the limits panel once the license is already read-only.
 * Clicking OK uses up one remaining operation and asks LicenseManager to validate again with the
 * stored refresh token. It then updates ValidationActive from the reply and closes with OK whether
 * or not validation succeeded.
 */
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;
using ZalnoRo.Common.Win.Helpers;
using ZalnoRo.ExpressApp.Module;

namespace ZalnoRo.ExpressApp.Win.Forms
{
    public partial class LicenseActiveStatusChangedForm : XtraForm
    {
        public LicenseActiveStatusChangedForm()
        {
            InitializeComponent();

            // Only the first construction sets the timestamp; later showings keep the original
            // value.
            if (!REV23LicenseContext.Instance.InactiveStatusAcknowledgedOn.HasValue)
                REV23LicenseContext.Instance.InactiveStatusAcknowledgedOn = DateTime.UtcNow;

            // When the panel is hidden, labelControl9, laid out almost at the same spot beneath
            // it, shows the limits-used text instead.
            panelControlLimits.Visible = REV23LicenseContext.Instance.InactiveReadOnly == false;

            labelControlOperationsRemaining.Text = REV23LicenseContext.Instance.OperationsRemaining.ToString();
            // A null remaining time shows as 0, and minutes are truncated, so 90.9 minutes shows
            // "90".
            labelControlMinutesRemaining.Text = ((int)REV23LicenseContext.Instance.InactiveTimeRemaining.GetValueOrDefault().TotalMinutes).ToString();
            labelControlReason.Text = REV23LicenseContext.Instance.InactiveReason;

            hyperlinkLabelControlReactivate.Visible = REV23LicenseContext.Instance.IsSubscription;
        }

        private void LicenseActiveStatusChangedForm_Load(object sender, EventArgs e)
        {

        }

        private void HyperlinkLabelControlReactivate_Click(object sender, EventArgs e)
        {
            BrowserHelper.LaunchUrl("https://www.studio-software.example/account/manage/subscriptions/" + REV23LicenseContext.Instance.SubscriptionNumber + "/reactivate/");
        }

        private async void SimpleButtonOk_Click(object sender, EventArgs e)
        {
            // The guard keeps the counter from dropping below zero; at 0 it stays 0.
            if (REV23LicenseContext.Instance.OperationsRemaining > 0)
                REV23LicenseContext.Instance.OperationsRemaining -= 1;

            this.Cursor = Cursors.WaitCursor;

            try
            {
                var manager = new LicenseManager(Constants.PRODUCT_ID, REV23AppContext.Instance.ProductVariantId, Application.ProductVersion, LicenseManager.VersionComparisonType.MajorMinor);
                var response = await manager.ValidateAsync(REV23AppContext.Instance.RefreshToken);

                if (response.Success)
                {
                    // Only a successful response changes ValidationActive; a failed response or an
                    // exception leaves it unchanged.
                    REV23LicenseContext.Instance.ValidationActive = response.Model.Active;

                    if (response.Model.Active)
                    {
                        XtraMessageBox.Show("Your license has been reactivated! Thank you!", "RENSATIX Desktop", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

            // Setting DialogResult closes the modally shown form.
            DialogResult = DialogResult.OK;
        }

        private void LicenseActiveStatusChangedForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void TextEditBypass_KeyDown(object sender, KeyEventArgs e)
        {

        }
    }
}
