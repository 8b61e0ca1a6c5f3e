/*
 * Collects consent-form signatures for a service on a signature pad and writes them onto the
 * service entity. It refuses to run unless ServiceFormsManager finds a consent form template for
 * the service. It then builds steps in a fixed order: optional agreement text, the required
 * customer signature, a guardian signature, and an employee signature. The guardian step is added
 * only when a guardian is set and required. The employee step is added only when the location
 * requires it and the employee has no stored image. After an OK dialog, each result is matched
 * back by step ID into the service's signature data and image properties, and a stored employee
 * image fills in when no employee step ran. Only that path returns true; every other outcome
 * returns false.
 */
using DevExpress.ExpressApp;
using View = DevExpress.ExpressApp.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZalnoRo.Common.Win.Signature;

namespace ZalnoRo.ExpressApp.Module.Win.Services
{
    /// <summary>
    /// Windows-specific implementation of signature capture service.
    /// </summary>
    public class SignatureServiceWin : ZalnoRo.ExpressApp.Module.Services.SignatureService
    {
        private readonly Control owner;
        private readonly View view;

        /// <summary>
        /// Initializes a new instance of SignatureServiceWin.
        /// </summary>
        /// <param name="application">XAF application instance.</param>
        /// <param name="objectSpace">Object space for data operations.</param>
        /// <param name="view">Current view for accessing commands.</param>
        /// <param name="owner">Owner control for dialog parenting.</param>
        public SignatureServiceWin(XafApplication application, IObjectSpace objectSpace, View view, Control owner) : base(application, objectSpace)
        {
            this.owner = owner;
            this.view = view;
        }

        /// <summary>
        /// Captures customer and optional guardian signatures for a consent form.
        /// </summary>
        /// <param name="service">The service requiring signatures.</param>
        /// <param name="skipAgreement">If true, skips agreement text step.</param>
        /// <returns>
        /// True if signatures were successfully captured and saved; 
        /// False if cancelled, device unavailable, or consent form not configured.
        /// </returns>
        public override bool SignConsentForm(Module.Entities.Service service, bool skipAgreement = false)
        {
            // Returns the first result with a matching ID, or null. A step that was never added
            // therefore gives null, so its properties are left alone.
            SignaturePadStepResultBase GetSignStepResultByID(List<SignaturePadStepResultBase> list, string ID)
            {
                return list.Where(stepResult => stepResult.ID == ID).FirstOrDefault();
            }

            // Validate that consent form template is configured
            if (Common.Win.Managers.ServiceFormsManager.GetConsentFormTemplate(service) == null)
            {
                // The message uses service.ServiceType.Name twice, so it needs a ServiceType on
                // the service.
                this.Application.ShowMessage("No Consent Form", "There is no consent form configured for the " + service.ServiceType.Name + " service type. You can set one in Configuration -> Service Types -> " + service.ServiceType.Name, DevExpress.ExpressApp.InformationType.Error, 2000, DevExpress.ExpressApp.WinMessageType.Toast, DevExpress.ExpressApp.InformationPosition.Right);
                return false; // Cannot capture signatures without consent form
            }

            // Stays false for dialog results other than OK and Cancel, for example Abort. Those
            // results return false without writing anything to the service.
            bool result = false;
            try
            {
                // Build signature capture steps
                List<SignaturePadStepBase> steps = new List<SignaturePadStepBase>();
                
                // Optional: Service agreement text step
                if (!skipAgreement)
                {
                    // The whole lookup is skipped when skipAgreement is true. An empty result,
                    // which is the default given, also adds no step.
                    string agreement = service.Location.GetLocationCustomTextByKeyName("SIGNATURE_PAD_SERVICE_AGREEMENT", ((Module.Entities.ZalnoRoPerson)service.Customer).PreferredLanguage, "");
                    if (!string.IsNullOrEmpty(agreement))
                    {
                        steps.Add(new SignaturePadTextStep()
                        {
                            ID = "SERVICEAGREEMENT",
                            Text = agreement,
                            StepDisplayText = "Displaying service agreement..."
                        });
                    }
                }

                // Required: Customer signature step
                steps.Add(new SignaturePadSignStep()
                {
                    ID = "CUSTOMERSIGNATURE",
                    HashData = service.Oid.ToString(),
                    HashDataName = "Oid",
                    Who = ((Module.Entities.ZalnoRoPerson)service.Customer).FullName,
                    Why = service.ServiceType.Name,
                    StepDisplayText = "Waiting for " + ((Module.Entities.ZalnoRoPerson)service.Customer).FullName + "...",
                });
                
                // Optional: Guardian signature step (for minors)
                if (service.Guardian != null && service.RequiresGuardian)
                {
                    // Both conditions must hold. A guardian that is attached but not required, or
                    // required but not attached, adds no step. Each sign step carries the same Oid
                    // as HashData, which ties every signature to this service.
                    steps.Add(new SignaturePadSignStep()
                    {
                        ID = "GUARDIANSIGNATURE",
                        HashData = service.Oid.ToString(),
                        HashDataName = "Oid",
                        Who = ((Module.Entities.ZalnoRoPerson)service.Guardian).FullName,
                        Why = service.ServiceType.Name,
                        StepDisplayText = "Waiting for " + ((Module.Entities.ZalnoRoPerson)service.Guardian).FullName + "...",
                    });
                }

                // Optional: Employee signature step (if location requires it and employee has no image)
                if (service.Location.RequireEmployeeSignatureCaptureOnConsentForms && service.Employee.SignatureImage == null)
                {
                    // Skipped when the employee already has a SignatureImage, since that image is
                    // copied in after the dialog instead. service.Employee is dereferenced without
                    // a check, so a null Employee throws and lands in the general catch.
                    steps.Add(new SignaturePadSignStep()
                    {
                        ID = "EMPLOYEESIGNATURE",
                        HashData = service.Oid.ToString(),
                        HashDataName = "Oid",
                        Who = ((Module.Entities.ZalnoRoPerson)service.Employee).FullName,
                        Why = service.ServiceType.Name,
                        StepDisplayText = "Waiting for " + ((Module.Entities.ZalnoRoPerson)service.Employee).FullName + "...",
                    });
                }

                // Show capture form and process results
                using (var form = new SignatureCaptureForm(steps, service.Location.EnableSignatureCaptureAutoClose))
                {
                    // The result is kept in a variable so OK and Cancel can be handled on separate
                    // branches.
                    var dlgRes = form.ShowDialog();
                    if (dlgRes == DialogResult.OK)
                    {
                        // Extract customer signature from results
                        var custSigStepRes = GetSignStepResultByID(form.Result, "CUSTOMERSIGNATURE");
                        if (custSigStepRes != null)
                        {
                            SignaturePadSignStepResult custSigResult = custSigStepRes as SignaturePadSignStepResult;
                            if (custSigResult != null)
                            {
                                // The values are only assigned to the entity here. This method
                                // never commits the object space.
                                service.CustomerSignatureData = custSigResult.SignatureData;
                                service.CustomerSignatureImage = custSigResult.SignatureImage;
                            }
                        }
                        
                        // Extract guardian signature from results (if captured)
                        var gardSigStepRes = GetSignStepResultByID(form.Result, "GUARDIANSIGNATURE");
                        // Null when no guardian step was added, so the guardian properties keep
                        // their previous values.
                        if (gardSigStepRes != null)
                        {
                            SignaturePadSignStepResult gardSigResult = gardSigStepRes as SignaturePadSignStepResult;
                            if (gardSigResult != null)
                            {
                                service.GuardianSignatureData = gardSigResult.SignatureData;
                                service.GuardianSignatureImage = gardSigResult.SignatureImage;
                            }
                        }
                        
                        // Extract employee signature from results (if captured)
                        var employeeSigStepRes = GetSignStepResultByID(form.Result, "EMPLOYEESIGNATURE");
                        // Null when the employee step was skipped, which is what the stored-image
                        // check below relies on.
                        if (employeeSigStepRes != null)
                        {
                            SignaturePadSignStepResult employeeSigResult = employeeSigStepRes as SignaturePadSignStepResult;
                            if (employeeSigResult != null)
                            {
                                service.EmployeeSignatureData = employeeSigResult.SignatureData;
                                service.EmployeeSignatureImage = employeeSigResult.SignatureImage;
                            }
                        }

                        // If employee has stored signature image but wasn't asked to sign, use stored image
                        if (service.Employee.SignatureImage != null && employeeSigStepRes == null)
                        {
                            service.EmployeeSignatureImage = service.Employee.SignatureImage;
                        }

                        // Set for any OK dialog, even when no customer sign result was found.
                        result = true;
                    }
                    else if (dlgRes == DialogResult.Cancel)
                    {
                        // Returns at once, giving the same false as result would, and leaves the
                        // service unchanged.
                        return false;
                    }
                }
            }
            catch (SignaturePadConnectionException)
            {
                // Signature pad device not connected
                using (var form = new SignaturePadConnectionErrorForm())
                {
                    // The error form is modal, so false is returned only after the user closes it.
                    form.ShowDialog();
                }
                return false;
            }
            catch (Exception ex)
            {
                // Covers any other failure, including a missing customer cast or a null Employee.
                // The exception text is added to the toast message.
                this.Application.ShowMessage("Signature Capture Error", "Cannot open signature capture device. If you're sure the device is installed correctly, please try again.\r\nIf this does not resolve the issue, please contact support.\r\nMessage: " + ex.Message, DevExpress.ExpressApp.InformationType.Error, 2000, DevExpress.ExpressApp.WinMessageType.Toast, DevExpress.ExpressApp.InformationPosition.Right);
                return false;
            }
            return result;
        }

        public byte[] GetSignature()
        {
            return null;
        }
    }
}
