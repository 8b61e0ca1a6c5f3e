/*
 * Filters list views, root or nested, by a criterion declared on their object type unless the
 * current user holds the entity visibility permission. On activation it reads the type's criteria
 * attribute, skips views whose id appears in the attribute's semicolon-separated exclusions, and
 * installs the parsed criterion on the collection source.
 */
using System;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.ViewControllers {
    public class EntityVisibilityListViewCriteriaViewController : ViewController<ListView> {
        public EntityVisibilityListViewCriteriaViewController() {
            this.TargetViewNesting = Nesting.Any;
        }

        protected override void OnActivated() {
            base.OnActivated();
            if (SecuritySystem.IsAuthenticated) {
                string criteria = string.Empty;
                string[] exclusions = null;
                var type = View.ObjectTypeInfo.Type;
                // A granted permission skips filtering, so that user sees every record.
                if (SecuritySystem.IsGranted(new EntityVisibilityPermissionRequest())) {
                    return;
                }

                if (typeof(BaseObject).IsAssignableFrom(type)) {
                    // When several attributes match, inherited ones included, each one overwrites
                    // the criterion, and it replaces the exclusions only when it lists some.
                    Array.ForEach(type.GetCustomAttributes(typeof(EntityVisibilityCriteriaAttribute), true),
                       attr => {
                           criteria = ((EntityVisibilityCriteriaAttribute)attr).VisibilityCriteria;
                           if (!string.IsNullOrEmpty(((EntityVisibilityCriteriaAttribute)attr).Exclusions)) {
                               exclusions = ((EntityVisibilityCriteriaAttribute)attr).Exclusions.Split(';');
                           }
                       });
                }

                if (!string.IsNullOrEmpty(criteria)) {
                    if (exclusions != null) {
                        foreach (var exclusion in exclusions) {
                            // Exact, case-sensitive comparison: "Order_ListView" in
                            // "Order_ListView;Order_LookupListView" leaves that view unfiltered.
                            if (View.Id == exclusion) {
                                return;
                            }
                        }
                    }

                    // A fixed key means a repeated activation replaces this criterion instead of
                    // adding another one.
                    View.CollectionSource.Criteria["EntityCriteria"] = CriteriaOperator.Parse(criteria);
                }
            }
        }
    }
}
