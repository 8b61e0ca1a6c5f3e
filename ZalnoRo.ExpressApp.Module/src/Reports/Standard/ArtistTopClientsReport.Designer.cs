namespace ZalnoRo.ExpressApp.Module.Reports.Standard {
    partial class ArtistTopClientsReport {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArtistTopClientsReport));
            DevExpress.Persistent.Base.ReportsV2.ViewProperty viewProperty1 = new DevExpress.Persistent.Base.ReportsV2.ViewProperty();
            DevExpress.Persistent.Base.ReportsV2.ViewProperty viewProperty2 = new DevExpress.Persistent.Base.ReportsV2.ViewProperty();
            DevExpress.XtraReports.UI.XRGroupSortingSummary xrGroupSortingSummary1 = new DevExpress.XtraReports.UI.XRGroupSortingSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary1 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.Persistent.Base.ReportsV2.ViewProperty viewProperty3 = new DevExpress.Persistent.Base.ReportsV2.ViewProperty();
            DevExpress.Persistent.Base.ReportsV2.ViewProperty viewProperty4 = new DevExpress.Persistent.Base.ReportsV2.ViewProperty();
            DevExpress.Persistent.Base.ReportsV2.ViewProperty viewProperty5 = new DevExpress.Persistent.Base.ReportsV2.ViewProperty();
            DevExpress.Persistent.Base.ReportsV2.ViewProperty viewProperty6 = new DevExpress.Persistent.Base.ReportsV2.ViewProperty();
            DevExpress.Persistent.Base.ReportsV2.ViewProperty viewProperty7 = new DevExpress.Persistent.Base.ReportsV2.ViewProperty();
            DevExpress.Persistent.Base.ReportsV2.ViewProperty viewProperty8 = new DevExpress.Persistent.Base.ReportsV2.ViewProperty();
            DevExpress.Persistent.Base.ReportsV2.ViewProperty viewProperty9 = new DevExpress.Persistent.Base.ReportsV2.ViewProperty();
            DevExpress.XtraReports.Parameters.DynamicListLookUpSettings dynamicListLookUpSettings1 = new DevExpress.XtraReports.Parameters.DynamicListLookUpSettings();
            viewDataSourceEmployeeLookup = new DevExpress.Persistent.Base.ReportsV2.ViewDataSource();
            topMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            detailBand1 = new DevExpress.XtraReports.UI.DetailBand();
            bottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
            ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            xrLabel1 = new DevExpress.XtraReports.UI.XRLabel();
            line1 = new DevExpress.XtraReports.UI.XRLine();
            label2 = new DevExpress.XtraReports.UI.XRLabel();
            PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            pageInfo2 = new DevExpress.XtraReports.UI.XRPageInfo();
            pictureBox1 = new DevExpress.XtraReports.UI.XRPictureBox();
            pageInfo1 = new DevExpress.XtraReports.UI.XRPageInfo();
            GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            label1 = new DevExpress.XtraReports.UI.XRLabel();
            GroupHeader2 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            table1 = new DevExpress.XtraReports.UI.XRTable();
            tableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            tableCell1 = new DevExpress.XtraReports.UI.XRTableCell();
            tableCell3 = new DevExpress.XtraReports.UI.XRTableCell();
            tableCell4 = new DevExpress.XtraReports.UI.XRTableCell();
            tableCell2 = new DevExpress.XtraReports.UI.XRTableCell();
            viewDataSource1 = new DevExpress.Persistent.Base.ReportsV2.ViewDataSource();
            Report_Title = new DevExpress.XtraReports.UI.XRControlStyle();
            Report_Subtitle_DateRange = new DevExpress.XtraReports.UI.XRControlStyle();
            Table_GroupHeader = new DevExpress.XtraReports.UI.XRControlStyle();
            Table_Detail_Odd = new DevExpress.XtraReports.UI.XRControlStyle();
            Table_Detail_Even = new DevExpress.XtraReports.UI.XRControlStyle();
            Table_Detail = new DevExpress.XtraReports.UI.XRControlStyle();
            GroupHeader_Title = new DevExpress.XtraReports.UI.XRControlStyle();
            Table_GroupFooter = new DevExpress.XtraReports.UI.XRControlStyle();
            Table_ReportFooter = new DevExpress.XtraReports.UI.XRControlStyle();
            startDate = new DevExpress.XtraReports.Parameters.Parameter();
            endDate = new DevExpress.XtraReports.Parameters.Parameter();
            employeeId = new DevExpress.XtraReports.Parameters.Parameter();
            showContactInfo = new DevExpress.XtraReports.Parameters.Parameter();
            ((System.ComponentModel.ISupportInitialize)(viewDataSourceEmployeeLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(table1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(viewDataSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // viewDataSourceEmployeeLookup
            // 
            viewDataSourceEmployeeLookup.CriteriaString = "[ServiceTypes][]";
            viewDataSourceEmployeeLookup.Name = "viewDataSourceEmployeeLookup";
            viewDataSourceEmployeeLookup.ObjectTypeName = "ZalnoRo.ExpressApp.Module.Entities.Employee";
            viewProperty1.DisplayName = "EmployeeName";
            viewProperty1.Expression = "Concat([FirstName], ' ', [LastName])";
            viewProperty2.DisplayName = "EmployeeId";
            viewProperty2.Expression = "[Oid]";
            viewDataSourceEmployeeLookup.Properties.AddRange(new DevExpress.Persistent.Base.ReportsV2.ViewProperty[] { viewProperty1, viewProperty2 });
            viewDataSourceEmployeeLookup.Sorting.AddRange(new DevExpress.Xpo.SortProperty[] { new DevExpress.Xpo.SortProperty("[EmployeeName]", DevExpress.Xpo.DB.SortingDirection.Ascending) });
            viewDataSourceEmployeeLookup.TopReturnedRecords = 0;
            // 
            // topMarginBand1
            // 
            topMarginBand1.HeightF = 50F;
            topMarginBand1.Name = "topMarginBand1";
            // 
            // detailBand1
            // 
            detailBand1.HeightF = 0F;
            detailBand1.Name = "detailBand1";
            // 
            // bottomMarginBand1
            // 
            bottomMarginBand1.HeightF = 50F;
            bottomMarginBand1.Name = "bottomMarginBand1";
            // 
            // ReportHeader
            // 
            ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrLabel1, line1, label2 });
            ReportHeader.HeightF = 68.99998F;
            ReportHeader.Name = "ReportHeader";
            // 
            // xrLabel1
            // 
            xrLabel1.AnchorHorizontal = DevExpress.XtraReports.UI.HorizontalAnchorStyles.Both;
            xrLabel1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrLabel1.Name = "xrLabel1";
            xrLabel1.SizeF = new System.Drawing.SizeF(1000F, 23F);
            xrLabel1.StyleName = "Report_Title";
            xrLabel1.StylePriority.UsePadding = false;
            xrLabel1.Text = "Artist Top Clients";
            // 
            // line1
            // 
            line1.AnchorHorizontal = DevExpress.XtraReports.UI.HorizontalAnchorStyles.Both;
            line1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 45.99997F);
            line1.Name = "line1";
            line1.SizeF = new System.Drawing.SizeF(1000F, 23F);
            // 
            // label2
            // 
            label2.AnchorHorizontal = DevExpress.XtraReports.UI.HorizontalAnchorStyles.Both;
            label2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "Concat(FormatString('{0:g}', [Parameters].[startDate]), '-', FormatString('{0:g}', [Parameters].[endDate]))") });
            label2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 22.99999F);
            label2.Name = "label2";
            label2.SizeF = new System.Drawing.SizeF(1000F, 23F);
            label2.StyleName = "Report_Subtitle_DateRange";
            label2.StylePriority.UseFont = false;
            label2.StylePriority.UsePadding = false;
            // 
            // PageFooter
            // 
            PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { pageInfo2, pictureBox1, pageInfo1 });
            PageFooter.HeightF = 29.25002F;
            PageFooter.Name = "PageFooter";
            // 
            // pageInfo2
            // 
            pageInfo2.AnchorHorizontal = DevExpress.XtraReports.UI.HorizontalAnchorStyles.Left;
            pageInfo2.Font = new DevExpress.Drawing.DXFont("Calibri", 11F);
            pageInfo2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 6.25F);
            pageInfo2.Name = "pageInfo2";
            pageInfo2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            pageInfo2.PageInfo = DevExpress.XtraPrinting.PageInfo.DateTime;
            pageInfo2.SizeF = new System.Drawing.SizeF(250F, 23F);
            pageInfo2.StylePriority.UseFont = false;
            pageInfo2.TextFormatString = "{0:g}";
            // 
            // pictureBox1
            // 
            pictureBox1.Image = (System.Drawing.Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.LocationFloat = new DevExpress.Utils.PointFloat(461.4583F, 0F);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.SizeF = new System.Drawing.SizeF(77.08334F, 29.25002F);
            pictureBox1.Sizing = DevExpress.XtraPrinting.ImageSizeMode.Squeeze;
            // 
            // pageInfo1
            // 
            pageInfo1.AnchorHorizontal = DevExpress.XtraReports.UI.HorizontalAnchorStyles.Right;
            pageInfo1.LocationFloat = new DevExpress.Utils.PointFloat(901.0417F, 6.25F);
            pageInfo1.Name = "pageInfo1";
            pageInfo1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            pageInfo1.SizeF = new System.Drawing.SizeF(98.95831F, 23F);
            pageInfo1.StylePriority.UseTextAlignment = false;
            pageInfo1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // GroupHeader1
            // 
            GroupHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { label1 });
            GroupHeader1.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] { new DevExpress.XtraReports.UI.GroupField("EmployeeName", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending) });
            GroupHeader1.HeightF = 23F;
            GroupHeader1.Level = 1;
            GroupHeader1.Name = "GroupHeader1";
            // 
            // label1
            // 
            label1.AnchorHorizontal = DevExpress.XtraReports.UI.HorizontalAnchorStyles.Both;
            label1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[EmployeeName]") });
            label1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            label1.Multiline = true;
            label1.Name = "label1";
            label1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            label1.SizeF = new System.Drawing.SizeF(1000F, 23F);
            label1.StyleName = "GroupHeader_Title";
            label1.Text = "label1";
            // 
            // GroupHeader2
            // 
            GroupHeader2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { table1 });
            GroupHeader2.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] { new DevExpress.XtraReports.UI.GroupField("CustomerName", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending) });
            GroupHeader2.HeightF = 25F;
            GroupHeader2.Name = "GroupHeader2";
            xrGroupSortingSummary1.Enabled = true;
            xrGroupSortingSummary1.FieldName = "Subtotal";
            xrGroupSortingSummary1.SortOrder = DevExpress.XtraReports.UI.XRColumnSortOrder.Descending;
            GroupHeader2.SortingSummary = xrGroupSortingSummary1;
            // 
            // table1
            // 
            table1.AnchorHorizontal = DevExpress.XtraReports.UI.HorizontalAnchorStyles.Both;
            table1.EvenStyleName = "Table_Detail_Even";
            table1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            table1.Name = "table1";
            table1.OddStyleName = "Table_Detail_Odd";
            table1.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { tableRow1 });
            table1.SizeF = new System.Drawing.SizeF(1000F, 25F);
            // 
            // tableRow1
            // 
            tableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { tableCell1, tableCell3, tableCell4, tableCell2 });
            tableRow1.Name = "tableRow1";
            tableRow1.Weight = 1D;
            // 
            // tableCell1
            // 
            tableCell1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[CustomerName]") });
            tableCell1.Multiline = true;
            tableCell1.Name = "tableCell1";
            tableCell1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell1.Text = "tableCell1";
            tableCell1.Weight = 0.5D;
            // 
            // tableCell3
            // 
            tableCell3.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Email]"), new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showContactInfo]") });
            tableCell3.Multiline = true;
            tableCell3.Name = "tableCell3";
            tableCell3.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell3.StylePriority.UsePadding = false;
            tableCell3.Weight = 0.5770833129882813D;
            // 
            // tableCell4
            // 
            tableCell4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[MobilePhoneNumber]"), new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showContactInfo]") });
            tableCell4.Multiline = true;
            tableCell4.Name = "tableCell4";
            tableCell4.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell4.StylePriority.UsePadding = false;
            tableCell4.Text = "tableCell4";
            tableCell4.Weight = 0.5770833129882813D;
            // 
            // tableCell2
            // 
            tableCell2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([Subtotal])") });
            tableCell2.Multiline = true;
            tableCell2.Name = "tableCell2";
            tableCell2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell2.StylePriority.UseTextAlignment = false;
            xrSummary1.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            tableCell2.Summary = xrSummary1;
            tableCell2.Text = "tableCell2";
            tableCell2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell2.TextFormatString = "{0:c}";
            tableCell2.Weight = 0.3458333740234375D;
            // 
            // viewDataSource1
            // 
            viewDataSource1.CriteriaString = "[Employee.Oid] = ?employeeId And [StartOn] Between(?startDate, ?endDate) And [Sub" +
    "total] > 0.0m And [LocationId] = CurrentLocationId()";
            viewDataSource1.Name = "viewDataSource1";
            viewDataSource1.ObjectTypeName = "ZalnoRo.ExpressApp.Module.Entities.Service";
            viewProperty3.DisplayName = "StartOn";
            viewProperty3.Expression = "[StartOn]";
            viewProperty4.DisplayName = "EmployeeId";
            viewProperty4.Expression = "[Employee.Oid]";
            viewProperty5.DisplayName = "CustomerName";
            viewProperty5.Expression = "Concat([Customer.FirstName], ' ', [Customer.LastName])";
            viewProperty6.DisplayName = "EmployeeName";
            viewProperty6.Expression = "Concat([Employee.FirstName], ' ', [Employee.LastName])";
            viewProperty7.DisplayName = "Subtotal";
            viewProperty7.Expression = "[Subtotal]";
            viewProperty8.DisplayName = "Email";
            viewProperty8.Expression = "[Customer.Email]";
            viewProperty9.DisplayName = "MobilePhoneNumber";
            viewProperty9.Expression = "[Customer.MobilePhoneNumber]";
            viewDataSource1.Properties.AddRange(new DevExpress.Persistent.Base.ReportsV2.ViewProperty[] { viewProperty3, viewProperty4, viewProperty5, viewProperty6, viewProperty7, viewProperty8, viewProperty9 });
            viewDataSource1.Sorting.AddRange(new DevExpress.Xpo.SortProperty[] { new DevExpress.Xpo.SortProperty("[StartOn]", DevExpress.Xpo.DB.SortingDirection.Ascending) });
            viewDataSource1.TopReturnedRecords = 0;
            // 
            // Report_Title
            // 
            Report_Title.Font = new DevExpress.Drawing.DXFont("Calibri Light", 27.75F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0))) });
            Report_Title.Name = "Report_Title";
            // 
            // Report_Subtitle_DateRange
            // 
            Report_Subtitle_DateRange.Font = new DevExpress.Drawing.DXFont("Calibri Light", 14.25F, DevExpress.Drawing.DXFontStyle.Italic, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0))) });
            Report_Subtitle_DateRange.Name = "Report_Subtitle_DateRange";
            // 
            // Table_GroupHeader
            // 
            Table_GroupHeader.BackColor = System.Drawing.Color.FromArgb(249, 250, 251);
            Table_GroupHeader.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            Table_GroupHeader.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            Table_GroupHeader.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            Table_GroupHeader.BorderWidth = 1F;
            Table_GroupHeader.Font = new DevExpress.Drawing.DXFont("Calibri", 11.25F, DevExpress.Drawing.DXFontStyle.Bold, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0))) });
            Table_GroupHeader.Name = "Table_GroupHeader";
            // 
            // Table_Detail_Odd
            // 
            Table_Detail_Odd.BackColor = System.Drawing.Color.FromArgb(249, 250, 251);
            Table_Detail_Odd.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            Table_Detail_Odd.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            Table_Detail_Odd.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            Table_Detail_Odd.BorderWidth = 1F;
            Table_Detail_Odd.Name = "Table_Detail_Odd";
            // 
            // Table_Detail_Even
            // 
            Table_Detail_Even.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            Table_Detail_Even.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            Table_Detail_Even.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            Table_Detail_Even.BorderWidth = 1F;
            Table_Detail_Even.Name = "Table_Detail_Even";
            // 
            // Table_Detail
            // 
            Table_Detail.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            Table_Detail.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            Table_Detail.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            Table_Detail.BorderWidth = 1F;
            Table_Detail.Font = new DevExpress.Drawing.DXFont("Calibri", 11.25F);
            Table_Detail.Name = "Table_Detail";
            // 
            // GroupHeader_Title
            // 
            GroupHeader_Title.Font = new DevExpress.Drawing.DXFont("Calibri Light", 15.75F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0))) });
            GroupHeader_Title.Name = "GroupHeader_Title";
            // 
            // Table_GroupFooter
            // 
            Table_GroupFooter.Font = new DevExpress.Drawing.DXFont("Calibri", 11.25F, DevExpress.Drawing.DXFontStyle.Bold);
            Table_GroupFooter.Name = "Table_GroupFooter";
            // 
            // Table_ReportFooter
            // 
            Table_ReportFooter.Font = new DevExpress.Drawing.DXFont("Calibri", 15.75F, DevExpress.Drawing.DXFontStyle.Regular, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0))) });
            Table_ReportFooter.Name = "Table_ReportFooter";
            // 
            // startDate
            // 
            startDate.Description = "Start Date";
            startDate.Name = "startDate";
            startDate.Type = typeof(System.DateTime);
            // 
            // endDate
            // 
            endDate.Description = "End Date";
            endDate.Name = "endDate";
            endDate.Type = typeof(System.DateTime);
            // 
            // employeeId
            // 
            employeeId.Description = "Artist";
            dynamicListLookUpSettings1.DataAdapter = null;
            dynamicListLookUpSettings1.DataMember = null;
            dynamicListLookUpSettings1.DataSource = viewDataSourceEmployeeLookup;
            dynamicListLookUpSettings1.DisplayMember = "EmployeeName";
            dynamicListLookUpSettings1.ValueMember = "EmployeeId";
            employeeId.LookUpSettings = dynamicListLookUpSettings1;
            employeeId.Name = "employeeId";
            employeeId.Type = typeof(System.Guid);
            employeeId.ValueInfo = "00000000-0000-0000-0000-000000000000";
            // 
            // showContactInfo
            // 
            showContactInfo.Description = "Show Contact Info";
            showContactInfo.Name = "showContactInfo";
            showContactInfo.Type = typeof(bool);
            showContactInfo.ValueInfo = "False";
            // 
            // Bands
            // 
            Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { topMarginBand1, detailBand1, bottomMarginBand1, ReportHeader, PageFooter, GroupHeader1, GroupHeader2 });
            // 
            // ComponentStorage
            // 
            ComponentStorage.AddRange(new System.ComponentModel.IComponent[] { viewDataSource1, viewDataSourceEmployeeLookup });
            DataSource = viewDataSource1;
            DisplayName = "Artist Top Clients";
            Extensions.Add("DataSerializationExtension", "XtraReport");
            Extensions.Add("DataEditorExtension", "XtraReport");
            Extensions.Add("ParameterEditorExtension", "XtraReport");
            Font = new DevExpress.Drawing.DXFont("Calibri", 11F);
            Landscape = true;
            Margins = new DevExpress.Drawing.DXMargins(50F, 50F, 50F, 50F);
            PageHeight = 850;
            PageWidth = 1100;
            Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] { startDate, endDate, employeeId, showContactInfo });
            ReportPrintOptions.PrintOnEmptyDataSource = false;
            Scripts.OnParametersRequestBeforeShow = "XtraReport_ParametersRequestBeforeShow";
            Scripts.OnParametersRequestSubmit = "XtraReport_ParametersRequestSubmit";
            ScriptsSource = resources.GetString("$this.ScriptsSource");
            StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] { Report_Title, Report_Subtitle_DateRange, Table_GroupHeader, Table_Detail_Odd, Table_Detail_Even, Table_Detail, GroupHeader_Title, Table_GroupFooter, Table_ReportFooter });
            Version = "18.1";
            ((System.ComponentModel.ISupportInitialize)(viewDataSourceEmployeeLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(table1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(viewDataSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.DetailBand detailBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1;
        private DevExpress.XtraReports.UI.XRLine line1;
        private DevExpress.XtraReports.UI.XRLabel label2;
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        private DevExpress.XtraReports.UI.XRPageInfo pageInfo2;
        private DevExpress.XtraReports.UI.XRPictureBox pictureBox1;
        private DevExpress.XtraReports.UI.XRPageInfo pageInfo1;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;
        private DevExpress.XtraReports.UI.XRLabel label1;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader2;
        private DevExpress.XtraReports.UI.XRTable table1;
        private DevExpress.XtraReports.UI.XRTableRow tableRow1;
        private DevExpress.XtraReports.UI.XRTableCell tableCell1;
        private DevExpress.XtraReports.UI.XRTableCell tableCell3;
        private DevExpress.XtraReports.UI.XRTableCell tableCell4;
        private DevExpress.XtraReports.UI.XRTableCell tableCell2;
        private DevExpress.Persistent.Base.ReportsV2.ViewDataSource viewDataSource1;
        private DevExpress.XtraReports.UI.XRControlStyle Report_Title;
        private DevExpress.XtraReports.UI.XRControlStyle Report_Subtitle_DateRange;
        private DevExpress.XtraReports.UI.XRControlStyle Table_GroupHeader;
        private DevExpress.XtraReports.UI.XRControlStyle Table_Detail_Odd;
        private DevExpress.XtraReports.UI.XRControlStyle Table_Detail_Even;
        private DevExpress.XtraReports.UI.XRControlStyle Table_Detail;
        private DevExpress.XtraReports.UI.XRControlStyle GroupHeader_Title;
        private DevExpress.XtraReports.UI.XRControlStyle Table_GroupFooter;
        private DevExpress.XtraReports.UI.XRControlStyle Table_ReportFooter;
        private DevExpress.XtraReports.Parameters.Parameter startDate;
        private DevExpress.XtraReports.Parameters.Parameter endDate;
        private DevExpress.XtraReports.Parameters.Parameter employeeId;
        private DevExpress.Persistent.Base.ReportsV2.ViewDataSource viewDataSourceEmployeeLookup;
        private DevExpress.XtraReports.Parameters.Parameter showContactInfo;
    }
}
