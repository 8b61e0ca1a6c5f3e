/*
 * Shows a modal CardConnectListTerminalsForm for terminal settings. On OK, it calls the base
 * GetP2PEDevices with the chosen merchant ID, beep and display-text values while a wait form
 * covers the view's window. The lookup's integer result is returned unchanged. Cancelling shows an
 * informational toast and an exception shows an error toast, and both paths return 0.
 */
using System;
using System.Windows.Forms;
using ZalnoRo.ExpressApp.Module.Services;
using DevExpress.ExpressApp;
using View = DevExpress.ExpressApp.View;
using ZalnoRo.Common.Win.Forms;
using DevExpress.XtraSplashScreen;
using System.Threading.Tasks;

namespace ZalnoRo.ExpressApp.Module.Win.Services
{
    /// <summary>
    /// Windows implementation of P2PE device selection service.
    /// </summary>
    public class P2PEDeviceServiceWin : P2PEDeviceService
    {
        private readonly View view;
        public P2PEDeviceServiceWin(XafApplication application, IObjectSpace objectSpace, View view) : base(application, objectSpace)
        {
            this.view = view;
        }

        /// <summary>
        /// Shows terminal selection dialog and retrieves configured P2PE devices.
        /// </summary>
        /// <returns>The result of the P2PE device lookup, or 0 if cancelled or an error occurred.</returns>
        public async Task<int> GetTerminals()
        {
            using (var form = new CardConnectListTerminalsForm())
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // view.Control is cast to a WinForms Control to find the parent window.
                        // ParentFormState.Locked keeps that window disabled while the wait form is
                        // up. If the cast fails, the exception goes to the catch below.
                        SplashScreenManager.ShowForm(((Control)view.Control).FindForm(), typeof(ZalnoRoWaitForm), false, true, DevExpress.XtraSplashScreen.ParentFormState.Locked);
                        SplashScreenManager.Default.SetWaitFormCaption("Getting CardPointe Integrated Terminals");
                        SplashScreenManager.Default.SetWaitFormDescription("Please wait...");
                        // The finally block runs only after the awaited lookup completes, so the
                        // wait form stays up for the whole call and closes whether it succeeds or
                        // throws.
                        return await this.GetP2PEDevices(form.MerchantID, form.Beep, form.DisplayText);
                    }
                    catch (Exception ex)
                    {
                        SplashScreenManager.CloseForm(false);
                        // The exception is not rethrown. Control falls through to the final return
                        // 0.
                        this.Application.ShowMessage("Fiserv", ex.Message, DevExpress.ExpressApp.InformationType.Error, 2000, DevExpress.ExpressApp.WinMessageType.Toast, DevExpress.ExpressApp.InformationPosition.Right);
                    }
                    finally { SplashScreenManager.CloseForm(false); }
                }
                else
                {
                    // Any result other than OK reaches this branch, not only Cancel.
                    this.Application.ShowMessage("Payments without Fiserv", "To process credit cards without integrated credit card processing, click the 'Other' tile when selecting the payment type.", DevExpress.ExpressApp.InformationType.Info, 2000, DevExpress.ExpressApp.WinMessageType.Toast, DevExpress.ExpressApp.InformationPosition.Right);
                }
            }
            // This point is reached on cancel and after a caught exception, so 0 is returned on
            // both failure paths.
            return 0;
        }
    }
}
