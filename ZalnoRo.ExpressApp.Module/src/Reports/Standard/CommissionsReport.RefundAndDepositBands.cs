#pragma warning disable 1591

namespace ZalnoRo.ExpressApp.Module.Reports.Standard {
    using DevExpress.XtraReports.UI;
    
    
    /// <summary>
    /// Summary description for CommissionsReport.
    /// </summary>
    public partial class CommissionsReport : DevExpress.XtraReports.UI.XtraReport {
        /// <summary>
        /// Header summaries run per page, footer summaries over their whole section; header
        /// totals print only when showDetail is off.
        /// </summary>
        private void InitializeComponentPart5() {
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
            DevExpress.XtraReports.UI.XRSummary xrSummary13 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary14 = new DevExpress.XtraReports.UI.XRSummary();
            this.tableCellTipsHeaderBalance.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutBalance])")});
            this.tableCellTipsHeaderBalance.Multiline = true;
            this.tableCellTipsHeaderBalance.Name = "tableCellTipsHeaderBalance";
            this.tableCellTipsHeaderBalance.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCellTipsHeaderBalance.Scripts.OnSummaryCalculated = "tableCellAccumulatedBalance_SummaryCalculated";
            this.tableCellTipsHeaderBalance.StylePriority.UsePadding = false;
            this.tableCellTipsHeaderBalance.StylePriority.UseTextAlignment = false;
            xrSummary1.Running = DevExpress.XtraReports.UI.SummaryRunning.Page;
            this.tableCellTipsHeaderBalance.Summary = xrSummary1;
            this.tableCellTipsHeaderBalance.Text = "tableCell196";
            this.tableCellTipsHeaderBalance.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCellTipsHeaderBalance.TextFormatString = "{0:c}";
            this.tableCellTipsHeaderBalance.Weight = 0.46327764892578127D;
            // 
            // table14
            // 
            this.table14.LocationFloat = new DevExpress.Utils.PointFloat(6.357829E-05F, 0F);
            this.table14.Name = "table14";
            this.table14.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow16});
            this.table14.SizeF = new System.Drawing.SizeF(1000F, 25F);
            this.table14.StyleName = "Table_GroupHeader";
            // 
            // tableRow16
            // 
            this.tableRow16.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell48,
            this.tableCell25,
            this.tableCell49,
            this.tableCell119,
            this.tableCell74,
            this.tableCell79,
            this.tableCell50});
            this.tableRow16.Name = "tableRow16";
            this.tableRow16.Weight = 1D;
            // 
            // tableCell48
            // 
            this.tableCell48.Name = "tableCell48";
            this.tableCell48.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell48.Text = "Date";
            this.tableCell48.Weight = 0.27271064758300784D;
            // 
            // tableCell25
            // 
            this.tableCell25.Name = "tableCell25";
            this.tableCell25.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell25.StylePriority.UsePadding = false;
            this.tableCell25.Text = "Customer";
            this.tableCell25.Weight = 0.48358911514282216D;
            // 
            // tableCell49
            // 
            this.tableCell49.Name = "tableCell49";
            this.tableCell49.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell49.Text = "Payment Type";
            this.tableCell49.Weight = 0.704637279510498D;
            // 
            // tableCell119
            // 
            this.tableCell119.Name = "tableCell119";
            this.tableCell119.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell119.StylePriority.UsePadding = false;
            this.tableCell119.StylePriority.UseTextAlignment = false;
            this.tableCell119.Text = "Tx Amount";
            this.tableCell119.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell119.Weight = 0.26953140258789066D;
            // 
            // tableCell74
            // 
            this.tableCell74.Multiline = true;
            this.tableCell74.Name = "tableCell74";
            this.tableCell74.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell74.StylePriority.UsePadding = false;
            this.tableCell74.StylePriority.UseTextAlignment = false;
            this.tableCell74.Text = "Payout";
            this.tableCell74.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell74.Weight = 0.26953140258789066D;
            // 
            // tableCell79
            // 
            this.tableCell79.Name = "tableCell79";
            this.tableCell79.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell79.StylePriority.UsePadding = false;
            this.tableCell79.StylePriority.UseTextAlignment = false;
            this.tableCell79.Text = "Payouts";
            this.tableCell79.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell79.Weight = 0.24999954223632817D;
            // 
            // tableCell50
            // 
            this.tableCell50.Name = "tableCell50";
            this.tableCell50.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell50.StylePriority.UseTextAlignment = false;
            this.tableCell50.Text = "Balance";
            this.tableCell50.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell50.Weight = 0.2500006103515625D;
            // 
            // table15
            // 
            this.table15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(251)))));
            this.table15.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table15.Name = "table15";
            this.table15.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow17});
            this.table15.SizeF = new System.Drawing.SizeF(1001F, 25F);
            // 
            // tableRow17
            // 
            this.tableRow17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.tableRow17.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell51,
            this.tableCell123,
            this.tableCell52,
            this.tableCell53,
            this.tableCell118});
            this.tableRow17.Name = "tableRow17";
            this.tableRow17.StyleName = "Table_GroupFooter";
            this.tableRow17.StylePriority.UseBackColor = false;
            this.tableRow17.Weight = 1D;
            // 
            // tableCell51
            // 
            this.tableCell51.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumCount([Oid])")});
            this.tableCell51.Multiline = true;
            this.tableCell51.Name = "tableCell51";
            this.tableCell51.StylePriority.UseBackColor = false;
            xrSummary2.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell51.Summary = xrSummary2;
            this.tableCell51.TextFormatString = "Count: {0}";
            this.tableCell51.Weight = 0.26495277167688014D;
            // 
            // tableCell123
            // 
            this.tableCell123.Multiline = true;
            this.tableCell123.Name = "tableCell123";
            this.tableCell123.Weight = 1.4162878355537063D;
            // 
            // tableCell52
            // 
            this.tableCell52.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([Amount])")});
            this.tableCell52.Multiline = true;
            this.tableCell52.Name = "tableCell52";
            this.tableCell52.Scripts.OnSummaryCalculated = "tableCellAccumulatedTotal_SummaryCalculated";
            this.tableCell52.StylePriority.UseBackColor = false;
            this.tableCell52.StylePriority.UseForeColor = false;
            this.tableCell52.StylePriority.UseTextAlignment = false;
            xrSummary3.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell52.Summary = xrSummary3;
            this.tableCell52.Text = "tableCell135";
            this.tableCell52.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell52.TextFormatString = "{0:c}";
            this.tableCell52.Weight = 0.25798444016455824D;
            // 
            // tableCell53
            // 
            this.tableCell53.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([TotalEmployeePayouts])")});
            this.tableCell53.Multiline = true;
            this.tableCell53.Name = "tableCell53";
            this.tableCell53.Scripts.OnSummaryCalculated = "tableCellAccumulatedPayouts_SummaryCalculated";
            this.tableCell53.StylePriority.UseBackColor = false;
            this.tableCell53.StylePriority.UseForeColor = false;
            this.tableCell53.StylePriority.UseTextAlignment = false;
            xrSummary4.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell53.Summary = xrSummary4;
            this.tableCell53.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell53.TextFormatString = "-{0:c}";
            this.tableCell53.Weight = 0.2491960584615592D;
            // 
            // tableCell118
            // 
            this.tableCell118.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutBalance])")});
            this.tableCell118.Multiline = true;
            this.tableCell118.Name = "tableCell118";
            this.tableCell118.Scripts.OnSummaryCalculated = "tableCellAccumulatedBalance_SummaryCalculated";
            this.tableCell118.StylePriority.UseBackColor = false;
            this.tableCell118.StylePriority.UseForeColor = false;
            this.tableCell118.StylePriority.UseTextAlignment = false;
            xrSummary5.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell118.Summary = xrSummary5;
            this.tableCell118.Text = "tableCell10";
            this.tableCell118.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell118.TextFormatString = "{0:c}";
            this.tableCell118.Weight = 0.24288774729271012D;
            // 
            // Detail7
            // 
            this.Detail7.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table34});
            this.Detail7.HeightF = 25F;
            this.Detail7.Name = "Detail7";
            this.Detail7.Visible = false;
            // 
            // table34
            // 
            this.table34.BackColor = System.Drawing.Color.Transparent;
            this.table34.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.table34.ForeColor = System.Drawing.Color.Gray;
            this.table34.LocationFloat = new DevExpress.Utils.PointFloat(21.875F, 0F);
            this.table34.Name = "table34";
            this.table34.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow7});
            this.table34.SizeF = new System.Drawing.SizeF(876.3283F, 25F);
            this.table34.StyleName = "Table_Detail";
            this.table34.StylePriority.UseBackColor = false;
            this.table34.StylePriority.UseBorders = false;
            this.table34.StylePriority.UseForeColor = false;
            // 
            // tableRow7
            // 
            this.tableRow7.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell115,
            this.tableCell116,
            this.tableCell117,
            this.tableCell148,
            this.tableCell149});
            this.tableRow7.Name = "tableRow7";
            this.tableRow7.Weight = 1D;
            // 
            // tableCell115
            // 
            this.tableCell115.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DateTime]")});
            this.tableCell115.Name = "tableCell115";
            this.tableCell115.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell115.StylePriority.UsePadding = false;
            this.tableCell115.Text = "Payout";
            this.tableCell115.TextFormatString = "{0:d}";
            this.tableCell115.Weight = 0.3452501942518723D;
            // 
            // tableCell116
            // 
            this.tableCell116.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Payment].[PaymentType].[Name]")});
            this.tableCell116.Name = "tableCell116";
            this.tableCell116.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell116.Text = "tableCell18";
            this.tableCell116.Weight = 0.5674585297460308D;
            // 
            // tableCell117
            // 
            this.tableCell117.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Payment].[Reference]")});
            this.tableCell117.Multiline = true;
            this.tableCell117.Name = "tableCell117";
            this.tableCell117.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell117.StylePriority.UsePadding = false;
            this.tableCell117.Text = "tableCell18";
            this.tableCell117.TextFormatString = "Ref: {0}";
            this.tableCell117.Weight = 0.6273000238082174D;
            // 
            // tableCell148
            // 
            this.tableCell148.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "FormatString(\'{0:c} payout\', [Amount]) + \'/\' + FormatString(\'{0:c} payment\', [Pay" +
                    "ment].[Amount])")});
            this.tableCell148.ForeColor = System.Drawing.Color.Gray;
            this.tableCell148.Name = "tableCell148";
            this.tableCell148.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell148.StylePriority.UseForeColor = false;
            this.tableCell148.StylePriority.UseTextAlignment = false;
            this.tableCell148.Text = "tableCell19";
            this.tableCell148.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.tableCell148.Weight = 0.9715232518247332D;
            // 
            // tableCell149
            // 
            this.tableCell149.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Amount]")});
            this.tableCell149.ForeColor = System.Drawing.Color.Gray;
            this.tableCell149.Name = "tableCell149";
            this.tableCell149.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell149.StylePriority.UseForeColor = false;
            this.tableCell149.StylePriority.UseTextAlignment = false;
            this.tableCell149.Text = "tableCell20";
            this.tableCell149.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell149.TextFormatString = "-{0:c}";
            this.tableCell149.Weight = 0.31696760346524244D;
            // 
            // Detail6
            // 
            this.Detail6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table30});
            this.Detail6.Expanded = false;
            this.Detail6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.Detail6.HeightF = 25F;
            this.Detail6.Name = "Detail6";
            this.Detail6.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("DateTime", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // GroupHeader6
            // 
            this.GroupHeader6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table11});
            this.GroupHeader6.Expanded = false;
            this.GroupHeader6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.GroupHeader6.HeightF = 25F;
            this.GroupHeader6.Name = "GroupHeader6";
            this.GroupHeader6.RepeatEveryPage = true;
            // 
            // ReportHeader1
            // 
            this.ReportHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table10});
            this.ReportHeader1.HeightF = 25F;
            this.ReportHeader1.Name = "ReportHeader1";
            // 
            // ReportFooter3
            // 
            this.ReportFooter3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table12});
            this.ReportFooter3.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.ReportFooter3.HeightF = 50F;
            this.ReportFooter3.Name = "ReportFooter3";
            // 
            // table30
            // 
            this.table30.EvenStyleName = "Table_Detail_Even";
            this.table30.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table30.Name = "table30";
            this.table30.OddStyleName = "Table_Detail_Odd";
            this.table30.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow32});
            this.table30.SizeF = new System.Drawing.SizeF(1000F, 25F);
            this.table30.StyleName = "Table_Detail";
            // 
            // tableRow32
            // 
            this.tableRow32.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell99,
            this.tableCell100,
            this.tableCell157,
            this.tableCell208,
            this.tableCell209,
            this.tableCell128,
            this.tableCell101});
            this.tableRow32.Name = "tableRow32";
            this.tableRow32.Weight = 1D;
            // 
            // tableCell99
            // 
            this.tableCell99.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DateTime]")});
            this.tableCell99.Name = "tableCell99";
            this.tableCell99.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell99.TextFormatString = "{0:d}";
            this.tableCell99.Weight = 0.27271064758300784D;
            // 
            // tableCell100
            // 
            this.tableCell100.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ReturnRefundReason].[Name]")});
            this.tableCell100.Name = "tableCell100";
            this.tableCell100.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell100.Weight = 0.9117696952819824D;
            // 
            // tableCell157
            // 
            this.tableCell157.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[RefundQuantity]")});
            this.tableCell157.Multiline = true;
            this.tableCell157.Name = "tableCell157";
            this.tableCell157.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell157.StylePriority.UsePadding = false;
            this.tableCell157.StylePriority.UseTextAlignment = false;
            this.tableCell157.Text = "tableCell157";
            this.tableCell157.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell157.Weight = 0.2764570713043213D;
            // 
            // tableCell208
            // 
            this.tableCell208.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[RefundSubtotal]")});
            this.tableCell208.Multiline = true;
            this.tableCell208.Name = "tableCell208";
            this.tableCell208.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell208.StylePriority.UsePadding = false;
            this.tableCell208.StylePriority.UseTextAlignment = false;
            this.tableCell208.Text = "tableCell208";
            this.tableCell208.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell208.TextFormatString = "{0:c}";
            this.tableCell208.Weight = 0.2629702425003052D;
            // 
            // tableCell209
            // 
            this.tableCell209.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[EmployeePaybackAmount]")});
            this.tableCell209.Multiline = true;
            this.tableCell209.Name = "tableCell209";
            this.tableCell209.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell209.StylePriority.UsePadding = false;
            this.tableCell209.StylePriority.UseTextAlignment = false;
            this.tableCell209.Text = "tableCell209";
            this.tableCell209.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell209.TextFormatString = "{0:c}";
            this.tableCell209.Weight = 0.27609264850616455D;
            // 
            // tableCell128
            // 
            this.tableCell128.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TotalEmployeePaidBack]")});
            this.tableCell128.Name = "tableCell128";
            this.tableCell128.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell128.StylePriority.UsePadding = false;
            this.tableCell128.StylePriority.UseTextAlignment = false;
            this.tableCell128.Text = "tableCell128";
            this.tableCell128.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell128.TextFormatString = "{0:c}";
            this.tableCell128.Weight = 0.2526039123535156D;
            // 
            // tableCell101
            // 
            this.tableCell101.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[EmployeePaybackBalance]")});
            this.tableCell101.Name = "tableCell101";
            this.tableCell101.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell101.StylePriority.UseTextAlignment = false;
            this.tableCell101.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell101.TextFormatString = "{0:c}";
            this.tableCell101.Weight = 0.24739578247070315D;
            // 
            // table11
            // 
            this.table11.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table11.Name = "table11";
            this.table11.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow13});
            this.table11.SizeF = new System.Drawing.SizeF(1000F, 25F);
            this.table11.StyleName = "Table_GroupHeader";
            // 
            // tableRow13
            // 
            this.tableRow13.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell39,
            this.tableCell40,
            this.tableCell155,
            this.tableCell206,
            this.tableCell207,
            this.tableCell127,
            this.tableCell42});
            this.tableRow13.Name = "tableRow13";
            this.tableRow13.Weight = 1D;
            // 
            // tableCell39
            // 
            this.tableCell39.Name = "tableCell39";
            this.tableCell39.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell39.Text = "Date";
            this.tableCell39.Weight = 0.27271080017089844D;
            // 
            // tableCell40
            // 
            this.tableCell40.Name = "tableCell40";
            this.tableCell40.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell40.Text = "Reason";
            this.tableCell40.Weight = 0.9117696571350097D;
            // 
            // tableCell155
            // 
            this.tableCell155.Multiline = true;
            this.tableCell155.Name = "tableCell155";
            this.tableCell155.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell155.StylePriority.UsePadding = false;
            this.tableCell155.StylePriority.UseTextAlignment = false;
            this.tableCell155.Text = "Qty";
            this.tableCell155.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell155.Weight = 0.276457052230835D;
            // 
            // tableCell206
            // 
            this.tableCell206.Multiline = true;
            this.tableCell206.Name = "tableCell206";
            this.tableCell206.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell206.StylePriority.UsePadding = false;
            this.tableCell206.StylePriority.UseTextAlignment = false;
            this.tableCell206.Text = "Subtotal";
            this.tableCell206.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell206.Weight = 0.2629704236984253D;
            // 
            // tableCell207
            // 
            this.tableCell207.Multiline = true;
            this.tableCell207.Name = "tableCell207";
            this.tableCell207.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell207.StylePriority.UsePadding = false;
            this.tableCell207.StylePriority.UseTextAlignment = false;
            this.tableCell207.Text = "Payback";
            this.tableCell207.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell207.Weight = 0.27609206676483156D;
            // 
            // tableCell127
            // 
            this.tableCell127.Name = "tableCell127";
            this.tableCell127.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell127.StylePriority.UsePadding = false;
            this.tableCell127.StylePriority.UseTextAlignment = false;
            this.tableCell127.Text = "Paid Back";
            this.tableCell127.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell127.Weight = 0.25D;
            // 
            // tableCell42
            // 
            this.tableCell42.Name = "tableCell42";
            this.tableCell42.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell42.StylePriority.UseTextAlignment = false;
            this.tableCell42.Text = "Balance";
            this.tableCell42.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell42.Weight = 0.25D;
            // 
            // table10
            // 
            this.table10.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table10.Name = "table10";
            this.table10.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow12});
            this.table10.SizeF = new System.Drawing.SizeF(1000F, 25F);
            this.table10.StyleName = "GroupHeader_Title";
            // 
            // tableRow12
            // 
            this.tableRow12.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell36,
            this.tableCellRefundsHeaderPayback,
            this.tableCellRefundsHeaderPaybacks,
            this.tableCellRefundsHeaderBalance});
            this.tableRow12.Name = "tableRow12";
            this.tableRow12.Weight = 1D;
            // 
            // tableCell36
            // 
            this.tableCell36.Name = "tableCell36";
            this.tableCell36.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell36.Text = "Returns & Refunds";
            this.tableCell36.Weight = 0.6704028625488281D;
            // 
            // tableCellRefundsHeaderPayback
            // 
            this.tableCellRefundsHeaderPayback.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePaybackAmount])")});
            this.tableCellRefundsHeaderPayback.Name = "tableCellRefundsHeaderPayback";
            this.tableCellRefundsHeaderPayback.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCellRefundsHeaderPayback.Scripts.OnSummaryCalculated = "tableCellAccumulatedPayback_SummaryCalculated";
            this.tableCellRefundsHeaderPayback.StylePriority.UseTextAlignment = false;
            xrSummary6.Running = DevExpress.XtraReports.UI.SummaryRunning.Page;
            this.tableCellRefundsHeaderPayback.Summary = xrSummary6;
            this.tableCellRefundsHeaderPayback.Text = "tableCell20";
            this.tableCellRefundsHeaderPayback.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCellRefundsHeaderPayback.TextFormatString = "-{0:c}";
            this.tableCellRefundsHeaderPayback.Weight = 0.46527783203125006D;
            // 
            // tableCellRefundsHeaderPaybacks
            // 
            this.tableCellRefundsHeaderPaybacks.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([TotalEmployeePaidBack])"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]")});
            this.tableCellRefundsHeaderPaybacks.Multiline = true;
            this.tableCellRefundsHeaderPaybacks.Name = "tableCellRefundsHeaderPaybacks";
            this.tableCellRefundsHeaderPaybacks.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCellRefundsHeaderPaybacks.Scripts.OnSummaryCalculated = "tableCellAccumulatedPaidback_SummaryCalculated";
            this.tableCellRefundsHeaderPaybacks.StylePriority.UsePadding = false;
            this.tableCellRefundsHeaderPaybacks.StylePriority.UseTextAlignment = false;
            xrSummary7.Running = DevExpress.XtraReports.UI.SummaryRunning.Page;
            this.tableCellRefundsHeaderPaybacks.Summary = xrSummary7;
            this.tableCellRefundsHeaderPaybacks.Text = "tableCellRefundsHeaderPaybacks";
            this.tableCellRefundsHeaderPaybacks.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCellRefundsHeaderPaybacks.TextFormatString = "+{0:c}";
            this.tableCellRefundsHeaderPaybacks.Weight = 0.4010416564941406D;
            // 
            // tableCellRefundsHeaderBalance
            // 
            this.tableCellRefundsHeaderBalance.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePaybackBalance])")});
            this.tableCellRefundsHeaderBalance.Multiline = true;
            this.tableCellRefundsHeaderBalance.Name = "tableCellRefundsHeaderBalance";
            this.tableCellRefundsHeaderBalance.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCellRefundsHeaderBalance.Scripts.OnSummaryCalculated = "tableCellAccumulatedPaybackBalance_SummaryCalculated";
            this.tableCellRefundsHeaderBalance.StylePriority.UsePadding = false;
            this.tableCellRefundsHeaderBalance.StylePriority.UseTextAlignment = false;
            xrSummary8.Running = DevExpress.XtraReports.UI.SummaryRunning.Page;
            this.tableCellRefundsHeaderBalance.Summary = xrSummary8;
            this.tableCellRefundsHeaderBalance.Text = "tableCell196";
            this.tableCellRefundsHeaderBalance.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCellRefundsHeaderBalance.TextFormatString = "-{0:c}";
            this.tableCellRefundsHeaderBalance.Weight = 0.46327764892578127D;
            // 
            // table12
            // 
            this.table12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.table12.EvenStyleName = "Table_Detail_Even";
            this.table12.Font = new DevExpress.Drawing.DXFont("Calibri", 11F, DevExpress.Drawing.DXFontStyle.Bold);
            this.table12.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table12.Name = "table12";
            this.table12.OddStyleName = "Table_Detail_Odd";
            this.table12.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow14});
            this.table12.SizeF = new System.Drawing.SizeF(1000F, 25F);
            this.table12.StyleName = "Table_Detail";
            this.table12.StylePriority.UseBackColor = false;
            this.table12.StylePriority.UseFont = false;
            // 
            // tableRow14
            // 
            this.tableRow14.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell41,
            this.tableCell43,
            this.tableCell210,
            this.tableCell211,
            this.tableCell212,
            this.tableCell213,
            this.tableCell214});
            this.tableRow14.Name = "tableRow14";
            this.tableRow14.Weight = 1D;
            // 
            // tableCell41
            // 
            this.tableCell41.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumCount([Oid])")});
            this.tableCell41.Name = "tableCell41";
            this.tableCell41.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrSummary9.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell41.Summary = xrSummary9;
            this.tableCell41.TextFormatString = "Count: {0}";
            this.tableCell41.Weight = 0.27271064758300784D;
            // 
            // tableCell43
            // 
            this.tableCell43.Name = "tableCell43";
            this.tableCell43.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell43.Weight = 0.9117696952819824D;
            // 
            // tableCell210
            // 
            this.tableCell210.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([RefundQuantity])")});
            this.tableCell210.Multiline = true;
            this.tableCell210.Name = "tableCell210";
            this.tableCell210.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell210.StylePriority.UsePadding = false;
            this.tableCell210.StylePriority.UseTextAlignment = false;
            xrSummary10.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell210.Summary = xrSummary10;
            this.tableCell210.Text = "tableCell157";
            this.tableCell210.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell210.Weight = 0.2764570713043213D;
            // 
            // tableCell211
            // 
            this.tableCell211.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([RefundSubtotal])")});
            this.tableCell211.Multiline = true;
            this.tableCell211.Name = "tableCell211";
            this.tableCell211.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell211.StylePriority.UsePadding = false;
            this.tableCell211.StylePriority.UseTextAlignment = false;
            xrSummary11.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell211.Summary = xrSummary11;
            this.tableCell211.Text = "tableCell208";
            this.tableCell211.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell211.TextFormatString = "{0:c}";
            this.tableCell211.Weight = 0.2629702425003052D;
            // 
            // tableCell212
            // 
            this.tableCell212.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePaybackAmount])")});
            this.tableCell212.Multiline = true;
            this.tableCell212.Name = "tableCell212";
            this.tableCell212.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell212.Scripts.OnSummaryCalculated = "tableCellAccumulatedPayback_SummaryCalculated";
            this.tableCell212.StylePriority.UsePadding = false;
            this.tableCell212.StylePriority.UseTextAlignment = false;
            xrSummary12.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell212.Summary = xrSummary12;
            this.tableCell212.Text = "tableCell209";
            this.tableCell212.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell212.TextFormatString = "-{0:c}";
            this.tableCell212.Weight = 0.27609264850616455D;
            // 
            // tableCell213
            // 
            this.tableCell213.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([TotalEmployeePaidBack])")});
            this.tableCell213.Name = "tableCell213";
            this.tableCell213.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell213.Scripts.OnSummaryCalculated = "tableCellAccumulatedPaidback_SummaryCalculated";
            this.tableCell213.StylePriority.UsePadding = false;
            this.tableCell213.StylePriority.UseTextAlignment = false;
            xrSummary13.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell213.Summary = xrSummary13;
            this.tableCell213.Text = "tableCell128";
            this.tableCell213.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell213.TextFormatString = "{0:c}";
            this.tableCell213.Weight = 0.2526039123535156D;
            // 
            // tableCell214
            // 
            this.tableCell214.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePaybackBalance])")});
            this.tableCell214.Name = "tableCell214";
            this.tableCell214.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell214.Scripts.OnSummaryCalculated = "tableCellAccumulatedPaybackBalance_SummaryCalculated";
            this.tableCell214.StylePriority.UseTextAlignment = false;
            xrSummary14.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.tableCell214.Summary = xrSummary14;
            this.tableCell214.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell214.TextFormatString = "-{0:c}";
            this.tableCell214.Weight = 0.24739578247070315D;
            // 
            // Detail8
            // 
            this.Detail8.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table20});
            this.Detail8.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.Detail8.HeightF = 25F;
            this.Detail8.Name = "Detail8";
            this.Detail8.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("DateTime", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // ReportHeader4
            // 
            this.ReportHeader4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table17});
            this.ReportHeader4.HeightF = 25F;
            this.ReportHeader4.Name = "ReportHeader4";
            // 
            // GroupHeader7
            // 
            this.GroupHeader7.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table18});
            this.GroupHeader7.Expanded = false;
            this.GroupHeader7.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.GroupHeader7.HeightF = 25F;
            this.GroupHeader7.Name = "GroupHeader7";
            // 
            // ReportFooter5
            // 
            this.ReportFooter5.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table41});
            this.ReportFooter5.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.ReportFooter5.HeightF = 50F;
            this.ReportFooter5.Name = "ReportFooter5";
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail});
            this.DetailReport.DataMember = "DepositsCreditHistoryItems.Payouts";
            this.DetailReport.DataSource = this.collectionDataSource1;
            this.DetailReport.Expanded = false;
            this.DetailReport.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail] And [Parameters].[listPayouts]")});
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // table20
            // 
            this.table20.EvenStyleName = "Table_Detail_Even";
            this.table20.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table20.Name = "table20";
            this.table20.OddStyleName = "Table_Detail_Odd";
            this.table20.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow22});
            this.table20.SizeF = new System.Drawing.SizeF(1000F, 25F);
            this.table20.StyleName = "Table_Detail";
            // 
            // tableRow22
            // 
            this.tableRow22.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell67,
            this.tableCell68,
            this.tableCell69,
            this.tableCell172,
            this.tableCell168,
            this.tableCell169,
            this.tableCell170,
            this.tableCell70});
            this.tableRow22.Name = "tableRow22";
            this.tableRow22.Weight = 1D;
            // 
            // tableCell67
            // 
            this.tableCell67.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DateTime]")});
            this.tableCell67.Name = "tableCell67";
            this.tableCell67.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.tableCell67.TextFormatString = "{0:d}";
            this.tableCell67.Weight = 0.27271080017089844D;
        }
    }
}

#pragma warning restore 1591
