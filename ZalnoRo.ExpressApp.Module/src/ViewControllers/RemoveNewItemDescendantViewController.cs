/*
 * Removes certain types from the list of descendant types that the frame's New action offers, by
 * handling NewObjectViewController.CollectDescendantTypes.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using System;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public class RemoveNewItemDescendantViewController : ViewController
    {
        protected override void OnActivated()
        {
            base.OnActivated();
            Frame.GetController<NewObjectViewController>().CollectDescendantTypes += new EventHandler<CollectTypesEventArgs>(RemoveNewItemDescendantViewController_CollectDescendantTypes);
        }

        private void RemoveNewItemDescendantViewController_CollectDescendantTypes(object sender, CollectTypesEventArgs e)
        {
            // Only the first matching type is removed. The break also ends enumeration right after
            // Remove changes the list being iterated. If both HCategory and BatchSettlement are
            // present, only the one listed earlier goes.
            foreach (var item in e.Types)
            {
                if (Remove(item))
                {
                    e.Types.Remove(item);
                    break;
                }
            }
        }

        /// <summary>
        /// Compares exact types, so subclasses of these three types are still offered.
        /// </summary>
        private static Boolean Remove(Type item)
        {
            return item == typeof(DevExpress.Persistent.BaseImpl.HCategory)
                || item == typeof(ZalnoRo.ExpressApp.Module.Entities.CreditCardPaymentDetail)
                || item == typeof(ZalnoRo.ExpressApp.Module.Entities.BatchSettlement);
        }
    }
}
