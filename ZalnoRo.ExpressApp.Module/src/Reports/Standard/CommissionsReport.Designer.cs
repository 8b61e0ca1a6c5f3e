namespace ZalnoRo.ExpressApp.Module.Reports.Standard {
    using System;
    
    
    public partial class CommissionsReport : DevExpress.XtraReports.UI.XtraReport {
        private void InitializeComponentPart2() {
            DevExpress.XtraReports.UI.XRSummary xrSummary1 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary2 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary3 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary4 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary5 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary6 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary7 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary8 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary9 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary10 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary11 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary12 = new DevExpress.XtraReports.UI.XRSummary();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommissionsReport));
            DevExpress.XtraReports.UI.XRSummary xrSummary13 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary14 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary15 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary16 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary17 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary18 = new DevExpress.XtraReports.UI.XRSummary();
            this.tableCell139.Weight = 0.36836155443008584D;

            // tableCell140
            this.tableCell140.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.tableCell140.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[EmployeePayoutSubtotal]")});
            this.tableCell140.Multiline = true;
            this.tableCell140.Name = "tableCell140";
            this.tableCell140.StylePriority.UseBorders = false;
            this.tableCell140.StylePriority.UseForeColor = false;
            this.tableCell140.StylePriority.UseTextAlignment = false;
            this.tableCell140.Text = "tableCell140";
            this.tableCell140.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell140.TextFormatString = "{0:c}";
            this.tableCell140.Weight = 0.38673841281595944D;

            // tableCell2
            this.tableCell2.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.tableCell2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TotalEmployeePayouts]")});
            this.tableCell2.Name = "tableCell2";
            this.tableCell2.StylePriority.UseBorders = false;
            this.tableCell2.StylePriority.UseForeColor = false;
            this.tableCell2.StylePriority.UseTextAlignment = false;
            this.tableCell2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell2.TextFormatString = "-{0:c}";
            this.tableCell2.Weight = 0.3501902587565435D;

            // tableCell141
            this.tableCell141.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.tableCell141.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[EmployeePayoutBalance]")});
            this.tableCell141.Multiline = true;
            this.tableCell141.Name = "tableCell141";
            this.tableCell141.StylePriority.UseBorders = false;
            this.tableCell141.StylePriority.UseForeColor = false;
            this.tableCell141.StylePriority.UseTextAlignment = false;
            this.tableCell141.Text = "tableCell141";
            this.tableCell141.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell141.TextFormatString = "{0:c}";
            this.tableCell141.Weight = 0.3501915363691157D;

            // tableCell7
            this.tableCell7.Name = "tableCell7";
            this.tableCell7.Weight = 0.382003621739305D;

            // tableCell44
            this.tableCell44.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Area]")});
            this.tableCell44.Multiline = true;
            this.tableCell44.Name = "tableCell44";
            this.tableCell44.Text = "tableCell44";
            this.tableCell44.Weight = 0.67739450291925032D;

            // tableCell8
            this.tableCell8.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Invoice].[PaymentType]")});
            this.tableCell8.Multiline = true;
            this.tableCell8.Name = "tableCell8";
            this.tableCell8.Text = "tableCell8";
            this.tableCell8.Weight = 0.98703080692246632D;

            // tableCell21
            this.tableCell21.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[EmployeeCommissionSummary]")});
            this.tableCell21.Multiline = true;
            this.tableCell21.Name = "tableCell21";
            this.tableCell21.StylePriority.UseTextAlignment = false;
            this.tableCell21.Text = "tableCell21";
            this.tableCell21.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell21.Weight = 0.74950750818594859D;

            // tableCell22
            this.tableCell22.Multiline = true;
            this.tableCell22.Name = "tableCell22";
            this.tableCell22.Weight = 0.70597420476427846D;

            // servicesMoreDetailSubBand
            this.servicesMoreDetailSubBand.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.tableServicesMoreDetail});
            this.servicesMoreDetailSubBand.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showMoreDetail]")});
            this.servicesMoreDetailSubBand.HeightF = 25F;
            this.servicesMoreDetailSubBand.Name = "servicesMoreDetailSubBand";

            // tableServicesMoreDetail
            this.tableServicesMoreDetail.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.tableServicesMoreDetail.BorderWidth = 1;
            this.tableServicesMoreDetail.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "StyleName", "[ReportItems].[tableServicesDetail].[Styles].[Style]")});
            this.tableServicesMoreDetail.LocationFloat = new DevExpress.Utils.PointFloat(21.875F, 0F);
            this.tableServicesMoreDetail.Name = "tableServicesMoreDetail";
            this.tableServicesMoreDetail.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow40});
            this.tableServicesMoreDetail.SizeF = new System.Drawing.SizeF(978.1249F, 25F);
            this.tableServicesMoreDetail.StylePriority.UseBorderColor = false;
            this.tableServicesMoreDetail.StylePriority.UseBorders = false;
            this.tableServicesMoreDetail.StylePriority.UseBorderWidth = false;
            // 
            // tableRow40
            // 
            this.tableRow40.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell47});
            this.tableRow40.Name = "tableRow40";
            this.tableRow40.Weight = 1;
            // 
            // tableCell47
            // 
            this.tableCell47.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DesignDescription]")});
            this.tableCell47.Multiline = true;
            this.tableCell47.Name = "tableCell47";
            this.tableCell47.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell47.StylePriority.UsePadding = false;
            this.tableCell47.Text = "tableCell47";
            this.tableCell47.TextFormatString = "Design Description: {0}";
            this.tableCell47.Weight = 1.8756651407129081D;
            // 
            // table24
            // 
            this.table24.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table24.Name = "table24";
            this.table24.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow26});
            this.table24.SizeF = new System.Drawing.SizeF(1000F, 25F);
            this.table24.StyleName = "GroupHeader_Subtitle";
            // 
            // tableRow26
            // 
            this.tableRow26.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCellServicesGroupHeader,
            this.tableCell78,
            this.tableCell135,
            this.tableCell126});
            this.tableRow26.Name = "tableRow26";
            this.tableRow26.Weight = 1;
            // 
            // tableCellServicesGroupHeader
            // 
            this.tableCellServicesGroupHeader.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ServiceType].[Department].[Name]")});
            this.tableCellServicesGroupHeader.Name = "tableCellServicesGroupHeader";
            this.tableCellServicesGroupHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCellServicesGroupHeader.Text = "Services";
            this.tableCellServicesGroupHeader.Weight = 0.6704025268554688D;
            // 
            // tableCell78
            // 
            this.tableCell78.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutSubtotal])")});
            this.tableCell78.Name = "tableCell78";
            this.tableCell78.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell78.StylePriority.UseTextAlignment = false;
            xrSummary1.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.tableCell78.Summary = xrSummary1;
            this.tableCell78.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell78.TextFormatString = "{0:c}";
            this.tableCell78.Weight = 0.46527790832519533D;
            // 
            // tableCell135
            // 
            this.tableCell135.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([TotalEmployeePayouts])"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]")});
            this.tableCell135.Multiline = true;
            this.tableCell135.Name = "tableCell135";
            this.tableCell135.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell135.StylePriority.UsePadding = false;
            this.tableCell135.StylePriority.UseTextAlignment = false;
            xrSummary2.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.tableCell135.Summary = xrSummary2;
            this.tableCell135.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell135.TextFormatString = "-{0:c}";
            this.tableCell135.Weight = 0.4010416259765625D;
            // 
            // tableCell126
            // 
            this.tableCell126.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutBalance])"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]")});
            this.tableCell126.Multiline = true;
            this.tableCell126.Name = "tableCell126";
            this.tableCell126.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell126.StylePriority.UsePadding = false;
            this.tableCell126.StylePriority.UseTextAlignment = false;
            xrSummary3.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.tableCell126.Summary = xrSummary3;
            this.tableCell126.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell126.TextFormatString = "{0:c}";
            this.tableCell126.Weight = 0.46327793884277346D;
            // 
            // table22
            // 
            this.table22.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table22.Name = "table22";
            this.table22.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow24});
            this.table22.SizeF = new System.Drawing.SizeF(1000F, 25F);
            this.table22.StyleName = "GroupHeader_Title";
            // 
            // tableRow24
            // 
            this.tableRow24.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell73,
            this.tableCellServiceHeaderPayout,
            this.tableCellServiceHeaderPayouts,
            this.tableCellServiceHeaderBalance});
            this.tableRow24.Name = "tableRow24";
            this.tableRow24.Weight = 1;
            // 
            // tableCell73
            // 
            this.tableCell73.Name = "tableCell73";
            this.tableCell73.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell73.Text = "Services";
            this.tableCell73.Weight = 0.6704029541015625D;
            // 
            // tableCellServiceHeaderPayout
            // 
            this.tableCellServiceHeaderPayout.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutSubtotal])"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]")});
            this.tableCellServiceHeaderPayout.Name = "tableCellServiceHeaderPayout";
            this.tableCellServiceHeaderPayout.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCellServiceHeaderPayout.Scripts.OnSummaryCalculated = "tableCellAccumulatedTotal_SummaryCalculated";
            this.tableCellServiceHeaderPayout.StylePriority.UseTextAlignment = false;
            xrSummary4.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCellServiceHeaderPayout.Summary = xrSummary4;
            this.tableCellServiceHeaderPayout.Text = "tableCell20";
            this.tableCellServiceHeaderPayout.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCellServiceHeaderPayout.TextFormatString = "{0:c}";
            this.tableCellServiceHeaderPayout.Weight = 0.4652777099609375D;
            // 
            // tableCellServiceHeaderPayouts
            // 
            this.tableCellServiceHeaderPayouts.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([TotalEmployeePayouts])"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]")});
            this.tableCellServiceHeaderPayouts.Multiline = true;
            this.tableCellServiceHeaderPayouts.Name = "tableCellServiceHeaderPayouts";
            this.tableCellServiceHeaderPayouts.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCellServiceHeaderPayouts.Scripts.OnSummaryCalculated = "tableCellAccumulatedPayouts_SummaryCalculated";
            this.tableCellServiceHeaderPayouts.StylePriority.UsePadding = false;
            this.tableCellServiceHeaderPayouts.StylePriority.UseTextAlignment = false;
            xrSummary5.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCellServiceHeaderPayouts.Summary = xrSummary5;
            this.tableCellServiceHeaderPayouts.Text = "tableCellServiceHeaderPayouts";
            this.tableCellServiceHeaderPayouts.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCellServiceHeaderPayouts.TextFormatString = "-{0:c}";
            this.tableCellServiceHeaderPayouts.Weight = 0.40104168701171868D;
            // 
            // tableCellServiceHeaderBalance
            // 
            this.tableCellServiceHeaderBalance.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutBalance])")});
            this.tableCellServiceHeaderBalance.Multiline = true;
            this.tableCellServiceHeaderBalance.Name = "tableCellServiceHeaderBalance";
            this.tableCellServiceHeaderBalance.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCellServiceHeaderBalance.Scripts.OnSummaryCalculated = "tableCellAccumulatedBalance_SummaryCalculated";
            this.tableCellServiceHeaderBalance.StylePriority.UsePadding = false;
            this.tableCellServiceHeaderBalance.StylePriority.UseTextAlignment = false;
            xrSummary6.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCellServiceHeaderBalance.Summary = xrSummary6;
            this.tableCellServiceHeaderBalance.Text = "tableCellServiceHeaderBalance";
            this.tableCellServiceHeaderBalance.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCellServiceHeaderBalance.TextFormatString = "{0:c}";
            this.tableCellServiceHeaderBalance.Weight = 0.46327764892578127D;
            // 
            // table3
            // 
            this.table3.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table3.Name = "table3";
            this.table3.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow4,
            this.tableRow5});
            this.table3.SizeF = new System.Drawing.SizeF(1000F, 50F);
            this.table3.StyleName = "Table_GroupHeader";
            // 
            // tableRow4
            // 
            this.tableRow4.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.tableRow4.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell9,
            this.tableCell11,
            this.tableCell16,
            this.tableCell142,
            this.tableCell130,
            this.tableCell76,
            this.tableCell129,
            this.tableCell12});
            this.tableRow4.Name = "tableRow4";
            this.tableRow4.StylePriority.UseBorders = false;
            this.tableRow4.Weight = 1;
            // 
            // tableRow5
            // 
            this.tableRow5.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell13,
            this.tableCell3,
            this.tableCell38,
            this.tableCell15,
            this.tableCell23});
            this.tableRow5.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showMoreDetail]")});
            this.tableRow5.Name = "tableRow5";
            this.tableRow5.Weight = 1;
            // 
            // tableCell9
            // 
            this.tableCell9.Name = "tableCell9";
            this.tableCell9.Text = "Date";
            this.tableCell9.Weight = 0.3272529525756836D;
            // 
            // tableCell11
            // 
            this.tableCell11.Name = "tableCell11";
            this.tableCell11.Text = "Service Type";
            this.tableCell11.Weight = 0.5803068161010742D;
            // 
            // tableCell16
            // 
            this.tableCell16.Name = "tableCell16";
            this.tableCell16.Text = "Customer";
            this.tableCell16.Weight = 0.5894460735321047D;
            // 
            // tableCell142
            // 
            this.tableCell142.Multiline = true;
            this.tableCell142.Name = "tableCell142";
            this.tableCell142.StylePriority.UseTextAlignment = false;
            this.tableCell142.Text = "Hours";
            this.tableCell142.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell142.Weight = 0.25611904716491707D;
            // 
            // tableCell130
            // 
            this.tableCell130.Multiline = true;
            this.tableCell130.Name = "tableCell130";
            this.tableCell130.StylePriority.UseTextAlignment = false;
            this.tableCell130.Text = "Subtotal";
            this.tableCell130.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell130.Weight = 0.31556615829467778D;
            // 
            // tableCell76
            // 
            this.tableCell76.Multiline = true;
            this.tableCell76.Name = "tableCell76";
            this.tableCell76.StylePriority.UseTextAlignment = false;
            this.tableCell76.Text = "Payout";
            this.tableCell76.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell76.Weight = 0.33130920028686523D;
            // 
            // tableCell129
            // 
            this.tableCell129.Multiline = true;
            this.tableCell129.Name = "tableCell129";
            this.tableCell129.StylePriority.UseTextAlignment = false;
            this.tableCell129.Text = "Payouts";
            this.tableCell129.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell129.Weight = 0.299999080657959D;
            // 
            // tableCell12
            // 
            this.tableCell12.Name = "tableCell12";
            this.tableCell12.StylePriority.UseTextAlignment = false;
            this.tableCell12.Text = "Balance";
            this.tableCell12.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell12.Weight = 0.3000006713867188D;
            // 
            // tableCell13
            // 
            this.tableCell13.Name = "tableCell13";
            this.tableCell13.Weight = 0.32725296783447255D;
            // 
            // tableCell3
            // 
            this.tableCell3.Multiline = true;
            this.tableCell3.Name = "tableCell3";
            this.tableCell3.Text = "Placement";
            this.tableCell3.Weight = 0.5803068103790284D;
            // 
            // tableCell38
            // 
            this.tableCell38.Multiline = true;
            this.tableCell38.Name = "tableCell38";
            this.tableCell38.Text = "Payment Type";
            this.tableCell38.Weight = 0.845564973831177D;
            // 
            // tableCell15
            // 
            this.tableCell15.Multiline = true;
            this.tableCell15.Name = "tableCell15";
            this.tableCell15.StylePriority.UseTextAlignment = false;
            this.tableCell15.Text = "Commission";
            this.tableCell15.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell15.Weight = 0.64687495708465576D;
            // 
            // tableCell23
            // 
            this.tableCell23.Multiline = true;
            this.tableCell23.Name = "tableCell23";
            this.tableCell23.Weight = 0.6000002908706666D;
            // 
            // table5
            // 
            this.table5.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table5.Name = "table5";
            this.table5.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow43});
            this.table5.SizeF = new System.Drawing.SizeF(1001F, 25F);
            // 
            // tableRow43
            // 
            this.tableRow43.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.tableRow43.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell121,
            this.tableCell14,
            this.tableCell137,
            this.tableCell138,
            this.tableCellServiceFooterPayout,
            this.tableCellServiceFooterPayouts,
            this.tableCellServiceFooterBalance});
            this.tableRow43.Name = "tableRow43";
            this.tableRow43.StyleName = "Table_GroupFooter";
            this.tableRow43.StylePriority.UseBackColor = false;
            this.tableRow43.Weight = 1;
            // 
            // tableCell121
            // 
            this.tableCell121.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumCount([Oid])")});
            this.tableCell121.Multiline = true;
            this.tableCell121.Name = "tableCell121";
            this.tableCell121.StylePriority.UseTextAlignment = false;
            this.tableCell121.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            xrSummary7.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.tableCell121.Summary = xrSummary7;
            this.tableCell121.TextFormatString = "Count: {0}";
            this.tableCell121.Weight = 0.69773987677793687D;
            // 
            // tableCell14
            // 
            this.tableCell14.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ServiceType].[Department].[Name]")});
            this.tableCell14.Multiline = true;
            this.tableCell14.Name = "tableCell14";
            this.tableCell14.StylePriority.UseTextAlignment = false;
            this.tableCell14.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell14.Weight = 1.5500121067935029D;
            // 
            // tableCell137
            // 
            this.tableCell137.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([TotalHours])")});
            this.tableCell137.Multiline = true;
            this.tableCell137.Name = "tableCell137";
            this.tableCell137.StylePriority.UseTextAlignment = false;
            xrSummary8.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.tableCell137.Summary = xrSummary8;
            this.tableCell137.Text = "tableCell137";
            this.tableCell137.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell137.TextFormatString = "{0:0.00}";
            this.tableCell137.Weight = 0.37930748059980296D;
            // 
            // tableCell138
            // 
            this.tableCell138.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([Subtotal])")});
            this.tableCell138.Multiline = true;
            this.tableCell138.Name = "tableCell138";
            this.tableCell138.StylePriority.UseTextAlignment = false;
            xrSummary9.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.tableCell138.Summary = xrSummary9;
            this.tableCell138.Text = "tableCell138";
            this.tableCell138.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell138.TextFormatString = "{0:c}";
            this.tableCell138.Weight = 0.4728744579316654D;
            // 
            // tableCellServiceFooterPayout
            // 
            this.tableCellServiceFooterPayout.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutSubtotal])")});
            this.tableCellServiceFooterPayout.Multiline = true;
            this.tableCellServiceFooterPayout.Name = "tableCellServiceFooterPayout";
            this.tableCellServiceFooterPayout.StylePriority.UseForeColor = false;
            this.tableCellServiceFooterPayout.StylePriority.UseTextAlignment = false;
            xrSummary10.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.tableCellServiceFooterPayout.Summary = xrSummary10;
            this.tableCellServiceFooterPayout.Text = "tableCellServiceFooterPayout";
            this.tableCellServiceFooterPayout.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCellServiceFooterPayout.TextFormatString = "{0:c}";
            this.tableCellServiceFooterPayout.Weight = 0.4964692896897722D;
            // 
            // tableCellServiceFooterPayouts
            // 
            this.tableCellServiceFooterPayouts.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([TotalEmployeePayouts])")});
            this.tableCellServiceFooterPayouts.Multiline = true;
            this.tableCellServiceFooterPayouts.Name = "tableCellServiceFooterPayouts";
            this.tableCellServiceFooterPayouts.StylePriority.UseForeColor = false;
            this.tableCellServiceFooterPayouts.StylePriority.UseTextAlignment = false;
            xrSummary11.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.tableCellServiceFooterPayouts.Summary = xrSummary11;
            this.tableCellServiceFooterPayouts.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCellServiceFooterPayouts.TextFormatString = "-{0:c}";
            this.tableCellServiceFooterPayouts.Weight = 0.44954966245810146D;
            // 
            // tableCellServiceFooterBalance
            // 
            this.tableCellServiceFooterBalance.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutBalance])")});
            this.tableCellServiceFooterBalance.Multiline = true;
            this.tableCellServiceFooterBalance.Name = "tableCellServiceFooterBalance";
            this.tableCellServiceFooterBalance.StylePriority.UseForeColor = false;
            this.tableCellServiceFooterBalance.StylePriority.UseTextAlignment = false;
            xrSummary12.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.tableCellServiceFooterBalance.Summary = xrSummary12;
            this.tableCellServiceFooterBalance.Text = "tableCellServiceFooterBalance";
            this.tableCellServiceFooterBalance.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCellServiceFooterBalance.TextFormatString = "{0:c}";
            this.tableCellServiceFooterBalance.Weight = 0.4540471562667965D;
            // 
            // Detail1
            // 
            this.Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table9});
            this.Detail1.HeightF = 25F;
            this.Detail1.Name = "Detail1";
            this.Detail1.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("DateTime", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // table9
            // 
            this.table9.BackColor = System.Drawing.Color.Transparent;
            this.table9.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.table9.ForeColor = System.Drawing.Color.Gray;
            this.table9.LocationFloat = new DevExpress.Utils.PointFloat(21.875F, 0F);
            this.table9.Name = "table9";
            this.table9.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow11});
            this.table9.SizeF = new System.Drawing.SizeF(876.3283F, 25F);
            this.table9.StyleName = "Table_Detail";
            this.table9.StylePriority.UseBackColor = false;
            this.table9.StylePriority.UseBorders = false;
            this.table9.StylePriority.UseForeColor = false;
            // 
            // tableRow11
            // 
            this.tableRow11.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell45,
            this.tableCell34,
            this.tableCell18,
            this.tableCell35,
            this.tableCell37});
            this.tableRow11.Name = "tableRow11";
            this.tableRow11.Weight = 1;
            // 
            // tableCell45
            // 
            this.tableCell45.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DateTime]")});
            this.tableCell45.Name = "tableCell45";
            this.tableCell45.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell45.StylePriority.UsePadding = false;
            this.tableCell45.Text = "Payout";
            this.tableCell45.TextFormatString = "{0:d}";
            this.tableCell45.Weight = 0.34525019425187233D;
            // 
            // tableCell34
            // 
            this.tableCell34.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Payment].[PaymentType].[Name]")});
            this.tableCell34.Name = "tableCell34";
            this.tableCell34.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell34.Text = "tableCell18";
            this.tableCell34.Weight = 0.56745852974603077D;
            // 
            // tableCell18
            // 
            this.tableCell18.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Payment].[Reference]")});
            this.tableCell18.Multiline = true;
            this.tableCell18.Name = "tableCell18";
            this.tableCell18.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell18.StylePriority.UsePadding = false;
            this.tableCell18.Text = "tableCell18";
            this.tableCell18.TextFormatString = "Ref: {0}";
            this.tableCell18.Weight = 0.62730002380821735D;
            // 
            // tableCell35
            // 
            this.tableCell35.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "FormatString(\'{0:c} payout\', [Amount]) + \'/\' + FormatString(\'{0:c} payment\', [Payment].[Amount])")});
            this.tableCell35.ForeColor = System.Drawing.Color.Gray;
            this.tableCell35.Name = "tableCell35";
            this.tableCell35.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell35.StylePriority.UseForeColor = false;
            this.tableCell35.StylePriority.UseTextAlignment = false;
            this.tableCell35.Text = "tableCell19";
            this.tableCell35.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.tableCell35.Weight = 0.97152325182473316D;
            // 
            // tableCell37
            // 
            this.tableCell37.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Amount]")});
            this.tableCell37.ForeColor = System.Drawing.Color.Gray;
            this.tableCell37.Name = "tableCell37";
            this.tableCell37.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell37.StylePriority.UseForeColor = false;
            this.tableCell37.StylePriority.UseTextAlignment = false;
            this.tableCell37.Text = "tableCell20";
            this.tableCell37.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell37.TextFormatString = "-{0:c}";
            this.tableCell37.Weight = 0.31696760346524244D;
            // 
            // collectionDataSource1
            // 
            this.collectionDataSource1.CriteriaString = resources.GetString("collectionDataSource1.CriteriaString");
            this.collectionDataSource1.Name = "collectionDataSource1";
            this.collectionDataSource1.ObjectTypeName = "ZalnoRo.ExpressApp.Module.Entities.Employee";
            this.collectionDataSource1.Sorting.AddRange(new DevExpress.Xpo.SortProperty[] {
            new DevExpress.Xpo.SortProperty("[LastName]", DevExpress.Xpo.DB.SortingDirection.Ascending)});
            this.collectionDataSource1.TopReturnedRecords = 0;
            //
            // table38
            //
            this.table38.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table38.Name = "table38";
            this.table38.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow37});
            this.table38.SizeF = new System.Drawing.SizeF(1000F, 25F);
            //
            // tableRow37
            //
            this.tableRow37.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.tableRow37.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell131,
            this.tableCell77,
            this.tableCell144,
            this.tableCell150,
            this.tableCell151,
            this.tableCell152,
            this.tableCell153});
            this.tableRow37.Name = "tableRow37";
            this.tableRow37.StyleName = "Table_GroupFooter";
            this.tableRow37.StylePriority.UseBackColor = false;
            this.tableRow37.Weight = 1;
            //
            // tableCell131
            //
            this.tableCell131.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumCount([Oid])")});
            this.tableCell131.Multiline = true;
            this.tableCell131.Name = "tableCell131";
            this.tableCell131.StylePriority.UseTextAlignment = false;
            xrSummary13.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell131.Summary = xrSummary13;
            this.tableCell131.Text = "\r\n";
            this.tableCell131.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.tableCell131.TextFormatString = "Count: {0}";
            this.tableCell131.Weight = 0.46562509155273446D;
            //
            // tableCell77
            //
            this.tableCell77.Multiline = true;
            this.tableCell77.Name = "tableCell77";
            this.tableCell77.StylePriority.UseTextAlignment = false;
            this.tableCell77.Text = "Services";
            this.tableCell77.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell77.Weight = 1.0313803405761719D;
            //
            // tableCell144
            //
            this.tableCell144.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([TotalHours])")});
            this.tableCell144.Multiline = true;
            this.tableCell144.Name = "tableCell144";
            this.tableCell144.StylePriority.UseTextAlignment = false;
            xrSummary14.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell144.Summary = xrSummary14;
            this.tableCell144.Text = "tableCell137";
            this.tableCell144.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell144.TextFormatString = "{0:0.00}";
            this.tableCell144.Weight = 0.25611940765380875D;
            //
            // tableCell150
            //
            this.tableCell150.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([Subtotal])")});
            this.tableCell150.Multiline = true;
            this.tableCell150.Name = "tableCell150";
            this.tableCell150.StylePriority.UseTextAlignment = false;
            xrSummary15.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell150.Summary = xrSummary15;
            this.tableCell150.Text = "tableCell138";
            this.tableCell150.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell150.TextFormatString = "{0:c}";
            this.tableCell150.Weight = 0.31556633758544916D;
            //
            // tableCell151
            //
            this.tableCell151.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutSubtotal])")});
            this.tableCell151.Multiline = true;
            this.tableCell151.Name = "tableCell151";
            this.tableCell151.Scripts.OnSummaryCalculated = "tableCellAccumulatedTotal_SummaryCalculated";
            this.tableCell151.StylePriority.UseForeColor = false;
            this.tableCell151.StylePriority.UseTextAlignment = false;
            xrSummary16.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell151.Summary = xrSummary16;
            this.tableCell151.Text = "tableCell135";
            this.tableCell151.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell151.TextFormatString = "{0:c}";
            this.tableCell151.Weight = 0.33130885314941383D;
            //
            // tableCell152
            //
            this.tableCell152.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([TotalEmployeePayouts])")});
            this.tableCell152.Multiline = true;
            this.tableCell152.Name = "tableCell152";
            this.tableCell152.Scripts.OnSummaryCalculated = "tableCellAccumulatedPayouts_SummaryCalculated";
            this.tableCell152.StylePriority.UseForeColor = false;
            this.tableCell152.StylePriority.UseTextAlignment = false;
            xrSummary17.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell152.Summary = xrSummary17;
            this.tableCell152.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell152.TextFormatString = "-{0:c}";
            this.tableCell152.Weight = 0.2999999847412109D;
            //
            // tableCell153
            //
            this.tableCell153.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutBalance])")});
            this.tableCell153.Multiline = true;
            this.tableCell153.Name = "tableCell153";
            this.tableCell153.Scripts.OnSummaryCalculated = "tableCellAccumulatedBalance_SummaryCalculated";
            this.tableCell153.StylePriority.UseForeColor = false;
            this.tableCell153.StylePriority.UseTextAlignment = false;
            xrSummary18.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell153.Summary = xrSummary18;
            this.tableCell153.Text = "tableCell10";
            this.tableCell153.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell153.TextFormatString = "{0:c}";
            this.tableCell153.Weight = 0.2999999847412109D;
            //
            // Detail2
            //
            this.Detail2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table28});
            this.Detail2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.Detail2.HeightF = 25F;
            this.Detail2.Name = "Detail2";
            this.Detail2.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Invoice.DateTime", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.ReportHeader6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table23});
            this.ReportHeader6.HeightF = 25F;
            this.ReportHeader6.Name = "ReportHeader6";
            this.GroupHeader9.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table27});
            this.GroupHeader9.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.GroupHeader9.HeightF = 25F;
            this.GroupHeader9.Name = "GroupHeader9";
            this.GroupHeader9.RepeatEveryPage = true;
            this.ReportFooter1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table31});
        }
    }
}
