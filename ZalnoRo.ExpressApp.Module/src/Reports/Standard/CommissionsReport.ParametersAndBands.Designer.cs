namespace ZalnoRo.ExpressApp.Module.Reports.Standard {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Collections.Generic;

    /// <summary>
    /// DevExpress Report for Commissions
    /// </summary>
    public partial class CommissionsReport : DevExpress.XtraReports.UI.XtraReport {
        private void InitializeComponentPart7() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommissionsReport));
            DevExpress.XtraReports.Parameters.StaticListLookUpSettings staticListLookUpSettings1 = new DevExpress.XtraReports.Parameters.StaticListLookUpSettings();
            DevExpress.XtraReports.Parameters.DynamicListLookUpSettings dynamicListLookUpSettings1 = new DevExpress.XtraReports.Parameters.DynamicListLookUpSettings();
            DevExpress.Persistent.Base.ReportsV2.ViewProperty viewProperty1 = new DevExpress.Persistent.Base.ReportsV2.ViewProperty();
            DevExpress.Persistent.Base.ReportsV2.ViewProperty viewProperty2 = new DevExpress.Persistent.Base.ReportsV2.ViewProperty();
            // 
            // Report_Subtitle_DateRange
            // 
            this.Report_Subtitle_DateRange.Font = new DevExpress.Drawing.DXFont("Calibri Light", 14.25F, ((DevExpress.Drawing.DXFontStyle)(DevExpress.Drawing.DXFontStyle.Italic)), DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
                        new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.Report_Subtitle_DateRange.Name = "Report_Subtitle_DateRange";
            // 
            // Table_GroupHeader
            // 
            this.Table_GroupHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(251)))));
            this.Table_GroupHeader.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Table_GroupHeader.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            this.Table_GroupHeader.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.Table_GroupHeader.BorderWidth = 1F;
            this.Table_GroupHeader.Font = new DevExpress.Drawing.DXFont("Calibri", 11F, DevExpress.Drawing.DXFontStyle.Bold);
            this.Table_GroupHeader.Name = "Table_GroupHeader";
            // 
            // Table_Detail_Odd
            // 
            this.Table_Detail_Odd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(251)))));
            this.Table_Detail_Odd.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Table_Detail_Odd.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            this.Table_Detail_Odd.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.Table_Detail_Odd.BorderWidth = 1F;
            this.Table_Detail_Odd.Font = new DevExpress.Drawing.DXFont("Calibri", 11F);
            this.Table_Detail_Odd.Name = "Table_Detail_Odd";
            // 
            // Table_Detail_Even
            // 
            this.Table_Detail_Even.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Table_Detail_Even.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            this.Table_Detail_Even.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.Table_Detail_Even.BorderWidth = 1F;
            this.Table_Detail_Even.Font = new DevExpress.Drawing.DXFont("Calibri", 11F);
            this.Table_Detail_Even.Name = "Table_Detail_Even";
            // 
            // Table_Detail
            // 
            this.Table_Detail.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Table_Detail.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            this.Table_Detail.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.Table_Detail.BorderWidth = 1F;
            this.Table_Detail.Font = new DevExpress.Drawing.DXFont("Calibri", 11F);
            this.Table_Detail.Name = "Table_Detail";
            // 
            // GroupHeader_Title
            // 
            this.GroupHeader_Title.Font = new DevExpress.Drawing.DXFont("Calibri Light", 15.75F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
                        new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.GroupHeader_Title.Name = "GroupHeader_Title";
            // 
            // Table_GroupFooter
            // 
            this.Table_GroupFooter.Font = new DevExpress.Drawing.DXFont("Calibri", 11F, DevExpress.Drawing.DXFontStyle.Bold);
            this.Table_GroupFooter.Name = "Table_GroupFooter";
            // 
            // Table_ReportFooter
            // 
            this.Table_ReportFooter.Font = new DevExpress.Drawing.DXFont("Calibri", 15.75F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
                        new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.Table_ReportFooter.Name = "Table_ReportFooter";
            // 
            // Subreport_Title
            // 
            this.Subreport_Title.Font = new DevExpress.Drawing.DXFont("Calibri Light", 20.25F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
                        new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            this.Subreport_Title.Name = "Subreport_Title";
            // 
            // GroupHeader_Subtitle
            // 
            this.GroupHeader_Subtitle.Font = new DevExpress.Drawing.DXFont("Calibri Light", 13F);
            this.GroupHeader_Subtitle.Name = "GroupHeader_Subtitle";
            // 
            // startDate
            // 
            this.startDate.Description = "Start Date";
            this.startDate.Name = "startDate";
            this.startDate.Type = typeof(DateTime);
            // 
            // endDate
            // 
            this.endDate.Description = "End Date";
            this.endDate.Name = "endDate";
            this.endDate.Type = typeof(DateTime);
            // 
            // showZeroCommissions
            // 
            this.showZeroCommissions.Description = "Show Zeros";
            this.showZeroCommissions.Name = "showZeroCommissions";
            this.showZeroCommissions.Type = typeof(bool);
            this.showZeroCommissions.Value = false;
            // 
            // showDetail
            // 
            this.showDetail.Description = "Show Detail";
            this.showDetail.Name = "showDetail";
            this.showDetail.Type = typeof(bool);
            this.showDetail.Value = true;
            // 
            // showMoreDetail
            // 
            this.showMoreDetail.Description = "Show More Detail";
            this.showMoreDetail.Name = "showMoreDetail";
            this.showMoreDetail.Type = typeof(bool);
            this.showMoreDetail.Value = false;
            // 
            // servicesGroupByValue
            // 
            this.servicesGroupByValue.Description = "Group Services By";
            staticListLookUpSettings1.LookUpValues.Add(new DevExpress.XtraReports.Parameters.LookUpValue("Department", "Department"));
            staticListLookUpSettings1.LookUpValues.Add(new DevExpress.XtraReports.Parameters.LookUpValue("PaymentType", "Payment Type"));
            this.servicesGroupByValue.LookUpSettings = staticListLookUpSettings1;
            this.servicesGroupByValue.Name = "servicesGroupByValue";
            this.servicesGroupByValue.Value = "Department";
            // 
            // listPayouts
            // 
            this.listPayouts.Description = "List payouts";
            this.listPayouts.Name = "listPayouts";
            this.listPayouts.Type = typeof(bool);
            this.listPayouts.Value = false;
            // 
            // employees
            // 
            this.employees.Description = "Users";
            dynamicListLookUpSettings1.DataAdapter = null;
            dynamicListLookUpSettings1.DataMember = null;
            dynamicListLookUpSettings1.DataSource = this.viewDataSourceEmployeesParam;
            dynamicListLookUpSettings1.DisplayMember = "UserName";
            dynamicListLookUpSettings1.ValueMember = "Oid";
            this.employees.LookUpSettings = dynamicListLookUpSettings1;
            this.employees.MultiValue = true;
            this.employees.Name = "employees";
            this.employees.Type = typeof(Guid);
            // 
            // viewDataSourceEmployeesParam
            // 
            this.viewDataSourceEmployeesParam.CriteriaString = "[IsActive] = True And [Locations][[Location.Oid] = CurrentLocationId() And [IsActi" +
                "ve] = True] And [IsBuiltInAccount] = False";
            this.viewDataSourceEmployeesParam.Name = "viewDataSourceEmployeesParam";
            this.viewDataSourceEmployeesParam.ObjectTypeName = "ZalnoRo.ExpressApp.Module.Entities.Employee";
            viewProperty1.DisplayName = "Oid";
            viewProperty1.Expression = "[Oid]";
            viewProperty2.DisplayName = "UserName";
            viewProperty2.Expression = "Concat([FirstName], \' \', [LastName])";
            this.viewDataSourceEmployeesParam.Properties.Add(viewProperty1);
            this.viewDataSourceEmployeesParam.Properties.Add(viewProperty2);
            this.viewDataSourceEmployeesParam.Sorting.Add(new DevExpress.Xpo.SortProperty("[UserName]", DevExpress.Xpo.DB.SortingDirection.Ascending));
            this.viewDataSourceEmployeesParam.TopReturnedRecords = 0;
            // 
            // commissionValue
            // 
            this.commissionValue.Name = "commissionValue";
            this.commissionValue.Type = typeof(decimal);
            this.commissionValue.Value = 0M;
            this.commissionValue.Visible = false;
            // 
            // CommissionsReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.topMarginBand1,
            this.detailBand1,
            this.bottomMarginBand1,
            this.GroupHeader1,
            this.servicesDetailReport,
            this.retailDetailReport,
            this.specialOrderItemsDetailReport,
            this.payoutsDetailReport,
            this.tipsDetailReport,
            this.returnsRefundsDetailReport,
            this.depositCreditsDetailReport,
            this.PageFooter,
            this.GroupFooter1,
            this.GroupHeader3,
            this.DetailReport1});
            this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.collectionDataSource1,
            this.viewDataSourceEmployeesParam});
            this.DataSource = this.collectionDataSource1;
            this.DisplayName = "Commissions";
            this.Extensions.Add("DataSerializationExtension", "XtraReport");
            this.Extensions.Add("DataEditorExtension", "XtraReport");
            this.Extensions.Add("ParameterEditorExtension", "XtraReport");
            this.FilterString = "[Oid] In (?employees)";
            this.Font = new DevExpress.Drawing.DXFont("Calibri", 11F);
            this.Landscape = true;
            this.Margins = new DevExpress.Drawing.DXMargins(49F, 50F, 50F, 50F);
            this.PageHeight = 850;
            this.PageWidth = 1100;
            this.Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] {
            this.startDate,
            this.endDate,
            this.showZeroCommissions,
            this.showDetail,
            this.showMoreDetail,
            this.servicesGroupByValue,
            this.listPayouts,
            this.employees,
            this.commissionValue});
            this.ReportPrintOptions.PrintOnEmptyDataSource = false;
            this.Scripts.OnBeforePrint = "CommissionsReport_BeforePrint";
            this.Scripts.OnDataSourceRowChanged = "CommissionsReport_DataSourceRowChanged";
            this.Scripts.OnParametersRequestBeforeShow = "CommissionsReport_ParametersRequestBeforeShow";
            this.Scripts.OnParametersRequestSubmit = "CommissionsReport_ParametersRequestSubmit";
            this.ScriptsSource = resources.GetString("$this.ScriptsSource");
            this.StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] {
            this.DetailReport_ReportHeader,
            this.Report_Title,
            this.Report_Subtitle_DateRange,
            this.Table_GroupHeader,
            this.Table_Detail_Odd,
            this.Table_Detail_Even,
            this.Table_Detail,
            this.GroupHeader_Title,
            this.Table_GroupFooter,
            this.Table_ReportFooter,
            this.Subreport_Title,
            this.GroupHeader_Subtitle});
            this.Version = "18.1";
            ((System.ComponentModel.ISupportInitialize)(this.tableServicesDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableServicesMoreDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table22)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.collectionDataSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table38)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table28)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table23)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table27)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table31)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table25)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table29)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table26)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table32)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table39)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table34)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table30)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table41)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table40)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table33)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewDataSourceEmployeesParam)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
