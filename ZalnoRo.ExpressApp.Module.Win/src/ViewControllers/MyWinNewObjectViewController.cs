/*
 * Trims the New object action's item list after the base controller has built it. In root views of
 * an HCategory type, only items whose type name contains the view type's name remain. In root
 * views of a Payment type, invoice, deposit and payout payment items are dropped. In nested views
 * whose owning item's current object is an HCategory, only items matching that category's type
 * name remain.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Win.SystemModule;
using System.Collections.Generic;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class MyWinNewObjectViewController : WinNewObjectViewController
    {
        protected override void UpdateActionState() {
            base.UpdateActionState();
            DevExpress.ExpressApp.Actions.ChoiceActionItemCollection mSource = NewObjectAction.Items;
            // Walks from the last item to the first so that removing the item at i - 1 never
            // shifts indexes still to be visited; e.g. Count 3 visits indexes 2, 1 and 0.
            for (int i = mSource.Count; i >= 1; i--)
            {
                if (View.IsRoot)
                {
                    if (typeof(DevExpress.Persistent.BaseImpl.HCategory).IsAssignableFrom(View.ObjectTypeInfo.Type))
                    {
                        int index = i - 1;
                        string name = ((System.Type)mSource[index].Data).Name;
                        string aName = View.ObjectTypeInfo.Type.Name;
                        // Matching is by substring of the item type's name, so a type named after
                        // the view type plus a suffix also stays.
                        if (!name.Contains(aName))
                        {
                            mSource.Remove(mSource[index]);
                        }
                    }
                    if (typeof(Payment).IsAssignableFrom(View.ObjectTypeInfo.Type))
                    {
                        int index = i - 1;
                        string name = ((System.Type)mSource[index].Data).Name;
                        if (name.Contains(typeof(InvoicePayment).Name) ||
                            name.Contains(typeof(DepositPayment).Name) ||
                            name.Contains(typeof(PayoutPayment).Name)
                            )
                        {
                            mSource.Remove(mSource[index]);
                        }
                    }
                }
                else if (!View.IsRoot)
                {
                    try
                    {
                        // Only a nested frame has a ViewItem whose current object identifies the
                        // owning category; in any other frame nothing is removed.
                        DevExpress.ExpressApp.NestedFrame _contextFrame = Frame as DevExpress.ExpressApp.NestedFrame;
                        if (_contextFrame != null)
                        {
                            DevExpress.Persistent.BaseImpl.HCategory category = _contextFrame.ViewItem.CurrentObject as DevExpress.Persistent.BaseImpl.HCategory;
                            if (category != null)
                            {
                                if (category != null)
                                {
                                    int index = i - 1;
                                    string name = ((System.Type)mSource[index].Data).Name;
                                    string aName = category.GetType().Name;
                                    if (!name.Contains(aName))
                                    {
                                        mSource.Remove(mSource[index]);
                                    }
                                }
                            }
                        }
                    }
                    catch (System.InvalidCastException)
                    {
                        // An InvalidCastException, such as item Data that is not a Type, stops the
                        // trimming for all remaining items.
                        break;
                    }
                }
            }
        }        
    }
}
