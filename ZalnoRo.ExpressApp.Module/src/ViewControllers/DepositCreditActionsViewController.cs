/*
 * Provides handlers for three actions on root detail views of DepositCredit: one opens the linked
 * payment in a modal popup, and two let the user tip or forfeit part of the available balance. The
 * tip and forfeit actions show only when AvailableBalance is above zero. Each of their popups
 * edits a non-persistent adjustment entry built from the current available balance. On accept, the
 * entry is validated and its amount is checked against the balance. The amount then goes to the
 * entity's Tip or Forfeit method, and the view is refreshed.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Validation;
using RENSATIX.CardConnect.Activities;
using RENSATIX.CardConnect.Activities.Model;
using DevExpress.Xpo;

using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public partial class DepositCreditActionsViewController : ViewController
    {
        private void simpleActionShowDepositCreditPayment_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The payment view gets a nested object space, so its edits stay separate from the
            // parent view's space until committed.
            IObjectSpace space = View.ObjectSpace.CreateNestedObjectSpace();

            // The key is used to fetch the nested space's own copy of the current object; without
            // a key, nothing is shown.
            object keyValue = space.GetKeyValue(e.CurrentObject);
            if (keyValue == null)
            {
                return;
            }

            DepositCredit depositCredit = space.GetObjectByKey<DepositCredit>(keyValue);
            if (depositCredit == null)
            {
                return;
            }

            if (depositCredit != null && depositCredit.Payment != null)
            {
                // The payment is loaded through the nested space's DepositCredit copy and opens as
                // a modal popup.
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(space, depositCredit.Payment);
                e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                e.ShowViewParameters.Context = TemplateContext.PopupWindow;
            }

        }

        private void popupWindowShowActionTipDeposit_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // The cast assumes the application returns a NonPersistentObjectSpace for this entry
            // type; any other space type throws InvalidCastException.
            NonPersistentObjectSpace handlerOfAmounts = (NonPersistentObjectSpace)Application.CreateObjectSpace(typeof(DepositCreditHistoryItemAdjustmentEntry));
            // The entry's constructor receives the deposit's current available balance.
            e.View = Application.CreateDetailView(handlerOfAmounts, new DepositCreditHistoryItemAdjustmentEntry(((DepositCredit)View.CurrentObject).AvailableBalance));
        }

        private void popupWindowShowActionTipDeposit_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            // Validate throws when a Save-context rule fails, so an invalid entry never reaches
            // the balance check or Tip.
            Validator.RuleSet.Validate(e.PopupWindow.View.ObjectSpace, e.PopupWindow.View.CurrentObject, ContextIdentifier.Save);

            if (e.PopupWindowViewCurrentObject is DepositCreditHistoryItemAdjustmentEntry dto)
            {
                if (e.CurrentObject is DepositCredit depositCredit)
                {
                    // An amount equal to the balance is allowed: with 40.00 available, 40.00
                    // passes and 40.01 throws, with the balance shown as currency in the current
                    // culture.
                    if (dto.AdjustmentAmount > depositCredit.AvailableBalance)
                    {
                        throw new REV23DesktopInvalidOperationException(string.Format("Adjustment amount cannot exceed the available balance of {0:c}.", depositCredit.AvailableBalance));
                    }
                    else
                    {
                        depositCredit.Tip(dto.AdjustmentAmount);
                        // The refresh lets the detail view show the entity's state after Tip.
                        View.Refresh();
                    }
                }
            }

        }

        private void popupWindowShowActionForfeitDeposit_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // Builds the same popup as the tip action.
            NonPersistentObjectSpace handlerOfAmounts = (NonPersistentObjectSpace)Application.CreateObjectSpace(typeof(DepositCreditHistoryItemAdjustmentEntry));
            e.View = Application.CreateDetailView(handlerOfAmounts, new DepositCreditHistoryItemAdjustmentEntry(((DepositCredit)View.CurrentObject).AvailableBalance));
        }

        private void popupWindowShowActionForfeitDeposit_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            // Follows the same validate-then-check order as the tip handler, ending in Forfeit
            // instead of Tip.
            Validator.RuleSet.Validate(e.PopupWindow.View.ObjectSpace, e.PopupWindow.View.CurrentObject, ContextIdentifier.Save);

            if (e.PopupWindowViewCurrentObject is DepositCreditHistoryItemAdjustmentEntry dto)
            {
                if (e.CurrentObject is DepositCredit depositCredit)
                {
                    if (dto.AdjustmentAmount > depositCredit.AvailableBalance)
                    {
                        throw new REV23DesktopInvalidOperationException(string.Format("Adjustment amount cannot exceed the available balance of {0:c}.", depositCredit.AvailableBalance));
                    }
                    else
                    {
                        depositCredit.Forfeit(dto.AdjustmentAmount);
                        View.Refresh();
                    }
                }
            }
        }
    }
}
