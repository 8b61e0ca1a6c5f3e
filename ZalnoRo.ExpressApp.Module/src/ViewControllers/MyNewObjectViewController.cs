/*
 * Hooks the frame's NewObjectViewController to step in when two types are created. Creating a
 * Location is refused once the stored Location count reaches the licensed count. Creating a
 * DepositCredit is handed to the subclass's OnDepositCreditCreating, and its result is shown in a
 * credit- or deposit-specific detail view in edit mode. The handler is attached on activation and
 * detached on deactivation.
 */
using ZalnoRo.ExpressApp.Module.Helpers;

namespace ZalnoRo.ExpressApp.Module.ViewControllers {
    public abstract class MyNewObjectViewController : DevExpress.ExpressApp.ViewController {
        /// <summary>
        /// Subclasses supply the new DepositCredit here; returning null cancels its creation.
        /// </summary>
        public abstract object OnDepositCreditCreating(DevExpress.ExpressApp.IObjectSpace objectSpace);
        protected override void OnActivated() {
            base.OnActivated();
            this.Frame.GetController<DevExpress.ExpressApp.SystemModule.NewObjectViewController>().ObjectCreating += fControl_ObjectCreating;
        }
        void fControl_ObjectCreating(object sender, DevExpress.ExpressApp.SystemModule.ObjectCreatingEventArgs e){
            try {
                if (e.ObjectType == typeof(ZalnoRo.ExpressApp.Module.Entities.Location)) {
                    // Example: with a licensed count of 3 and 3 Locations already counted, 3 >= 3
                    // holds and creation throws.
                    if ((int)((DevExpress.ExpressApp.Xpo.XPObjectSpace)e.ObjectSpace).Session.Evaluate(typeof(ZalnoRo.ExpressApp.Module.Entities.Location), DevExpress.Data.Filtering.CriteriaOperator.Parse("Count()"), null) >= REV23LicenseContext.Instance.LocationCount) {
                        throw new REV23DesktopInvalidOperationException(string.Format(ZalnoRo.ExpressApp.Module.Properties.Resources.InsufficientLicenseLocationCount, REV23LicenseContext.Instance.LocationCount));
                    }
                }
                if (e.ObjectType == typeof(ZalnoRo.ExpressApp.Module.Entities.DepositCredit)) {
                    var key = this.OnDepositCreditCreating(e.ObjectSpace);
                    // The default detail view is suppressed because a specific view is built and
                    // shown below.
                    e.ShowDetailView = false;
                    if (key == null) {
                        e.Cancel = true;
                    } else {
                        e.NewObject = key;
                        // Any DepositCreditType other than Deposit falls back to the credit view.
                        string viewId = @"DepositCredit_DetailView_NewCredit";
                        if (((ZalnoRo.ExpressApp.Module.Entities.DepositCredit)e.NewObject).DepositCreditType == Entities.DepositCreditType.Deposit) {
                            viewId = @"DepositCredit_DetailView_NewDeposit";
                        }
                        DevExpress.ExpressApp.ShowViewParameters svp = new DevExpress.ExpressApp.ShowViewParameters();
                        DevExpress.ExpressApp.DetailView dv = this.Application.CreateDetailView(e.ObjectSpace, viewId, true, key);
                        dv.ViewEditMode = DevExpress.ExpressApp.Editors.ViewEditMode.Edit;
                        svp.CreatedView = dv;
                        // Once the new object's object space commits, this controller's view
                        // reloads its own object space so it reflects the saved record.
                        e.ObjectSpace.Committed += (s, e2) => {
                            this.View.ObjectSpace.Refresh();
                        };
                        this.Application.ShowViewStrategy.ShowView(svp, new DevExpress.ExpressApp.ShowViewSource(null, null));
                    }
                }
            } catch (ZalnoRo.ExpressApp.Module.Exceptions.TrialVersionLimitationException ex) {
                throw ex;
            }
        }
        void ObjectSpace_Committed(object sender, System.EventArgs e) {
            this.View.Refresh();
            if (this.View is DevExpress.ExpressApp.ListView) {
                this.View.ObjectSpace.CommitChanges();
            }
        }
        protected override void OnDeactivated() {
            // Detaching matches the attach made in OnActivated, so the handler stops running after
            // deactivation.
            this.Frame.GetController<DevExpress.ExpressApp.SystemModule.NewObjectViewController>().ObjectCreating -= fControl_ObjectCreating;
            base.OnDeactivated();
        }
    }
}
