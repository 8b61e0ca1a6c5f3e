/*
 * Adds an Add Signature action to Employee views. When run, it opens a signature capture dialog
 * with a single signing step for the current employee and, if the dialog ends with OK and returns
 * a signing result for that step, stores the captured image on the employee. The image is only set
 * on the object, not committed here. Errors are reported to the user: a signature pad connection
 * failure opens a dedicated form, and any other exception is shown as an error message.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZalnoRo.Common.Win.Managers;
using ZalnoRo.Common.Win.Signature;
using ZalnoRo.ExpressApp.Module.Entities;
namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    /// <summary>
    /// Actions for the Employee class
    /// </summary>
    public partial class EmployeeActionsViewController : ViewController
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public EmployeeActionsViewController()
        {
            InitializeComponent();
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void simpleActionAddSignature_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Returns the first result whose ID matches, or null when there is none.
            SignaturePadStepResultBase GetSignStepResultByID(List<SignaturePadStepResultBase> list, string ID) => list.Where(@in => @in.ID == ID).FirstOrDefault();

            Employee emp = e.CurrentObject as Employee;
            try
            {
                List<SignaturePadStepBase> steps = new();
                // The step ID "USERSIGNATURE" must match the ID looked up after the dialog closes,
                // otherwise no result is found and nothing is stored.
                steps.Add(new SignaturePadSignStep()
                {
                    ID = "USERSIGNATURE",
                    HashData = emp.Oid.ToString(),
                    HashDataName = "Oid",
                    Who = emp.FullName,
                    Why = "Signature",
                    StepDisplayText = "Waiting for " + emp.FullName + "..."
                });
                using (SignatureCaptureForm sigCaptureForm = new(steps, false))
                {
                    DialogResult d = sigCaptureForm.ShowDialog();
                    if (d == DialogResult.OK)
                    {
                        var result = GetSignStepResultByID(sigCaptureForm.Result, "USERSIGNATURE");
                        // Only a signing result carries an image; a result of another step-result
                        // type is ignored.
                        if (result != null && result is SignaturePadSignStepResult sresult)
                        {
                            // The image is set in the view's object space but not saved, so it
                            // persists only when the user saves the employee.
                            emp.SignatureImage = sresult.SignatureImage;
                        }
                    }
                }
            }
            catch (SignaturePadConnectionException)
            {
                // A connection failure gets its own form instead of the generic message below.
                using (SignaturePadConnectionErrorForm form = new())
                {
                    form.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                var message = $"Cannot open signature capture device. If you're sure the device is installed correctly, please try again.\r\n" +
                    $"If this does not resolve the issue, please contact support.\r\n" +
                    $"Message: {ex.Message}";
                Application.ShowMessage("Error", message, DevExpress.ExpressApp.InformationType.Error);
            }
        }
    }
}
