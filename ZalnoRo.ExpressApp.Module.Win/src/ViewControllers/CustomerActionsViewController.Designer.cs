using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.XtraReports.UI;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Reports.Standard;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
	partial class CustomerActionsViewController
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {if (this.components != null) {this.components.Dispose();}}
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

            this.popupWindowShowActionPrintCustomerLabels = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.simpleActionMergeCustomers = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionExportMailingList = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionEmailMarketingSignup = new SimpleAction(components);
            this.simpleActionExportCloudApp = new SimpleAction(components);
            // 
            // popupWindowShowActionPrintCustomerLabels
            // 
            this.popupWindowShowActionPrintCustomerLabels.AcceptButtonCaption = null;
            this.popupWindowShowActionPrintCustomerLabels.CancelButtonCaption = null;
            this.popupWindowShowActionPrintCustomerLabels.Caption = "Print Customer Labels";
            this.popupWindowShowActionPrintCustomerLabels.Category = "Print";
            this.popupWindowShowActionPrintCustomerLabels.ConfirmationMessage = null;
            this.popupWindowShowActionPrintCustomerLabels.Id = "PrintCustomerLabels";
            this.popupWindowShowActionPrintCustomerLabels.ImageName = "Action_Customer_PrintLabels";
            this.popupWindowShowActionPrintCustomerLabels.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.popupWindowShowActionPrintCustomerLabels.TargetObjectType = typeof(Customer);
            this.popupWindowShowActionPrintCustomerLabels.TargetViewId = "Customer_ListView";
            this.popupWindowShowActionPrintCustomerLabels.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionPrintCustomerLabels.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.popupWindowShowActionPrintCustomerLabels.ToolTip = null;
            this.popupWindowShowActionPrintCustomerLabels.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.popupWindowShowActionPrintCustomerLabels.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionPrintCustomerLabels_CustomizePopupWindowParams);
            this.popupWindowShowActionPrintCustomerLabels.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionPrintCustomerLabels_Execute);
            // 
            // simpleActionMergeCustomers
            // 
            this.simpleActionMergeCustomers.Caption = "Merge Customers";
            this.simpleActionMergeCustomers.Category = "Tools";
            this.simpleActionMergeCustomers.ConfirmationMessage = null;
            this.simpleActionMergeCustomers.Id = "MergeCustomers";
            this.simpleActionMergeCustomers.ImageName = "Action_Customer_MergeCustomer";
            this.simpleActionMergeCustomers.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.simpleActionMergeCustomers.TargetObjectsCriteriaMode = DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode.TrueForAll;
            this.simpleActionMergeCustomers.TargetObjectType = typeof(Customer);
            this.simpleActionMergeCustomers.TargetViewId = "";
            this.simpleActionMergeCustomers.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionMergeCustomers.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.simpleActionMergeCustomers.ToolTip = null;
            this.simpleActionMergeCustomers.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.simpleActionMergeCustomers.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionMergeCustomers_Execute);
            // 
            // simpleActionExportMailingList
            // 
            this.simpleActionExportMailingList.Caption = "Export Mailing List To CSV";
            this.simpleActionExportMailingList.Category = "Export";
            this.simpleActionExportMailingList.ConfirmationMessage = null;
            this.simpleActionExportMailingList.Id = "ExportMailingListToCSV";
            this.simpleActionExportMailingList.ImageName = "Action_Customer_ExportEmailList";
            this.simpleActionExportMailingList.ToolTip = null;
            this.simpleActionExportMailingList.Execute += new SimpleActionExecuteEventHandler(simpleActionExportMailingList_Execute);

            this.simpleActionEmailMarketingSignup.Caption = "Sign up for Email Marketing";
            this.simpleActionEmailMarketingSignup.Category = "Export";
            this.simpleActionEmailMarketingSignup.ConfirmationMessage = null;
            this.simpleActionEmailMarketingSignup.Id = "EmailMarketingPartner";
            this.simpleActionEmailMarketingSignup.ImageName = "ConstantContact";
            this.simpleActionEmailMarketingSignup.ToolTip = null;
            this.simpleActionEmailMarketingSignup.Execute += new SimpleActionExecuteEventHandler(simpleActionEmailMarketingSignup_Execute);

            this.simpleActionExportCloudApp.Caption = "Export to CloudApp";
            this.simpleActionExportCloudApp.Category = "Export";
            this.simpleActionExportCloudApp.ConfirmationMessage = null;
            this.simpleActionExportCloudApp.Id = "ExportCloudApp";
            this.simpleActionExportCloudApp.ImageName = "CloudApp";
            this.simpleActionExportCloudApp.ToolTip = null;
            this.simpleActionExportCloudApp.Execute += new SimpleActionExecuteEventHandler(simpleActionExportCloudApp_Execute);
            // 
            // CustomerActionsViewController
            // 
            this.Actions.Add(this.popupWindowShowActionPrintCustomerLabels);
            this.Actions.Add(this.simpleActionMergeCustomers);
            this.Actions.Add(this.simpleActionExportMailingList);
            this.Actions.Add(simpleActionEmailMarketingSignup);
            this.Actions.Add(simpleActionExportCloudApp);
            this.TargetObjectType = typeof(Customer);

		}

		#endregion

        private PopupWindowShowAction popupWindowShowActionPrintCustomerLabels;
        private SimpleAction simpleActionMergeCustomers;
        private SimpleAction simpleActionExportMailingList;
        private SimpleAction simpleActionEmailMarketingSignup;
        private SimpleAction simpleActionExportCloudApp;







    }
}
