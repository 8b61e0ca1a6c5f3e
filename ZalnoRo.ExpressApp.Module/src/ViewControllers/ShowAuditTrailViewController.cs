/*
 * Adds a "Show Change History" tool action to object views that opens the audit records of the
 * single selected object in a modal list view. The action is active only while both keyed flags in
 * the Active collection hold. These flags are recomputed each time the controller moves to a new
 * view. On execution, a fresh object space loads the audit items and filters them down to the
 * current object by its persistent type and its key string.
 */
using ZalnoRo.ExpressApp.Module.Helpers;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Xpo;
using System.Security;

namespace ZalnoRo.ExpressApp.Module.ViewControllers {
    public class ShowAuditTrailViewController: ViewController<ObjectView> {
        public ShowAuditTrailViewController() {
            ShowAuditTrailAction = new SimpleAction(this, "ShowAuditTrail", DevExpress.Persistent.Base.PredefinedCategory.Tools) {
                ImageName = "BO_Audit_ChangeHistory",
                Caption = "Show Change History",
                SelectionDependencyType = SelectionDependencyType.RequireSingleObject
            };
            ShowAuditTrailAction.Execute += ShowAuditTrailAction_Execute;
        }
        /// <summary>
        /// Key in the Active collection that is true only when the current user may read audit data
        /// items.
        /// </summary>
        internal const string ActiveKey_HasAccessToAuditTrail = "HasAccessToAuditTrail";
        /// <summary>
        /// Key in the Active collection that turns the action off on views whose objects are audit
        /// items themselves.
        /// </summary>
        internal const string ActiveKey_NonAuditDataItemPersistentType = "NonAuditDataItemPersistentType";

        protected override void OnViewChanging(View view) {
            base.OnViewChanging(view);
            // Checked on every view change, so the action follows the current security permissions
            // rather than a value cached at construction.
            Active[ActiveKey_HasAccessToAuditTrail] = SecuritySystem.IsGranted(new ObjectAccessPermission(typeof(DevExpress.Persistent.BaseImpl.AuditDataItemPersistent), ObjectAccess.Read));
            // IsAssignableFrom also excludes subclasses of the audit item type, and a view with no
            // type info leaves the action inactive.
            Active[ActiveKey_NonAuditDataItemPersistentType] = view is ObjectView && view.ObjectTypeInfo != null && !typeof(DevExpress.Persistent.BaseImpl.AuditDataItemPersistent).IsAssignableFrom(view.ObjectTypeInfo.Type);
        }

        private void ShowAuditTrailAction_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e) {
            // An object with no key value yet cannot match any audit record, so nothing is shown
            // for it.
            if(Application.CreateObjectSpace(View.ObjectTypeInfo.Type).GetKeyValue(e.CurrentObject) == null) {
                return;
            }
            ListView listView = Application.CreateListView(Application.CreateObjectSpace(typeof(DevExpress.Persistent.BaseImpl.AuditDataItemPersistent)), typeof(DevExpress.Persistent.BaseImpl.AuditDataItemPersistent), true);
            GroupOperator filter = new GroupOperator();
            // The target type comes from the XPO session, so this line requires the controller's
            // object space to be an XPObjectSpace.
            filter.Operands.Add(new BinaryOperator("AuditedObject.TargetType", ((XPObjectSpace)ObjectSpace).Session.GetObjectType(View.CurrentObject)));
            // The key is turned into the string form that XPWeakReference produces, so the filter
            // can compare it with the stored TargetKey.
            filter.Operands.Add(new BinaryOperator("AuditedObject.TargetKey", DevExpress.Xpo.XPWeakReference.KeyToString(ObjectSpace.GetKeyValue(View.CurrentObject))));
            // The named criteria slot lets this filter be replaced or removed later by the same
            // key without touching other criteria.
            listView.CollectionSource.Criteria["ByTargetObject"] = filter;
            e.ShowViewParameters.CreatedView = listView;
            // The caption uses the object's ToString, so an object showing as "Order 5" gives the
            // window the title "Order 5 History".
            e.ShowViewParameters.CreatedView.Caption = string.Format("{0} History", View.CurrentObject);
            e.ShowViewParameters.Context = TemplateContext.View;
            e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
        }

        public SimpleAction ShowAuditTrailAction {
            get;
            private set;
        }
    }
}
