#pragma warning disable 1591

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    partial class GiftCardActionsViewController
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.simpleActionOrderGiftCards = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionGiftCardBalanceCheck = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionFindGiftCard = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionEraseGiftCard = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // simpleActionOrderGiftCards
            // 
            this.simpleActionOrderGiftCards.Caption = "Order Gift Cards";
            this.simpleActionOrderGiftCards.Category = "ObjectsCreation";
            this.simpleActionOrderGiftCards.ConfirmationMessage = null;
            this.simpleActionOrderGiftCards.Id = "OrderGiftCards";
            this.simpleActionOrderGiftCards.ImageName = "ShoppingCart";
            this.simpleActionOrderGiftCards.TargetViewId = "GiftCard_ListView";
            this.simpleActionOrderGiftCards.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionOrderGiftCards.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.simpleActionOrderGiftCards.ToolTip = null;
            this.simpleActionOrderGiftCards.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.simpleActionOrderGiftCards.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionOrderGiftCards_Execute);
            // 
            // simpleActionGiftCardBalanceCheck
            // 
            this.simpleActionGiftCardBalanceCheck.Caption = "Gift Card Balance Check";
            this.simpleActionGiftCardBalanceCheck.Category = "View";
            this.simpleActionGiftCardBalanceCheck.ConfirmationMessage = null;
            this.simpleActionGiftCardBalanceCheck.Id = "GiftCardBalanceCheck";
            this.simpleActionGiftCardBalanceCheck.ImageName = "Action_GiftCard_CheckBalance";
            this.simpleActionGiftCardBalanceCheck.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionGiftCardBalanceCheck.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.simpleActionGiftCardBalanceCheck.ToolTip = null;
            this.simpleActionGiftCardBalanceCheck.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.simpleActionGiftCardBalanceCheck.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionGiftCardBalanceCheck_Execute);
            // 
            // simpleActionFindGiftCard
            // 
            this.simpleActionFindGiftCard.Caption = "Find Gift Card";
            this.simpleActionFindGiftCard.Category = "Search";
            this.simpleActionFindGiftCard.ConfirmationMessage = null;
            this.simpleActionFindGiftCard.Id = "FindGiftCard";
            this.simpleActionFindGiftCard.ImageName = "Action_GiftCard_FindGiftCard";
            this.simpleActionFindGiftCard.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionFindGiftCard.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.simpleActionFindGiftCard.ToolTip = null;
            this.simpleActionFindGiftCard.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.simpleActionFindGiftCard.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionFindGiftCard_Execute);
            // 
            // simpleActionEraseGiftCard
            // 
            this.simpleActionEraseGiftCard.Caption = "Erase Gift Card";
            this.simpleActionEraseGiftCard.Category = "View";
            this.simpleActionEraseGiftCard.ConfirmationMessage = "Are you sure you want to erase this gift card? This cannot be undone.";
            this.simpleActionEraseGiftCard.Id = "EraseGiftCard";
            this.simpleActionEraseGiftCard.ImageName = "Action_GiftCard_EraseGiftCard";
            this.simpleActionEraseGiftCard.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionEraseGiftCard.TargetObjectsCriteria = "!IsDeleted && !IsErased && !IsNewObject(@This)";
            this.simpleActionEraseGiftCard.TargetObjectsCriteriaMode = DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode.TrueForAll;
            this.simpleActionEraseGiftCard.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.GiftCard);
            this.simpleActionEraseGiftCard.TargetViewId = "GiftCard_DetailView";
            this.simpleActionEraseGiftCard.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionEraseGiftCard.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionEraseGiftCard.ToolTip = null;
            this.simpleActionEraseGiftCard.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionEraseGiftCard.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionEraseGiftCard_Execute);
            // 
            // GiftCardActionsViewController
            // 
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.GiftCard);

		}

		#endregion

        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionOrderGiftCards;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionGiftCardBalanceCheck;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionFindGiftCard;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionEraseGiftCard;
    }
}
