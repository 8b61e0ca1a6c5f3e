/*
 * Lays out the special-order, payouts and tips bands of the commissions report, switching them on
 * and off with the showDetail and listPayouts parameters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DevExpress.Xpo;
using System.Resources;
using System.ComponentModel;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.Drawing;
using DevExpress.ExpressApp.Reports;
using DevExpress.XtraCharts;
using DevExpress.XtraReports.UI;

namespace ZalnoRo.ExpressApp.Module.Reports.Standard
{
    public partial class CommissionsReport : XtraReport
    {
        /// <summary>
        /// Header totals sum per page and show only when showDetail is off, while detail rows and
        /// report footers show only when it is on.
        /// </summary>
        private void InitializeComponentPart4()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CommissionsReport));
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
            DevExpress.XtraReports.UI.XRSummary xrSummary14 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary15 = new DevExpress.XtraReports.UI.XRSummary();
            this.tableCellSpecialOrdersHeaderPayouts.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([TotalEmployeePayouts])"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]")});
            this.tableCellSpecialOrdersHeaderPayouts.Multiline = true;
            this.tableCellSpecialOrdersHeaderPayouts.Name = "tableCellSpecialOrdersHeaderPayouts";
            this.tableCellSpecialOrdersHeaderPayouts.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCellSpecialOrdersHeaderPayouts.Scripts.OnSummaryCalculated = "tableCellAccumulatedPayouts_SummaryCalculated";
            this.tableCellSpecialOrdersHeaderPayouts.StylePriority.UsePadding = false;
            this.tableCellSpecialOrdersHeaderPayouts.StylePriority.UseTextAlignment = false;
            xrSummary2.Running = DevExpress.XtraReports.UI.SummaryRunning.Page;
            this.tableCellSpecialOrdersHeaderPayouts.Summary = xrSummary2;
            this.tableCellSpecialOrdersHeaderPayouts.Text = "tableCellSpecialOrdersHeaderPayouts";
            this.tableCellSpecialOrdersHeaderPayouts.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCellSpecialOrdersHeaderPayouts.TextFormatString = "-{0:c}";
            this.tableCellSpecialOrdersHeaderPayouts.Weight = 0.40104171752929685D;
            // 
            // tableCellSpecialOrdersHeaderBalance
            // 
            this.tableCellSpecialOrdersHeaderBalance.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutBalance])")});
            this.tableCellSpecialOrdersHeaderBalance.Multiline = true;
            this.tableCellSpecialOrdersHeaderBalance.Name = "tableCellSpecialOrdersHeaderBalance";
            this.tableCellSpecialOrdersHeaderBalance.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCellSpecialOrdersHeaderBalance.Scripts.OnSummaryCalculated = "tableCellAccumulatedBalance_SummaryCalculated";
            this.tableCellSpecialOrdersHeaderBalance.StylePriority.UsePadding = false;
            this.tableCellSpecialOrdersHeaderBalance.StylePriority.UseTextAlignment = false;
            xrSummary3.Running = DevExpress.XtraReports.UI.SummaryRunning.Page;
            this.tableCellSpecialOrdersHeaderBalance.Summary = xrSummary3;
            this.tableCellSpecialOrdersHeaderBalance.Text = "tableCellSpecialOrdersBalance";
            this.tableCellSpecialOrdersHeaderBalance.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCellSpecialOrdersHeaderBalance.TextFormatString = "{0:c}";
            this.tableCellSpecialOrdersHeaderBalance.Weight = 0.46327764892578127D;
            // 
            // table26
            // 
            this.table26.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table26.Name = "table26";
            this.table26.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow28});
            this.table26.SizeF = new System.Drawing.SizeF(1001F, 25F);
            this.table26.StyleName = "Table_GroupHeader";
            this.tableRow28.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell83,
            this.tableCell84,
            this.tableCell85,
            this.tableCell86,
            this.tableCell185,
            this.tableCell186,
            this.tableCell187});
            this.tableRow28.Name = "tableRow28";
            this.tableRow28.Weight = 1D;
            // 
            // tableCell83
            // 
            this.tableCell83.Name = "tableCell83";
            this.tableCell83.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell83.Text = "Date";
            this.tableCell83.Weight = 0.21099778421833196D;
            // 
            // tableCell84
            // 
            this.tableCell84.Name = "tableCell84";
            this.tableCell84.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell84.Text = "Item";
            this.tableCell84.Weight = 0.7561338059182617D;
            // 
            // tableCell85
            // 
            this.tableCell85.Name = "tableCell85";
            this.tableCell85.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell85.StylePriority.UsePadding = false;
            this.tableCell85.StylePriority.UseTextAlignment = false;
            this.tableCell85.Text = "Qty";
            this.tableCell85.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell85.Weight = 0.16320329035490533D;
            // 
            // tableCell86
            // 
            this.tableCell86.Multiline = true;
            this.tableCell86.Name = "tableCell86";
            this.tableCell86.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell86.StylePriority.UsePadding = false;
            this.tableCell86.StylePriority.UseTextAlignment = false;
            this.tableCell86.Text = "Subtotal";
            this.tableCell86.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell86.Weight = 0.2034618567329114D;
            // 
            // tableCell185
            // 
            this.tableCell185.Name = "tableCell185";
            this.tableCell185.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell185.StylePriority.UsePadding = false;
            this.tableCell185.StylePriority.UseTextAlignment = false;
            this.tableCell185.Text = "Payout";
            this.tableCell185.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell185.Weight = 0.21361379022044247D;
            // 
            // tableCell186
            // 
            this.tableCell186.Multiline = true;
            this.tableCell186.Name = "tableCell186";
            this.tableCell186.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell186.StylePriority.UsePadding = false;
            this.tableCell186.StylePriority.UseTextAlignment = false;
            this.tableCell186.Text = "Payouts";
            this.tableCell186.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell186.Weight = 0.19342609780547015D;
            // 
            // tableCell187
            // 
            this.tableCell187.Name = "tableCell187";
            this.tableCell187.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell187.StylePriority.UseTextAlignment = false;
            this.tableCell187.Text = "Balance";
            this.tableCell187.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell187.Weight = 0.19536103710319275D;
            // 
            // table32
            // 
            this.table32.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.table32.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dash;
            this.table32.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.table32.EvenStyleName = "Table_Detail_Even";
            this.table32.Font = new DXFont("Calibri", 11F, DXFontStyle.Bold);
            this.table32.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table32.Name = "table32";
            this.table32.OddStyleName = "Table_Detail_Odd";
            this.table32.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow34});
            this.table32.SizeF = new System.Drawing.SizeF(1001F, 25F);
            this.table32.StyleName = "Table_Detail";
            this.table32.StylePriority.UseBackColor = false;
            this.table32.StylePriority.UseBorderDashStyle = false;
            this.table32.StylePriority.UseBorders = false;
            this.table32.StylePriority.UseFont = false;
            this.tableRow34.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell108,
            this.tableCell109,
            this.tableCell110,
            this.tableCell188,
            this.tableCell189,
            this.tableCell190,
            this.tableCell191});
            this.tableRow34.Name = "tableRow34";
            this.tableRow34.Weight = 1D;
            // 
            // tableCell108
            // 
            this.tableCell108.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumCount([Oid])")});
            this.tableCell108.Name = "tableCell108";
            this.tableCell108.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrSummary4.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell108.Summary = xrSummary4;
            this.tableCell108.TextFormatString = "Count: {0}";
            this.tableCell108.Weight = 0.210997825783335D;
            // 
            // tableCell109
            // 
            this.tableCell109.Name = "tableCell109";
            this.tableCell109.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell109.StylePriority.UseTextAlignment = false;
            this.tableCell109.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell109.Weight = 0.7542031721923661D;
            // 
            // tableCell110
            // 
            this.tableCell110.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([Quantity])")});
            this.tableCell110.Name = "tableCell110";
            this.tableCell110.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell110.StylePriority.UsePadding = false;
            this.tableCell110.StylePriority.UseTextAlignment = false;
            xrSummary5.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell110.Summary = xrSummary5;
            this.tableCell110.Text = "tableCell20";
            this.tableCell110.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell110.Weight = 0.16513390166676775D;
            // 
            // tableCell188
            // 
            this.tableCell188.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([Subtotal])")});
            this.tableCell188.Multiline = true;
            this.tableCell188.Name = "tableCell188";
            this.tableCell188.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell188.StylePriority.UsePadding = false;
            this.tableCell188.StylePriority.UseTextAlignment = false;
            xrSummary6.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell188.Summary = xrSummary6;
            this.tableCell188.Text = "tableCell132";
            this.tableCell188.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell188.TextFormatString = "{0:c}";
            this.tableCell188.Weight = 0.20346177354851505D;
            // 
            // tableCell189
            // 
            this.tableCell189.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutSubtotal])")});
            this.tableCell189.Name = "tableCell189";
            this.tableCell189.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell189.Scripts.OnSummaryCalculated = "tableCellAccumulatedTotal_SummaryCalculated";
            this.tableCell189.StylePriority.UsePadding = false;
            this.tableCell189.StylePriority.UseTextAlignment = false;
            xrSummary7.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell189.Summary = xrSummary7;
            this.tableCell189.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell189.TextFormatString = "{0:c}";
            this.tableCell189.Weight = 0.21361439180987898D;
            // 
            // tableCell190
            // 
            this.tableCell190.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([TotalEmployeePayouts])")});
            this.tableCell190.Multiline = true;
            this.tableCell190.Name = "tableCell190";
            this.tableCell190.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell190.Scripts.OnSummaryCalculated = "tableCellAccumulatedPayouts_SummaryCalculated";
            this.tableCell190.StylePriority.UsePadding = false;
            this.tableCell190.StylePriority.UseTextAlignment = false;
            xrSummary8.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell190.Summary = xrSummary8;
            this.tableCell190.Text = "tableCell133";
            this.tableCell190.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell190.TextFormatString = "{0:c}";
            this.tableCell190.Weight = 0.19342551722324583D;
            // 
            // tableCell191
            // 
            this.tableCell191.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutBalance])")});
            this.tableCell191.Name = "tableCell191";
            this.tableCell191.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell191.Scripts.OnSummaryCalculated = "tableCellAccumulatedBalance_SummaryCalculated";
            this.tableCell191.StylePriority.UseTextAlignment = false;
            xrSummary9.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell191.Summary = xrSummary9;
            this.tableCell191.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell191.TextFormatString = "{0:c}";
            this.tableCell191.Weight = 0.1953612327172975D;
            // 
            // Detail4
            // 
            this.Detail4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table6});
            this.Detail4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail] And [Parameters].[listPayouts]")});
            this.Detail4.HeightF = 25F;
            this.Detail4.Name = "Detail4";
            // 
            // ReportHeader2
            // 
            this.ReportHeader2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table8});
            this.ReportHeader2.Font = new DXFont("Calibri", 9F);
            this.ReportHeader2.HeightF = 50F;
            this.ReportHeader2.KeepTogether = true;
            this.ReportHeader2.Name = "ReportHeader2";
            this.ReportHeader2.StylePriority.UseFont = false;
            // 
            // ReportFooter2
            // 
            this.ReportFooter2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table7});
            this.ReportFooter2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.ReportFooter2.HeightF = 50F;
            this.ReportFooter2.Name = "ReportFooter2";
            // 
            // GroupHeader2
            // 
            this.GroupHeader2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table39});
            this.GroupHeader2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.GroupHeader2.HeightF = 25F;
            this.GroupHeader2.KeepTogether = true;
            this.GroupHeader2.Level = 1;
            this.GroupHeader2.Name = "GroupHeader2";
            this.GroupHeader2.RepeatEveryPage = true;
            // 
            // GroupHeader12
            // 
            this.GroupHeader12.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table2});
            this.GroupHeader12.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.GroupHeader12.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Payment.DateTime", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeader12.HeightF = 25F;
            this.GroupHeader12.Name = "GroupHeader12";
            // 
            // table6
            // 
            this.table6.EvenStyleName = "Table_Detail_Even";
            this.table6.ForeColor = System.Drawing.Color.Gray;
            this.table6.LocationFloat = new DevExpress.Utils.PointFloat(21.875F, 0F);
            this.table6.Name = "table6";
            this.table6.OddStyleName = "Table_Detail_Odd";
            this.table6.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow8});
            this.table6.SizeF = new System.Drawing.SizeF(978.1249F, 25F);
            this.table6.StyleName = "Table_Detail";
            this.table6.StylePriority.UseForeColor = false;
            this.tableRow8.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell31,
            this.tableCell26});
            this.tableRow8.Name = "tableRow8";
            this.tableRow8.Weight = 1D;
            // 
            // tableCell31
            // 
            this.tableCell31.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DataType]")});
            this.tableCell31.Name = "tableCell31";
            this.tableCell31.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell31.StylePriority.UsePadding = false;
            this.tableCell31.StylePriority.UseTextAlignment = false;
            this.tableCell31.Text = "tableCell31";
            this.tableCell31.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.tableCell31.Weight = 1.7552057217602772D;
            // 
            // tableCell26
            // 
            this.tableCell26.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Amount]")});
            this.tableCell26.Name = "tableCell26";
            this.tableCell26.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell26.StylePriority.UseTextAlignment = false;
            this.tableCell26.Text = "tableCell20";
            this.tableCell26.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell26.TextFormatString = "{0:c}";
            this.tableCell26.Weight = 0.3552238437938157D;
            // 
            // table8
            // 
            this.table8.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table8.Name = "table8";
            this.table8.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow6,
            this.tableRow10});
            this.table8.SizeF = new System.Drawing.SizeF(1000F, 50F);
            this.table8.StyleName = "GroupHeader_Title";
            this.tableRow6.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell10});
            this.tableRow6.ForeColor = System.Drawing.Color.Gray;
            this.tableRow6.Name = "tableRow6";
            this.tableRow6.StylePriority.UseForeColor = false;
            this.tableRow6.Weight = 1D;
            this.tableRow10.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell30,
            this.tableCell32,
            this.tableCell66});
            this.tableRow10.Name = "tableRow10";
            this.tableRow10.Weight = 1D;
            // 
            // tableCell10
            // 
            this.tableCell10.Font = new DXFont("Calibri Light", 11F, DXFontStyle.Italic);
            this.tableCell10.Multiline = true;
            this.tableCell10.Name = "tableCell10";
            this.tableCell10.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell10.StylePriority.UseFont = false;
            this.tableCell10.StylePriority.UsePadding = false;
            this.tableCell10.Text = resources.GetString("tableCell10.Text");
            this.tableCell10.Weight = 2D;
            // 
            // tableCell30
            // 
            this.tableCell30.Name = "tableCell30";
            this.tableCell30.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell30.Text = "Payouts";
            this.tableCell30.Weight = 1.1376807861328124D;
            // 
            // tableCell32
            // 
            this.tableCell32.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([Amount])"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]")});
            this.tableCell32.ForeColor = System.Drawing.Color.Black;
            this.tableCell32.Name = "tableCell32";
            this.tableCell32.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell32.StylePriority.UseForeColor = false;
            this.tableCell32.StylePriority.UseTextAlignment = false;
            xrSummary10.Running = DevExpress.XtraReports.UI.SummaryRunning.Page;
            this.tableCell32.Summary = xrSummary10;
            this.tableCell32.Text = "tableCell20";
            this.tableCell32.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell32.TextFormatString = "{0:c}";
            this.tableCell32.Weight = 0.3990415039062501D;
            // 
            // tableCell66
            // 
            this.tableCell66.ForeColor = System.Drawing.Color.LightGray;
            this.tableCell66.Multiline = true;
            this.tableCell66.Name = "tableCell66";
            this.tableCell66.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell66.StylePriority.UseForeColor = false;
            this.tableCell66.StylePriority.UsePadding = false;
            this.tableCell66.StylePriority.UseTextAlignment = false;
            this.tableCell66.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell66.Weight = 0.46327770996093737D;
            // 
            // table7
            // 
            this.table7.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.table7.LocationFloat = new DevExpress.Utils.PointFloat(6.357829E-05F, 0F);
            this.table7.Name = "table7";
            this.table7.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow9});
            this.table7.SizeF = new System.Drawing.SizeF(1000F, 25F);
            this.table7.StyleName = "Table_GroupFooter";
            this.table7.StylePriority.UseBackColor = false;
            this.tableRow9.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell27,
            this.tableCell28,
            this.tableCell29});
            this.tableRow9.Name = "tableRow9";
            this.tableRow9.Weight = 1D;
            // 
            // tableCell27
            // 
            this.tableCell27.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumCount([Oid])")});
            this.tableCell27.Name = "tableCell27";
            this.tableCell27.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrSummary11.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell27.Summary = xrSummary11;
            this.tableCell27.TextFormatString = "Count: {0}";
            this.tableCell27.Weight = 0.3272527923583983D;
            // 
            // tableCell28
            // 
            this.tableCell28.Name = "tableCell28";
            this.tableCell28.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell28.Weight = 2.242315811157227D;
            // 
            // tableCell29
            // 
            this.tableCell29.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([Amount])")});
            this.tableCell29.Name = "tableCell29";
            this.tableCell29.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell29.StylePriority.UseTextAlignment = false;
            xrSummary12.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell29.Summary = xrSummary12;
            this.tableCell29.Text = "tableCell20";
            this.tableCell29.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell29.TextFormatString = "{0:c}";
            this.tableCell29.Weight = 0.430431396484375D;
            // 
            // table39
            // 
            this.table39.LocationFloat = new DevExpress.Utils.PointFloat(6.357829E-05F, 0F);
            this.table39.Name = "table39";
            this.table39.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow41});
            this.table39.SizeF = new System.Drawing.SizeF(1001F, 25F);
            this.table39.StyleName = "Table_GroupHeader";
            this.tableRow41.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell154,
            this.tableCell156,
            this.tableCell159,
            this.tableCell160});
            this.tableRow41.Name = "tableRow41";
            this.tableRow41.Weight = 1D;
            // 
            // tableCell154
            // 
            this.tableCell154.Name = "tableCell154";
            this.tableCell154.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell154.Text = "Date";
            this.tableCell154.Weight = 0.27271065231511415D;
            // 
            // tableCell156
            // 
            this.tableCell156.Name = "tableCell156";
            this.tableCell156.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell156.Text = "Payment Type";
            this.tableCell156.Weight = 0.9772892157630753D;
            // 
            // tableCell159
            // 
            this.tableCell159.Name = "tableCell159";
            this.tableCell159.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell159.StylePriority.UsePadding = false;
            this.tableCell159.StylePriority.UseTextAlignment = false;
            this.tableCell159.Text = "Reference";
            this.tableCell159.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.tableCell159.Weight = 0.8913073806202001D;
            // 
            // tableCell160
            // 
            this.tableCell160.Name = "tableCell160";
            this.tableCell160.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell160.StylePriority.UseTextAlignment = false;
            this.tableCell160.Text = "Amount";
            this.tableCell160.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell160.Weight = 0.36119262826621257D;
            // 
            // table2
            // 
            this.table2.EvenStyleName = "Table_Detail_Even";
            this.table2.LocationFloat = new DevExpress.Utils.PointFloat(1.00015F, 0F);
            this.table2.Name = "table2";
            this.table2.OddStyleName = "Table_Detail_Odd";
            this.table2.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow2});
            this.table2.SizeF = new System.Drawing.SizeF(998.9997F, 25F);
            this.table2.StyleName = "Table_Detail";
            this.tableRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell5,
            this.tableCell6,
            this.tableCell24,
            this.tableCell111});
            this.tableRow2.Name = "tableRow2";
            this.tableRow2.Weight = 1D;
            // 
            // tableCell5
            // 
            this.tableCell5.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DateTime]")});
            this.tableCell5.Name = "tableCell5";
            this.tableCell5.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell5.Text = "tableCell18";
            this.tableCell5.TextFormatString = "{0:d}";
            this.tableCell5.Weight = 0.3272529977662172D;
            // 
            // tableCell6
            // 
            this.tableCell6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Payment].[PaymentType].[Name]")});
            this.tableCell6.Name = "tableCell6";
            this.tableCell6.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell6.Text = "tableCell19";
            this.tableCell6.Weight = 0.8783526667611263D;
            // 
            // tableCell24
            // 
            this.tableCell24.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Payment].[Reference]")});
            this.tableCell24.Name = "tableCell24";
            this.tableCell24.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell24.StylePriority.UsePadding = false;
            this.tableCell24.StylePriority.UseTextAlignment = false;
            this.tableCell24.Text = "tableCell24";
            this.tableCell24.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.tableCell24.Weight = 0.861374477474179D;
            // 
            // tableCell111
            // 
            this.tableCell111.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Payment.Amount]")});
            this.tableCell111.Name = "tableCell111";
            this.tableCell111.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell111.StylePriority.UseTextAlignment = false;
            this.tableCell111.Text = "tableCell20";
            this.tableCell111.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell111.TextFormatString = "{0:c}";
            this.tableCell111.Weight = 0.34664661933276353D;
            // 
            // Detail5
            // 
            this.Detail5.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table16});
            this.Detail5.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.Detail5.HeightF = 25F;
            this.Detail5.KeepTogetherWithDetailReports = true;
            this.Detail5.Name = "Detail5";
            this.Detail5.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Payment.DateTime", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // ReportHeader3
            // 
            this.ReportHeader3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table13});
            this.ReportHeader3.HeightF = 25F;
            this.ReportHeader3.Name = "ReportHeader3";
            // 
            // GroupHeader5
            // 
            this.GroupHeader5.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table14});
            this.GroupHeader5.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.GroupHeader5.HeightF = 25F;
            this.GroupHeader5.Name = "GroupHeader5";
            this.GroupHeader5.RepeatEveryPage = true;
            // 
            // ReportFooter4
            // 
            this.ReportFooter4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table15});
            this.ReportFooter4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.ReportFooter4.HeightF = 50F;
            this.ReportFooter4.Name = "ReportFooter4";
            // 
            // DetailReport7
            // 
            this.DetailReport7.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail7});
            this.DetailReport7.DataMember = "Tips.Payouts";
            this.DetailReport7.DataSource = this.collectionDataSource1;
            this.DetailReport7.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail] And [Parameters].[listPayouts]")});
            this.DetailReport7.Level = 0;
            this.DetailReport7.Name = "DetailReport7";
            this.DetailReport7.Visible = false;
            // 
            // table16
            // 
            this.table16.EvenStyleName = "Table_Detail_Even";
            this.table16.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table16.Name = "table16";
            this.table16.OddStyleName = "Table_Detail_Odd";
            this.table16.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow18});
            this.table16.SizeF = new System.Drawing.SizeF(1000F, 25F);
            this.table16.StyleName = "Table_Detail";
            this.tableRow18.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell54,
            this.tableCell33,
            this.tableCell55,
            this.tableCell120,
            this.tableCell125,
            this.tableCell112,
            this.tableCell56});
            this.tableRow18.Name = "tableRow18";
            this.tableRow18.Weight = 1D;
            // 
            // tableCell54
            // 
            this.tableCell54.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Payment].[DateTime]")});
            this.tableCell54.Name = "tableCell54";
            this.tableCell54.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell54.Text = "Date";
            this.tableCell54.TextFormatString = "{0:d}";
            this.tableCell54.Weight = 0.2727108001708984D;
            // 
            // tableCell33
            // 
            this.tableCell33.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Payment].[CustomerName]")});
            this.tableCell33.Name = "tableCell33";
            this.tableCell33.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell33.StylePriority.UsePadding = false;
            this.tableCell33.Text = "tableCell33";
            this.tableCell33.Weight = 0.48358903884887683D;
            // 
            // tableCell55
            // 
            this.tableCell55.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Payment].[PaymentType].[Name]")});
            this.tableCell55.Name = "tableCell55";
            this.tableCell55.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell55.Text = "Customer";
            this.tableCell55.Weight = 0.704637508392334D;
            // 
            // tableCell120
            // 
            this.tableCell120.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Payment].[Amount]")});
            this.tableCell120.Name = "tableCell120";
            this.tableCell120.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell120.StylePriority.UsePadding = false;
            this.tableCell120.StylePriority.UseTextAlignment = false;
            this.tableCell120.Text = "tableCell120";
            this.tableCell120.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell120.TextFormatString = "{0:c}";
            this.tableCell120.Weight = 0.2695313262939453D;
            // 
            // tableCell125
            // 
            this.tableCell125.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Amount]")});
            this.tableCell125.Multiline = true;
            this.tableCell125.Name = "tableCell125";
            this.tableCell125.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell125.StylePriority.UsePadding = false;
            this.tableCell125.StylePriority.UseTextAlignment = false;
            this.tableCell125.Text = "tableCell125";
            this.tableCell125.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell125.TextFormatString = "{0:c}";
            this.tableCell125.Weight = 0.2695313262939453D;
            // 
            // tableCell112
            // 
            this.tableCell112.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TotalEmployeePayouts]")});
            this.tableCell112.Name = "tableCell112";
            this.tableCell112.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell112.StylePriority.UsePadding = false;
            this.tableCell112.StylePriority.UseTextAlignment = false;
            this.tableCell112.Text = "tableCell112";
            this.tableCell112.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell112.TextFormatString = "{0:c}";
            this.tableCell112.Weight = 0.24999969482421874D;
            // 
            // tableCell56
            // 
            this.tableCell56.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[EmployeePayoutBalance]")});
            this.tableCell56.Name = "tableCell56";
            this.tableCell56.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell56.StylePriority.UseTextAlignment = false;
            this.tableCell56.Text = "Amount";
            this.tableCell56.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell56.TextFormatString = "{0:c}";
            this.tableCell56.Weight = 0.25000030517578126D;
            // 
            // table13
            // 
            this.table13.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table13.Name = "table13";
            this.table13.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow15});
            this.table13.SizeF = new System.Drawing.SizeF(1000F, 25F);
            this.table13.StyleName = "GroupHeader_Title";
            this.tableRow15.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell46,
            this.tableCellTipsHeaderPayout,
            this.tableCellTipsHeaderPayouts,
            this.tableCellTipsHeaderBalance});
            this.tableRow15.Name = "tableRow15";
            this.tableRow15.Weight = 1D;
            // 
            // tableCell46
            // 
            this.tableCell46.Name = "tableCell46";
            this.tableCell46.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell46.Text = "Tips";
            this.tableCell46.Weight = 0.6704029235839843D;
            // 
            // tableCellTipsHeaderPayout
            // 
            this.tableCellTipsHeaderPayout.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([Amount])")});
            this.tableCellTipsHeaderPayout.Name = "tableCellTipsHeaderPayout";
            this.tableCellTipsHeaderPayout.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCellTipsHeaderPayout.Scripts.OnSummaryCalculated = "tableCellAccumulatedTotal_SummaryCalculated";
            this.tableCellTipsHeaderPayout.StylePriority.UseTextAlignment = false;
            xrSummary14.Running = DevExpress.XtraReports.UI.SummaryRunning.Page;
            this.tableCellTipsHeaderPayout.Summary = xrSummary14;
            this.tableCellTipsHeaderPayout.Text = "tableCellTipsHeaderPayout";
            this.tableCellTipsHeaderPayout.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCellTipsHeaderPayout.TextFormatString = "{0:c}";
            this.tableCellTipsHeaderPayout.Weight = 0.46527770996093754D;
            // 
            // tableCellTipsHeaderPayouts
            // 
            this.tableCellTipsHeaderPayouts.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([TotalEmployeePayouts])"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]")});
            this.tableCellTipsHeaderPayouts.Multiline = true;
            this.tableCellTipsHeaderPayouts.Name = "tableCellTipsHeaderPayouts";
            this.tableCellTipsHeaderPayouts.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCellTipsHeaderPayouts.Scripts.OnSummaryCalculated = "tableCellAccumulatedPayouts_SummaryCalculated";
            this.tableCellTipsHeaderPayouts.StylePriority.UsePadding = false;
            this.tableCellTipsHeaderPayouts.StylePriority.UseTextAlignment = false;
            xrSummary15.Running = DevExpress.XtraReports.UI.SummaryRunning.Page;
            this.tableCellTipsHeaderPayouts.Summary = xrSummary15;
            this.tableCellTipsHeaderPayouts.Text = "tableCellTipsHeaderPayouts";
            this.tableCellTipsHeaderPayouts.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCellTipsHeaderPayouts.TextFormatString = "-{0:c}";
            this.tableCellTipsHeaderPayouts.Weight = 0.40104171752929685D;
        }
    }
}
