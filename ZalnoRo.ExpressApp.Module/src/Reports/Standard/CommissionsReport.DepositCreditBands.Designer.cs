namespace ZalnoRo.ExpressApp.Module.Reports.Standard {
    public partial class CommissionsReport : DevExpress.XtraReports.UI.XtraReport {
        private void InitializeComponentPart6() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommissionsReport));
            DevExpress.XtraReports.UI.XRSummary xrSummary1 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary2 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary3 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary4 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary5 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary6 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary7 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary8 = new DevExpress.XtraReports.UI.XRSummary();

            // tableCell68
            tableCell68.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[HistoryItemType]")});
            tableCell68.Name       = "tableCell68";
            tableCell68.Padding    = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell68.Text       = "Customer";
            tableCell68.Weight     = 0.48510169982910156D;

            // tableCell69
            tableCell69.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[CustomerName]")});
            tableCell69.Name             = "tableCell69";
            tableCell69.Padding          = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell69.StylePriority.UsePadding = false;
            tableCell69.StylePriority.UseTextAlignment = false;
            tableCell69.Text             = "Type";
            tableCell69.TextAlignment    = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            tableCell69.Weight           = 0.46365028381347656D;

            // tableCell172
            tableCell172.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DepositCredit].[Amount]")});
            tableCell172.Multiline            = true;
            tableCell172.Name                 = "tableCell172";
            tableCell172.Padding              = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell172.StylePriority.UsePadding = false;
            tableCell172.StylePriority.UseTextAlignment = false;
            tableCell172.Text                 = "tableCell172";
            tableCell172.TextAlignment        = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell172.TextFormatString     = "{0:c}";
            tableCell172.Weight               = 0.23947486877441398D;

            // tableCell168
            tableCell168.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[AdjustmentAmount]")});
            tableCell168.Multiline            = true;
            tableCell168.Name                 = "tableCell168";
            tableCell168.Padding              = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell168.StylePriority.UsePadding = false;
            tableCell168.StylePriority.UseTextAlignment = false;
            tableCell168.Text                 = "tableCell168";
            tableCell168.TextAlignment        = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell168.TextFormatString     = "{0:c}";
            tableCell168.Weight               = 0.26297073364257817D;

            // tableCell169
            tableCell169.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[EmployeePayout]")});
            tableCell169.Multiline            = true;
            tableCell169.Name                 = "tableCell169";
            tableCell169.Padding              = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell169.StylePriority.UseForeColor = false;
            tableCell169.StylePriority.UsePadding   = false;
            tableCell169.StylePriority.UseTextAlignment = false;
            tableCell169.Text                 = "tableCell169";
            tableCell169.TextAlignment        = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell169.TextFormatString     = "{0:c}";
            tableCell169.Weight               = 0.2720993041992188D;

            // tableCell170
            tableCell170.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TotalEmployeePayouts]")});
            tableCell170.Multiline            = true;
            tableCell170.Name                 = "tableCell170";
            tableCell170.Padding              = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell170.StylePriority.UseForeColor = false;
            tableCell170.StylePriority.UsePadding   = false;
            tableCell170.StylePriority.UseTextAlignment = false;
            tableCell170.Text                 = "tableCell170";
            tableCell170.TextAlignment        = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell170.TextFormatString     = "-{0:c}";
            tableCell170.Weight               = 0.2539923095703125D;

            // tableCell70
            tableCell70.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[EmployeePayoutBalance]")});
            tableCell70.Name                 = "tableCell70";
            tableCell70.Padding              = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell70.StylePriority.UseForeColor = false;
            tableCell70.StylePriority.UseTextAlignment = false;
            tableCell70.Text                 = "Amount";
            tableCell70.TextAlignment        = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell70.TextFormatString     = "{0:c}";
            tableCell70.Weight               = 0.25D;

            // Deposits title table
            table17.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            table17.Name          = "table17";
            table17.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { tableRow19 });
            table17.SizeF         = new System.Drawing.SizeF(1000F, 25F);
            table17.StyleName     = "GroupHeader_Title";

            tableRow19.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
                tableCell57, tableCellDepositsHeaderPayout, tableCellDepositsHeaderPayouts, tableCellDepositsHeaderBalance});
            tableRow19.Name   = "tableRow19";
            tableRow19.Weight = 1D;

            tableCell57.Name    = "tableCell57";
            tableCell57.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell57.Text    = "Deposits";
            tableCell57.Weight  = 0.6704029235839843D;

            // Group totals - Payout
            tableCellDepositsHeaderPayout.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutSubtotal])"),
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]")});
            tableCellDepositsHeaderPayout.Name  = "tableCellDepositsHeaderPayout";
            tableCellDepositsHeaderPayout.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCellDepositsHeaderPayout.Scripts.OnSummaryCalculated = "tableCellAccumulatedTotal_SummaryCalculated";
            tableCellDepositsHeaderPayout.StylePriority.UseTextAlignment = false;
            xrSummary1.Running                        = DevExpress.XtraReports.UI.SummaryRunning.Page;
            tableCellDepositsHeaderPayout.Summary     = xrSummary1;
            tableCellDepositsHeaderPayout.Text        = "tableCellDepositsHeaderPayout";
            tableCellDepositsHeaderPayout.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCellDepositsHeaderPayout.TextFormatString = "{0:c}";
            tableCellDepositsHeaderPayout.Weight      = 0.46527770996093754D;

            // Group totals - Payouts
            tableCellDepositsHeaderPayouts.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([TotalEmployeePayouts])"),
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]")});
            tableCellDepositsHeaderPayouts.Multiline            = true;
            tableCellDepositsHeaderPayouts.Name                 = "tableCellDepositsHeaderPayouts";
            tableCellDepositsHeaderPayouts.Padding              = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCellDepositsHeaderPayouts.StylePriority.UsePadding = false;
            tableCellDepositsHeaderPayouts.StylePriority.UseTextAlignment = false;
            xrSummary2.Running                                   = DevExpress.XtraReports.UI.SummaryRunning.Page;
            tableCellDepositsHeaderPayouts.Summary               = xrSummary2;
            tableCellDepositsHeaderPayouts.Text                  = "tableCellDepositsHeaderPayouts";
            tableCellDepositsHeaderPayouts.TextAlignment         = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCellDepositsHeaderPayouts.TextFormatString      = "-{0:c}";
            tableCellDepositsHeaderPayouts.Weight                = 0.40104171752929685D;

            // Group totals - Balance
            tableCellDepositsHeaderBalance.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutBalance])"),
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]")});
            tableCellDepositsHeaderBalance.Multiline   = true;
            tableCellDepositsHeaderBalance.Name        = "tableCellDepositsHeaderBalance";
            tableCellDepositsHeaderBalance.Padding     = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCellDepositsHeaderBalance.Scripts.OnSummaryCalculated = "tableCellAccumulatedBalance_SummaryCalculated";
            tableCellDepositsHeaderBalance.StylePriority.UsePadding    = false;
            tableCellDepositsHeaderBalance.StylePriority.UseTextAlignment = false;
            xrSummary3.Running                                         = DevExpress.XtraReports.UI.SummaryRunning.Page;
            tableCellDepositsHeaderBalance.Summary                     = xrSummary3;
            tableCellDepositsHeaderBalance.Text                        = "tableCell196";
            tableCellDepositsHeaderBalance.TextAlignment               = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCellDepositsHeaderBalance.TextFormatString            = "{0:c}";
            tableCellDepositsHeaderBalance.Weight                      = 0.46327764892578127D;

            // Group column header table
            table18.LocationFloat = new DevExpress.Utils.PointFloat(6.357829E-05F, 0F);
            table18.Name          = "table18";
            table18.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { tableRow20 });
            table18.SizeF         = new System.Drawing.SizeF(1000F, 25F);
            table18.StyleName     = "Table_GroupHeader";

            tableRow20.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
                tableCell59, tableCell60, tableCell62, tableCell171, tableCell165, tableCell61, tableCell166, tableCell167});
            tableRow20.Name   = "tableRow20";
            tableRow20.Weight = 1D;

            tableCell59.Name    = "tableCell59";
            tableCell59.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell59.Text    = "Date";
            tableCell59.Weight  = 0.2727106475830078D;

            tableCell60.Name    = "tableCell60";
            tableCell60.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell60.Text    = "Type";
            tableCell60.Weight  = 0.4835890197753905D;

            tableCell62.Name    = "tableCell62";
            tableCell62.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell62.StylePriority.UsePadding = false;
            tableCell62.StylePriority.UseTextAlignment = false;
            tableCell62.Text        = "Customer";
            tableCell62.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            tableCell62.Weight      = 0.4651628875732422D;

            tableCell171.Multiline            = true;
            tableCell171.Name                 = "tableCell171";
            tableCell171.Padding              = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell171.StylePriority.UsePadding = false;
            tableCell171.StylePriority.UseTextAlignment = false;
            tableCell171.Text        = "Amount";
            tableCell171.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell171.Weight      = 0.23947486877441412D;

            tableCell165.Multiline            = true;
            tableCell165.Name                 = "tableCell165";
            tableCell165.Padding              = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell165.StylePriority.UsePadding = false;
            tableCell165.StylePriority.UseTextAlignment = false;
            tableCell165.Text        = "Adjustment";
            tableCell165.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell165.Weight      = 0.2629711914062499D;

            tableCell61.Name    = "tableCell61";
            tableCell61.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell61.StylePriority.UseTextAlignment = false;
            tableCell61.Text        = "Payout";
            tableCell61.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell61.Weight      = 0.2760917663574219D;

            tableCell166.Multiline            = true;
            tableCell166.Name                 = "tableCell166";
            tableCell166.Padding              = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell166.StylePriority.UsePadding = false;
            tableCell166.StylePriority.UseTextAlignment = false;
            tableCell166.Text        = "Payouts";
            tableCell166.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell166.Weight      = 0.24999908447265629D;

            tableCell167.Multiline            = true;
            tableCell167.Name                 = "tableCell167";
            tableCell167.Padding              = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell167.StylePriority.UsePadding = false;
            tableCell167.StylePriority.UseTextAlignment = false;
            tableCell167.Text        = "Balance";
            tableCell167.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell167.Weight      = 0.2500005340576172D;

            // Group footer table
            table41.LocationFloat = new DevExpress.Utils.PointFloat(1.00015F, 0F);
            table41.Name          = "table41";
            table41.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { tableRow45 });
            table41.SizeF         = new System.Drawing.SizeF(1000F, 25F);

            tableRow45.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            tableRow45.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
                tableCell173, tableCell122, tableCell174, tableCell175, tableCell176, tableCell177, tableCell178});
            tableRow45.Name      = "tableRow45";
            tableRow45.StyleName = "Table_GroupFooter";
            tableRow45.StylePriority.UseBackColor = false;
            tableRow45.Weight    = 1D;

            tableCell173.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumCount([Oid])")});
            tableCell173.Multiline  = true;
            tableCell173.Name       = "tableCell173";
            xrSummary4.Running      = DevExpress.XtraReports.UI.SummaryRunning.Report;
            tableCell173.Summary    = xrSummary4;
            tableCell173.TextFormatString = "Count: {0}";
            tableCell173.Weight     = 0.3242526092529298D;

            tableCell122.Multiline = true;
            tableCell122.Name      = "tableCell122";
            tableCell122.Weight    = 1.1385021209716797D;

            tableCell174.Multiline             = true;
            tableCell174.Name                  = "tableCell174";
            tableCell174.StylePriority.UseTextAlignment = false;
            tableCell174.TextAlignment         = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell174.Weight                = 0.2873691024780275D;

            tableCell175.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([AdjustmentAmount])")});
            tableCell175.Multiline                   = true;
            tableCell175.Name                        = "tableCell175";
            tableCell175.StylePriority.UseTextAlignment = false;
            xrSummary5.Running                       = DevExpress.XtraReports.UI.SummaryRunning.Report;
            tableCell175.Summary                     = xrSummary5;
            tableCell175.Text                        = "tableCell138";
            tableCell175.TextAlignment               = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell175.TextFormatString            = "{0:c}";
            tableCell175.Weight                      = 0.3185673446655273D;

            tableCell176.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutSubtotal])")});
            tableCell176.Multiline                   = true;
            tableCell176.Name                        = "tableCell176";
            tableCell176.Scripts.OnSummaryCalculated = "tableCellAccumulatedTotal_SummaryCalculated";
            tableCell176.StylePriority.UseForeColor       = false;
            tableCell176.StylePriority.UseTextAlignment   = false;
            xrSummary6.Running                       = DevExpress.XtraReports.UI.SummaryRunning.Report;
            tableCell176.Summary                     = xrSummary6;
            tableCell176.Text                        = "tableCell135";
            tableCell176.TextAlignment               = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell176.TextFormatString            = "{0:c}";
            tableCell176.Weight                      = 0.33130885314941383D;

            tableCell177.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([TotalEmployeePayouts])")});
            tableCell177.Multiline                   = true;
            tableCell177.Name                        = "tableCell177";
            tableCell177.Scripts.OnSummaryCalculated = "tableCellAccumulatedPayouts_SummaryCalculated";
            tableCell177.StylePriority.UseForeColor      = false;
            tableCell177.StylePriority.UseTextAlignment  = false;
            xrSummary7.Running                       = DevExpress.XtraReports.UI.SummaryRunning.Report;
            tableCell177.Summary                     = xrSummary7;
            tableCell177.TextAlignment               = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell177.TextFormatString            = "-{0:c}";
            tableCell177.Weight                      = 0.2999999847412109D;

            tableCell178.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([EmployeePayoutBalance])")});
            tableCell178.Multiline                   = true;
            tableCell178.Name                        = "tableCell178";
            tableCell178.Scripts.OnSummaryCalculated = "tableCellAccumulatedBalance_SummaryCalculated";
            tableCell178.StylePriority.UseForeColor      = false;
            tableCell178.StylePriority.UseTextAlignment  = false;
            xrSummary8.Running                       = DevExpress.XtraReports.UI.SummaryRunning.Report;
            tableCell178.Summary                     = xrSummary8;
            tableCell178.Text                        = "tableCell10";
            tableCell178.TextAlignment               = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell178.TextFormatString            = "{0:c}";
            tableCell178.Weight                      = 0.2999999847412109D;

            // Detail band content table
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { table40 });
            this.Detail.HeightF = 25F;
            this.Detail.Name    = "Detail";

            table40.BackColor   = System.Drawing.Color.Transparent;
            table40.Borders     = DevExpress.XtraPrinting.BorderSide.Top;
            table40.ForeColor   = System.Drawing.Color.Gray;
            table40.LocationFloat = new DevExpress.Utils.PointFloat(21.875F, 0F);
            table40.Name         = "table40";
            table40.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { tableRow44 });
            table40.SizeF        = new System.Drawing.SizeF(878.1252F, 25F);
            table40.StyleName    = "Table_Detail";
            table40.StylePriority.UseBackColor  = false;
            table40.StylePriority.UseBorders    = false;
            table40.StylePriority.UseForeColor  = false;

            tableRow44.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
                tableCell158, tableCell161, tableCell162, tableCell163, tableCell164});
            tableRow44.Name   = "tableRow44";
            tableRow44.Weight = 1D;

            // Date cell
            tableCell158.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DateTime]")});
            tableCell158.Name                 = "tableCell158";
            tableCell158.Padding              = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell158.StylePriority.UsePadding = false;
            tableCell158.Text                 = "Payout";
            tableCell158.TextFormatString     = "{0:d}";
            tableCell158.Weight               = 0.3452501942518723D;

            // Payment type cell
            tableCell161.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Payment].[PaymentType].[Name]")});
            tableCell161.Name        = "tableCell161";
            tableCell161.Padding     = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell161.Text        = "tableCell18";
            tableCell161.Weight      = 0.5674585297460308D;

            // Payment reference cell
            tableCell162.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Payment].[Reference]")});
            tableCell162.Multiline                        = true;
            tableCell162.Name                             = "tableCell162";
            tableCell162.Padding                          = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell162.StylePriority.UsePadding         = false;
            tableCell162.Text                             = "tableCell18";
            tableCell162.TextFormatString                 = "Ref: {0}";
            tableCell162.Weight                           = 0.6273000238082174D;

            // Payout / payment amounts
            tableCell163.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "FormatString('{0:c} payout', [Amount]) + '/' + FormatString('{0:c} payment', [Payment].[Amount])")});
            tableCell163.ForeColor   = System.Drawing.Color.Gray;
            tableCell163.Name        = "tableCell163";
            tableCell163.Padding     = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell163.StylePriority.UseForeColor    = false;
            tableCell163.StylePriority.UseTextAlignment = false;
            tableCell163.Text        = "tableCell19";
            tableCell163.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            tableCell163.Weight      = 0.9715232518247332D;

            // Amount cell
            tableCell164.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Amount]")});
            tableCell164.ForeColor  = System.Drawing.Color.Gray;
            tableCell164.Name       = "tableCell164";
            tableCell164.Padding    = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell164.StylePriority.UseForeColor = false;
            tableCell164.StylePriority.UseTextAlignment = false;
            tableCell164.Text        = "tableCell20";
            tableCell164.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell164.TextFormatString = "-{0:c}";
            tableCell164.Weight     = 0.3227673250733473D;

            // Logo image
            pictureBox1.Image         = ((global::System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            pictureBox1.LocationFloat = new DevExpress.Utils.PointFloat(461.4583F, 0F);
            pictureBox1.Name          = "pictureBox1";
            pictureBox1.SizeF         = new System.Drawing.SizeF(77.08334F, 29.25002F);
            pictureBox1.Sizing        = DevExpress.XtraPrinting.ImageSizeMode.Squeeze;

            // Print date
            pageInfo2.AnchorHorizontal = DevExpress.XtraReports.UI.HorizontalAnchorStyles.Left;
            pageInfo2.Font             = new DevExpress.Drawing.DXFont("Calibri", 11F);
            pageInfo2.LocationFloat    = new DevExpress.Utils.PointFloat(0F, 6.25F);
            pageInfo2.Name             = "pageInfo2";
            pageInfo2.Padding          = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            pageInfo2.PageInfo         = DevExpress.XtraPrinting.PageInfo.DateTime;
            pageInfo2.SizeF            = new System.Drawing.SizeF(303.125F, 23F);
            pageInfo2.StylePriority.UseFont = false;
            pageInfo2.TextFormatString = "{0:g}";

            // Page number in group header
            pageInfo1.AnchorHorizontal              = DevExpress.XtraReports.UI.HorizontalAnchorStyles.Right;
            pageInfo1.LocationFloat                 = new DevExpress.Utils.PointFloat(902.0417F, 6.25F);
            pageInfo1.Name                          = "pageInfo1";
            pageInfo1.Padding                       = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            pageInfo1.RunningBand                   = GroupHeader1;
            pageInfo1.SizeF                         = new System.Drawing.SizeF(98.95831F, 23F);
            pageInfo1.StylePriority.UseTextAlignment = false;
            pageInfo1.TextAlignment                 = DevExpress.XtraPrinting.TextAlignment.TopRight;

            // Payout, payouts and balance titles
            table19.Font      = new DevExpress.Drawing.DXFont("Calibri Light", 15.75F);
            table19.LocationFloat = new DevExpress.Utils.PointFloat(1.00015F, 0F);
            table19.Name      = "table19";
            table19.Padding   = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            table19.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { tableRow21 });
            table19.SizeF     = new System.Drawing.SizeF(1000F, 25F);
            table19.StylePriority.UseFont  = false;

            tableRow21.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
                tableCell63, tableCell64, tableCell195, tableCell65});
            tableRow21.Name   = "tableRow21";
            tableRow21.Weight = 1D;

            tableCell63.Multiline = true;
            tableCell63.Name      = "tableCell63";
            tableCell63.Weight    = 1D;

            tableCell64.Font   = new DevExpress.Drawing.DXFont("Calibri Light", 15.75F, ((DevExpress.Drawing.DXFontStyle)(DevExpress.Drawing.DXFontStyle.Bold)));
            tableCell64.Multiline = true;
            tableCell64.Name      = "tableCell64";
            tableCell64.StylePriority.UseFont = false;
            tableCell64.StylePriority.UseTextAlignment = false;
            tableCell64.Text        = "Payout";
            tableCell64.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell64.Weight      = 0.696104424573294D;

            tableCell195.Font                 = new DevExpress.Drawing.DXFont("Calibri Light", 15.75F, ((DevExpress.Drawing.DXFontStyle)(DevExpress.Drawing.DXFontStyle.Bold)));
            tableCell195.Multiline            = true;
            tableCell195.Name                 = "tableCell195";
            tableCell195.StylePriority.UseFont = false;
            tableCell195.StylePriority.UseTextAlignment = false;
            tableCell195.Text        = "Payouts";
            tableCell195.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell195.Weight      = 0.6000000885009874D;

            tableCell65.Font                 = new DevExpress.Drawing.DXFont("Calibri Light", 15.75F, ((DevExpress.Drawing.DXFontStyle)(DevExpress.Drawing.DXFontStyle.Bold)));
            tableCell65.Multiline            = true;
            tableCell65.Name                 = "tableCell65";
            tableCell65.StylePriority.UseFont = false;
            tableCell65.StylePriority.UseTextAlignment = false;
            tableCell65.Text        = "Balance";
            tableCell65.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell65.Weight      = 0.6961043482793393D;

            // Collapsed detail band
            this.Detail9.Expanded = false;
            this.Detail9.Name     = "Detail9";

            // Report footer - Totals
            this.ReportFooter7.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { table33 });
            this.ReportFooter7.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[Parameters].[showDetail]")});
            this.ReportFooter7.HeightF      = 114.5833F;
            this.ReportFooter7.KeepTogether = true;
            this.ReportFooter7.Name         = "ReportFooter7";
            this.ReportFooter7.Padding      = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 25, 25, 100F);
            this.ReportFooter7.PrintAtBottom = true;
            this.ReportFooter7.StylePriority.UsePadding = false;

            // Totals header shown without detail
            this.GroupHeader11.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { table1 });
            this.GroupHeader11.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "Not [Parameters].[showDetail]")});
            this.GroupHeader11.HeightF = 55.20833F;
            this.GroupHeader11.Name    = "GroupHeader11";

            // Total summary table
            table33.Font           = new DevExpress.Drawing.DXFont("Calibri Light", 15.75F, ((DevExpress.Drawing.DXFontStyle)(DevExpress.Drawing.DXFontStyle.Bold)));
            table33.LocationFloat  = new DevExpress.Utils.PointFloat(0F, 22.91667F);
            table33.Name           = "table33";
            table33.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
                tableRow35, tableRow38, tableRow39});
            table33.SizeF          = new System.Drawing.SizeF(1001F, 75F);
            table33.StyleName      = "GroupHeader_Title";
            table33.StylePriority.UseFont = false;

            tableRow35.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
                tableCell197, tableCellFooterPayout});
            tableRow35.Name   = "tableRow35";
            tableRow35.Weight = 1D;

            tableRow38.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
                tableCell72, tableCellFooterPayouts});
            tableRow38.Name   = "tableRow38";
            tableRow38.Weight = 1D;

            tableRow39.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
                tableCell124, tableCellFooterBalance});
            tableRow39.Name   = "tableRow39";
            tableRow39.Weight = 1D;

            tableCell197.Name                 = "tableCell197";
            tableCell197.Padding              = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell197.StylePriority.UseTextAlignment = false;
            tableCell197.Text        = "Payout";
            tableCell197.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell197.Weight      = 0.6547510786923296D;

            tableCellFooterPayout.Name                 = "tableCellFooterPayout";
            tableCellFooterPayout.Padding              = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCellFooterPayout.Scripts.OnBeforePrint = "tableCellFooterPayout_BeforePrint";
            tableCellFooterPayout.StylePriority.UseTextAlignment = false;
            tableCellFooterPayout.Text        = "tableCellFooterPayout";
            tableCellFooterPayout.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCellFooterPayout.TextFormatString = "{0:c}";
            tableCellFooterPayout.Weight      = 0.21672617717691262D;

            tableCell72.Multiline             = true;
            tableCell72.Name                  = "tableCell72";
            tableCell72.Padding               = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell72.StylePriority.UsePadding         = false;
            tableCell72.StylePriority.UseTextAlignment   = false;
            tableCell72.Text        = "Payouts";
            tableCell72.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell72.Weight      = 0.6547510786923296D;

            tableCellFooterPayouts.Multiline              = true;
            tableCellFooterPayouts.Name                   = "tableCellFooterPayouts";
            tableCellFooterPayouts.Padding                = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCellFooterPayouts.Scripts.OnBeforePrint  = "tableCellFooterPayouts_BeforePrint";
            tableCellFooterPayouts.StylePriority.UsePadding   = false;
            tableCellFooterPayouts.StylePriority.UseTextAlignment = false;
            tableCellFooterPayouts.Text                   = "tableCellFooterPayouts";
            tableCellFooterPayouts.TextAlignment          = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCellFooterPayouts.TextFormatString       = "{0:c}";
            tableCellFooterPayouts.Weight                 = 0.2167261771769126D;

            tableCell124.Multiline             = true;
            tableCell124.Name                  = "tableCell124";
            tableCell124.Padding               = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCell124.StylePriority.UsePadding         = false;
            tableCell124.StylePriority.UseTextAlignment   = false;
            tableCell124.Text        = "Balance";
            tableCell124.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell124.Weight      = 0.6547510786923296D;

            tableCellFooterBalance.Multiline              = true;
            tableCellFooterBalance.Name                   = "tableCellFooterBalance";
            tableCellFooterBalance.Padding                = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            tableCellFooterBalance.Scripts.OnBeforePrint  = "tableCellFooterBalance_BeforePrint";
            tableCellFooterBalance.StylePriority.UsePadding   = false;
            tableCellFooterBalance.StylePriority.UseTextAlignment = false;
            tableCellFooterBalance.Text                   = "tableCellFooterBalance";
            tableCellFooterBalance.TextAlignment          = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCellFooterBalance.TextFormatString       = "{0:c}";
            tableCellFooterBalance.Weight                 = 0.21672617717691262D;

            // Totals header table
            table1.Font       = new DevExpress.Drawing.DXFont("Calibri Light", 15.75F);
            table1.LocationFloat  = new DevExpress.Utils.PointFloat(1F, 0F);
            table1.Name       = "table1";
            table1.Padding    = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            table1.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { tableRow42 });
            table1.SizeF      = new System.Drawing.SizeF(1000F, 25F);
            table1.StylePriority.UseFont = false;

            tableRow42.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
                tableCell58, tableCellHeaderPayout, tableCellHeaderPayouts, tableCellHeaderBalance});
            tableRow42.Name   = "tableRow42";
            tableRow42.Weight = 1D;

            tableCell58.Multiline = true;
            tableCell58.Name      = "tableCell58";
            tableCell58.Weight    = 1D;

            tableCellHeaderPayout.Font  = new DevExpress.Drawing.DXFont("Calibri Light", 15.75F, ((DevExpress.Drawing.DXFontStyle)(DevExpress.Drawing.DXFontStyle.Bold)));
            tableCellHeaderPayout.Multiline = true;
            tableCellHeaderPayout.Name      = "tableCellHeaderPayout";
            tableCellHeaderPayout.Scripts.OnBeforePrint = "tableCellFooterPayout_BeforePrint";
            tableCellHeaderPayout.StylePriority.UseFont = false;
            tableCellHeaderPayout.StylePriority.UseTextAlignment = false;
            tableCellHeaderPayout.Text      = "Payout";
            tableCellHeaderPayout.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCellHeaderPayout.Weight    = 0.696104424573294D;

            tableCellHeaderPayouts.Font    = new DevExpress.Drawing.DXFont("Calibri Light", 15.75F, ((DevExpress.Drawing.DXFontStyle)(DevExpress.Drawing.DXFontStyle.Bold)));
            tableCellHeaderPayouts.Multiline = true;
            tableCellHeaderPayouts.Name      = "tableCellHeaderPayouts";
            tableCellHeaderPayouts.Scripts.OnBeforePrint = "tableCellFooterPayouts_BeforePrint";
            tableCellHeaderPayouts.StylePriority.UseFont  = false;
            tableCellHeaderPayouts.StylePriority.UseTextAlignment = false;
            tableCellHeaderPayouts.Text       = "Payouts";
            tableCellHeaderPayouts.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCellHeaderPayouts.TextFormatString = "-{0:c}";
            tableCellHeaderPayouts.Weight     = 0.6000000885009874D;

            tableCellHeaderBalance.Font       = new DevExpress.Drawing.DXFont("Calibri Light", 15.75F, ((DevExpress.Drawing.DXFontStyle)(DevExpress.Drawing.DXFontStyle.Bold)));
            tableCellHeaderBalance.Multiline  = true;
            tableCellHeaderBalance.Name       = "tableCellHeaderBalance";
            tableCellHeaderBalance.Scripts.OnBeforePrint = "tableCellFooterBalance_BeforePrint";
            tableCellHeaderBalance.StylePriority.UseFont = false;
            tableCellHeaderBalance.StylePriority.UseTextAlignment = false;
            tableCellHeaderBalance.Text      = "Balance";
            tableCellHeaderBalance.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCellHeaderBalance.Weight    = 0.6961043482793393D;

            // Styles
            DetailReport_ReportHeader.Font = new DevExpress.Drawing.DXFont("Calibri Light", 18F, ((DevExpress.Drawing.DXFontStyle)(DevExpress.Drawing.DXFontStyle.Regular)), ((DevExpress.Drawing.DXGraphicsUnit)(DevExpress.Drawing.DXGraphicsUnit.Point)),
                new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            DetailReport_ReportHeader.Name = "DetailReport_ReportHeader";
            Report_Title.Font              = new DevExpress.Drawing.DXFont("Calibri Light", 26F, ((DevExpress.Drawing.DXFontStyle)(DevExpress.Drawing.DXFontStyle.Regular)), ((DevExpress.Drawing.DXGraphicsUnit)(DevExpress.Drawing.DXGraphicsUnit.Point)),
                new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(0)))});
            Report_Title.Name              = "Report_Title";
        }
    }
}
