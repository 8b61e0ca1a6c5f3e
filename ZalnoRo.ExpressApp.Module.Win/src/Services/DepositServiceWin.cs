/*
 * Runs a signature pad session for a deposit and returns the customer's signature. It builds an
 * ordered list of steps: an agreement text step when the deposit's location has text for the
 * customer's preferred language, then a customer signature step tied to the deposit's Oid. The
 * steps go to a modal SignatureCaptureForm. After an OK result, the customer step's result is
 * found by its ID and copied into a DepositSignatureResult. A pad that cannot connect gets its own
 * error form, and any other exception gets an error toast. Both of those paths return null, and so
 * does a dialog that does not end in OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using View = DevExpress.ExpressApp.View;
using System.Windows.Forms;
using ZalnoRo.Common.Win.Signature;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Services;
using DevExpress.Persistent.BaseImpl;

namespace ZalnoRo.ExpressApp.Module.Win.Services
{
    /// <summary>
    /// Windows-specific implementation of deposit signature capture.
    /// </summary>
    public class DepositServiceWin : ZalnoRo.ExpressApp.Module.Services.DepositService
    {
        private View view;

        /// <summary>
        /// Initializes deposit service for Windows client.
        /// </summary>
        /// <param name="application">XAF application instance.</param>
        /// <param name="objectSpace">Object space for data operations.</param>
        /// <param name="view">Current view.</param>
        public DepositServiceWin(XafApplication application, IObjectSpace objectSpace, View view) : base(application, objectSpace)
        {
            this.view = view;
        }

        /// <summary>
        /// Captures customer signature on deposit agreement.
        /// </summary>
        /// <param name="deposit">The deposit credit to sign.</param>
        /// <returns>Signature data if captured; null if cancelled, error occurred, or device unavailable.</returns>
        public override DepositSignatureResult SignDepositAgreement(DepositCredit deposit)
        {
            // Returns the first result whose ID matches, or null when none does, so a step that
            // produced no result gives null instead of throwing. Example: for results with the IDs
            // "DEPOSITAGREEMENT" and "CUSTOMERSIGNATURE", asking for "CUSTOMERSIGNATURE" returns
            // the second result.
            SignaturePadStepResultBase GetSignStepResultByID(List<SignaturePadStepResultBase> list, string ID)
            {
                return list.Where(stepResult => stepResult.ID == ID).FirstOrDefault();
            }

            // Stays null unless the dialog ends with OK and a sign result is found for the
            // customer step, so every other outcome returns null to the caller.
            DepositSignatureResult result = null;
            try
            {
                List<SignaturePadStepBase> steps = new List<SignaturePadStepBase>();
                
                // Add agreement text step if configured
                string agreement = deposit.Location.GetLocationCustomTextByKeyName("SIGNATURE_PAD_DEPOSIT_AGREEMENT", ((ZalnoRoPerson)deposit.Customer).PreferredLanguage, "");
                // The lookup is given an empty string as its default, so a location without this
                // text adds no text step and the pad opens straight on the signature.
                if (!string.IsNullOrEmpty(agreement))
                {
                    steps.Add(new SignaturePadTextStep() 
                    { 
                        ID = "DEPOSITAGREEMENT", 
                        Text = agreement, 
                        StepDisplayText = "Displaying deposit agreement..." 
                    });
                }

                // Add customer signature step
                steps.Add(new SignaturePadSignStep() 
                { 
                    ID = "CUSTOMERSIGNATURE",
                    HashData = deposit.Oid.ToString(),
                    HashDataName = "Oid",
                    Who = ((ZalnoRoPerson)deposit.Customer).FullName,
                    Why = "Deposit", 
                    StepDisplayText = "Waiting for " + ((ZalnoRoPerson)deposit.Customer).FullName + "..." 
                });
                
                // Capture signature
                using (var form = new SignatureCaptureForm(steps, deposit.Location.EnableSignatureCaptureAutoClose))
                {
                    // Only OK counts as a completed capture. Any other DialogResult leaves result
                    // null, and the using block disposes the form either way.
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // This ID must match the one given to the signature step above, or no
                        // result is found.
                        var custSigStepRes = GetSignStepResultByID(form.Result, "CUSTOMERSIGNATURE");
                        if (custSigStepRes != null)
                        {
                            // The result list is typed as the base class. The as-cast yields null
                            // when the matching result is not a sign result, and result then stays
                            // null.
                            SignaturePadSignStepResult custSigResult = custSigStepRes as SignaturePadSignStepResult;
                            if (custSigResult != null)
                            {
                                result = new DepositSignatureResult() { SignatureData = custSigResult.SignatureData, SignatureImage = custSigResult.SignatureImage };
                            }
                        }
                    }
                }
            }
            catch (SignaturePadConnectionException)
            {
                // Signature pad device not connected
                using (var form = new SignaturePadConnectionErrorForm())
                {
                    // The error form is modal, so null is returned only after the user closes it.
                    form.ShowDialog();
                }
                return null;
            }
            catch (Exception ex)
            {
                // This also catches failures while the steps are built. For example, if Customer
                // is not a ZalnoRoPerson, the cast throws InvalidCastException and ends up here.
                // The exception's own message is added to the text.
                string message = $"Cannot open signature capture device. If you're sure the device is installed correctly, please try again.\r\nIf this does not resolve the issue, please contact support.\r\nMessage: {ex.Message}";
                Application.ShowMessage("Error", message, DevExpress.ExpressApp.InformationType.Error, 2000, DevExpress.ExpressApp.WinMessageType.Toast, DevExpress.ExpressApp.InformationPosition.Right);
                return null;
            }
            return result;
        }
    }
}
