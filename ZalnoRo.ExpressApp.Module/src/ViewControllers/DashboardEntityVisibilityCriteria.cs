/*
 * Filters the list views inside dashboard items by the current user. Once the dashboard's controls
 * exist, each item whose model sets UseCurrentUserEntityVisibilityCriteria has its list view
 * narrowed by a criteria string. That string comes from the EntityVisibilityCriteriaAttribute on
 * the listed object type, with the current user id bound as its parameter.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using System;
using ZalnoRo.ExpressApp.Module.Model;
using ZalnoRo.ExpressApp.Module.Attributes;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.Settings;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Validation;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Model.Core;
using System.Reflection;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public class DashboardEntityVisibilityCriteria : ViewController<DashboardView>
    {
        protected override void OnActivated()
        {
            base.OnActivated();
            // The handler waits for ViewControlsCreated so that each dashboard item's frame
            // already holds its view when the filter is applied.
            ViewControlsCreated += DashboardEntityVisibilityCriteria_ViewControlsCreated;
        }

        private void DashboardEntityVisibilityCriteria_ViewControlsCreated(Object sender, EventArgs e)
        {
            var dashboardView = View;
            if (dashboardView != null && dashboardView.Model != null)
            {
                foreach (var viewItem in dashboardView.Model.Items)
                {
                    var viewItemModel = viewItem as IModelDashboardViewItem;
                    // Items that are not dashboard items, or lack the extender, become null here
                    // and fall back to false, so they are skipped.
                    if ((viewItemModel as IModelDashboardViewItemExtender)?.UseCurrentUserEntityVisibilityCriteria ?? false)
                    {
                        var dashboardViewItem = (DashboardViewItem)dashboardView.FindItem(viewItemModel.Id);
                        if (dashboardViewItem != null)
                        {
                            var listView = (ListView)dashboardViewItem.Frame.View;
                            if (listView != null)
                            {
                                // SecuritySystem.CurrentUserId is passed as a positional parameter
                                // and fills a ? placeholder in the attribute's criteria string.
                                var criteria = CriteriaOperator.Parse(GetCriteriaStringByObjectType(listView.ObjectTypeInfo.Type), SecuritySystem.CurrentUserId);
                                // Under a fixed key, running again replaces the earlier filter
                                // instead of adding another.
                                listView.CollectionSource.Criteria["DashboardEntityCriteria"] = criteria;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the type has no such attribute, inherited ones included. If several
        /// are found, the last one enumerated wins.
        /// </summary>
        static string GetCriteriaStringByObjectType(Type _type)
        {
            string criteria = null;
            Array.ForEach(_type.GetCustomAttributes(typeof(EntityVisibilityCriteriaAttribute), true), (attr) =>
            {
                criteria = ((EntityVisibilityCriteriaAttribute)attr).VisibilityCriteria;
            });

            return criteria;
        }
    }
}
