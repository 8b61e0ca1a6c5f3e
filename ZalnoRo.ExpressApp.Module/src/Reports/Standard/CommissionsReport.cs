/*
 * Declares a commissions report as a DevExpress XtraReport. It holds one private field for each
 * band, table, row, cell, label, picture, page-info control, style, data source and report
 * parameter, plus a constructor and a Dispose override. The string "Commissions" passed to
 * RegisterReport is the only identifier attached to the type besides its class name. Each field
 * holds null unless something assigns it, and the constructor's only step is InitializeComponent.
 * Dispose releases the components container only on explicit disposal, then always hands off to
 * XtraReport's own cleanup.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.Utils;
using DevExpress.XtraReports.UI;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Reports.Standard {
    [RegisterReport("Commissions")]
    public partial class CommissionsReport : DevExpress.XtraReports.UI.XtraReport {
        /// <summary>
        /// Container for components whose lifetime the report owns. It can stay null, so Dispose
        /// checks it before calling into it. Disposing the report is the only path in this class
        /// that releases it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Margin bands print at the top and bottom of every page. The report's own DetailBand
        /// repeats once for each row of the report's data source.
        /// </summary>
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        /// <summary>
        /// A GroupHeaderBand prints before each run of rows that share its group field values.
        /// label4, line1 and label1 are the plain controls declared beside it.
        /// </summary>
        private GroupHeaderBand GroupHeader1;
        private XRLabel label4;
        private XRLine line1;
        private XRLabel label1;
        /// <summary>
        /// A DetailReportBand prints rows from a nested data member or its own data source,
        /// repeating its own DetailBand once per row. Declaration order here does not put a band
        /// inside a detail report; only membership in that report's Bands collection does.
        /// </summary>
        private DetailReportBand servicesDetailReport;
        private DetailBand servicesDetail;
        /// <summary>
        /// In an XRTable, rows stack top to bottom and each row's cells sit left to right in one
        /// line. So tableRow1's cells and tableRow3's cells form two stacked lines when both belong
        /// to the same table.
        /// </summary>
        private XRTable tableServicesDetail;
        private XRTableRow tableRow1;
        private XRTableCell tableCell1;
        private XRTableCell tableCell4;
        private XRTableCell tableCell17;
        private XRTableCell tableCell143;
        private XRTableCell tableCell139;
        private XRTableCell tableCell140;
        private XRTableCell tableCell2;
        private XRTableCell tableCell141;
        private XRTableRow tableRow3;
        private XRTableCell tableCell7;
        private XRTableCell tableCell44;
        private XRTableCell tableCell8;
        private XRTableCell tableCell21;
        private XRTableCell tableCell22;
        /// <summary>
        /// A SubBand prints right after the band it is attached to and has its own visibility.
        /// Hiding it leaves its parent band printing.
        /// </summary>
        private SubBand servicesMoreDetailSubBand;
        private XRTable tableServicesMoreDetail;
        private XRTableRow tableRow40;
        private XRTableCell tableCell47;
        /// <summary>
        /// When several GroupHeaderBands sit in one report, their Level values decide the nesting.
        /// Level 0 is the group closest to the detail rows, so changing a level reorders the
        /// grouping.
        /// </summary>
        private GroupHeaderBand servicesGroupHeader;
        private XRTable table24;
        private XRTableRow tableRow26;
        private XRTableCell tableCellServicesGroupHeader;
        private XRTableCell tableCell78;
        private XRTableCell tableCell135;
        private XRTableCell tableCell126;
        /// <summary>
        /// A ReportHeaderBand prints once at the start of its report, so inside a DetailReportBand
        /// it prints once before that report's rows. Its Payout, Payouts and Balance cells are
        /// named like the ServiceFooter cells in table5.
        /// </summary>
        private ReportHeaderBand servicesReportHeader;
        private XRTable table22;
        private XRTableRow tableRow24;
        private XRTableCell tableCell73;
        private XRTableCell tableCellServiceHeaderPayout;
        private XRTableCell tableCellServiceHeaderPayouts;
        private XRTableCell tableCellServiceHeaderBalance;
        private GroupHeaderBand servicesDetailGroupHeader;
        private XRTable table3;
        private XRTableRow tableRow4;
        private XRTableCell tableCell9;
        private XRTableCell tableCell11;
        private XRTableCell tableCell16;
        private XRTableCell tableCell142;
        private XRTableCell tableCell130;
        private XRTableCell tableCell76;
        private XRTableCell tableCell129;
        private XRTableCell tableCell12;
        private XRTableRow tableRow5;
        private XRTableCell tableCell13;
        private XRTableCell tableCell3;
        private XRTableCell tableCell38;
        private XRTableCell tableCell15;
        private XRTableCell tableCell23;
        /// <summary>
        /// A GroupFooterBand prints after the last row of each group. Summaries placed in it cover
        /// only that group's rows.
        /// </summary>
        private GroupFooterBand GroupFooter2;
        private XRTable table5;
        private XRTableRow tableRow43;
        private XRTableCell tableCell121;
        private XRTableCell tableCell14;
        private XRTableCell tableCell137;
        private XRTableCell tableCell138;
        private XRTableCell tableCellServiceFooterPayout;
        private XRTableCell tableCellServiceFooterPayouts;
        private XRTableCell tableCellServiceFooterBalance;
        /// <summary>
        /// Declared with Detail1 and table9; like every DetailReportBand, it prints nothing unless
        /// its data member or data source yields rows.
        /// </summary>
        private DetailReportBand servicesPayoutDetailReport;
        private DetailBand Detail1;
        private XRTable table9;
        private XRTableRow tableRow11;
        private XRTableCell tableCell45;
        private XRTableCell tableCell34;
        private XRTableCell tableCell18;
        private XRTableCell tableCell35;
        private XRTableCell tableCell37;
        /// <summary>
        /// CollectionDataSource from the ReportsV2 namespace supplies persistent objects to the
        /// report. The report's rows are whatever objects it is set up to load.
        /// </summary>
        private CollectionDataSource collectionDataSource1;
        /// <summary>
        /// A ReportFooterBand prints once after all rows of its report. Totals placed here
        /// aggregate the whole report or detail report rather than a single group.
        /// </summary>
        private ReportFooterBand ReportFooter;
        private XRTable table38;
        private XRTableRow tableRow37;
        private XRTableCell tableCell131;
        private XRTableCell tableCell77;
        private XRTableCell tableCell144;
        private XRTableCell tableCell150;
        private XRTableCell tableCell151;
        private XRTableCell tableCell152;
        private XRTableCell tableCell153;
        /// <summary>
        /// The retail, special order items, payouts, tips, returns and refunds and deposit credits
        /// detail reports are each declared with header, group header, detail and footer bands and
        /// their tables. Most category headers name their Payout, Payouts and Balance cells after
        /// the category.
        /// </summary>
        private DetailReportBand retailDetailReport;
        private DetailBand Detail2;
        private XRTable table28;
        private XRTableRow tableRow30;
        private XRTableCell tableCell91;
        private XRTableCell tableCell92;
        private XRTableCell tableCell20;
        private XRTableCell tableCell132;
        private XRTableCell tableCell93;
        private XRTableCell tableCell133;
        private XRTableCell tableCell94;
        private ReportHeaderBand ReportHeader6;
        private XRTable table23;
        private XRTableRow tableRow25;
        private XRTableCell tableCell75;
        private XRTableCell tableCellRetailHeaderPayout;
        private XRTableCell tableCellRetailHeaderPayouts;
        private XRTableCell tableCellRetailHeaderBalance;
        private GroupHeaderBand GroupHeader9;
        private XRTable table27;
        private XRTableRow tableRow29;
        private XRTableCell tableCell87;
        private XRTableCell tableCell88;
        private XRTableCell tableCell19;
        private XRTableCell tableCell105;
        private XRTableCell tableCell89;
        private XRTableCell tableCell106;
        private XRTableCell tableCell90;
        private ReportFooterBand ReportFooter1;
        private XRTable table31;
        private XRTableRow tableRow33;
        private XRTableCell tableCell134;
        private XRTableCell tableCell179;
        private XRTableCell tableCell180;
        private XRTableCell tableCell181;
        private XRTableCell tableCell182;
        private XRTableCell tableCell183;
        private XRTableCell tableCell184;
        private GroupHeaderBand GroupHeader10;
        private XRTable table4;
        private XRTableRow tableRow36;
        private XRTableCell tableCell113;
        private XRTableCell tableCell114;
        private GroupFooterBand GroupFooter9;
        private XRTable table25;
        private XRTableRow tableRow27;
        private XRTableCell tableCell80;
        private XRTableCell tableCell81;
        private XRTableCell tableCell82;
        private XRTableCell tableCell102;
        private XRTableCell tableCell103;
        private XRTableCell tableCell104;
        private XRTableCell tableCell107;
        /// <summary>
        /// Declared with Detail3, a ReportHeader, GroupHeader8 and ReportFooter6. Each of those has
        /// its own table and row fields.
        /// </summary>
        private DetailReportBand specialOrderItemsDetailReport;
        private DetailBand Detail3;
        private XRTable table29;
        private XRTableRow tableRow31;
        private XRTableCell tableCell95;
        private XRTableCell tableCell96;
        private XRTableCell tableCell97;
        private XRTableCell tableCell98;
        private XRTableCell tableCell192;
        private XRTableCell tableCell193;
        private XRTableCell tableCell194;
        private ReportHeaderBand ReportHeader5;
        private XRTable table21;
        private XRTableRow tableRow23;
        private XRTableCell tableCell71;
        private XRTableCell tableCellSpecialOrdersHeaderPayout;
        private XRTableCell tableCellSpecialOrdersHeaderPayouts;
        private XRTableCell tableCellSpecialOrdersHeaderBalance;
        private GroupHeaderBand GroupHeader8;
        private XRTable table26;
        private XRTableRow tableRow28;
        private XRTableCell tableCell83;
        private XRTableCell tableCell84;
        private XRTableCell tableCell85;
        private XRTableCell tableCell86;
        private XRTableCell tableCell185;
        private XRTableCell tableCell186;
        private XRTableCell tableCell187;
        private ReportFooterBand ReportFooter6;
        private XRTable table32;
        private XRTableRow tableRow34;
        private XRTableCell tableCell108;
        private XRTableCell tableCell109;
        private XRTableCell tableCell110;
        private XRTableCell tableCell188;
        private XRTableCell tableCell189;
        private XRTableCell tableCell190;
        private XRTableCell tableCell191;
        /// <summary>
        /// Declared with Detail4, ReportHeader2, ReportFooter2 and two group headers.
        /// ReportHeader2's table8 has two declared rows, tableRow6 and tableRow10.
        /// </summary>
        private DetailReportBand payoutsDetailReport;
        private DetailBand Detail4;
        private XRTable table6;
        private XRTableRow tableRow8;
        private XRTableCell tableCell31;
        private XRTableCell tableCell26;
        private ReportHeaderBand ReportHeader2;
        private XRTable table8;
        private XRTableRow tableRow6;
        private XRTableCell tableCell10;
        private XRTableRow tableRow10;
        private XRTableCell tableCell30;
        private XRTableCell tableCell32;
        private XRTableCell tableCell66;
        private ReportFooterBand ReportFooter2;
        private XRTable table7;
        private XRTableRow tableRow9;
        private XRTableCell tableCell27;
        private XRTableCell tableCell28;
        private XRTableCell tableCell29;
        private GroupHeaderBand GroupHeader2;
        private XRTable table39;
        private XRTableRow tableRow41;
        private XRTableCell tableCell154;
        private XRTableCell tableCell156;
        private XRTableCell tableCell159;
        private XRTableCell tableCell160;
        private GroupHeaderBand GroupHeader12;
        private XRTable table2;
        private XRTableRow tableRow2;
        private XRTableCell tableCell5;
        private XRTableCell tableCell6;
        private XRTableCell tableCell24;
        private XRTableCell tableCell111;
        /// <summary>
        /// Named controls here, such as tableCellTipsHeaderPayout, can be reached by field name.
        /// Numbered cells such as tableCell54 carry no role in their name.
        /// </summary>
        private DetailReportBand tipsDetailReport;
        private DetailBand Detail5;
        private XRTable table16;
        private XRTableRow tableRow18;
        private XRTableCell tableCell54;
        private XRTableCell tableCell33;
        private XRTableCell tableCell55;
        private XRTableCell tableCell120;
        private XRTableCell tableCell125;
        private XRTableCell tableCell112;
        private XRTableCell tableCell56;
        private ReportHeaderBand ReportHeader3;
        private XRTable table13;
        private XRTableRow tableRow15;
        private XRTableCell tableCell46;
        private XRTableCell tableCellTipsHeaderPayout;
        private XRTableCell tableCellTipsHeaderPayouts;
        private XRTableCell tableCellTipsHeaderBalance;
        private GroupHeaderBand GroupHeader5;
        private XRTable table14;
        private XRTableRow tableRow16;
        private XRTableCell tableCell48;
        private XRTableCell tableCell25;
        private XRTableCell tableCell49;
        private XRTableCell tableCell119;
        private XRTableCell tableCell74;
        private XRTableCell tableCell79;
        private XRTableCell tableCell50;
        private ReportFooterBand ReportFooter4;
        private XRTable table15;
        private XRTableRow tableRow17;
        private XRTableCell tableCell51;
        private XRTableCell tableCell123;
        private XRTableCell tableCell52;
        private XRTableCell tableCell53;
        private XRTableCell tableCell118;
        /// <summary>
        /// DetailReport7 is declared with Detail7 and table34 only, with no header, group header or
        /// footer band beside it.
        /// </summary>
        private DetailReportBand DetailReport7;
        private DetailBand Detail7;
        private XRTable table34;
        private XRTableRow tableRow7;
        private XRTableCell tableCell115;
        private XRTableCell tableCell116;
        private XRTableCell tableCell117;
        private XRTableCell tableCell148;
        private XRTableCell tableCell149;
        /// <summary>
        /// Returns and refunds name their header cells Payback and Paybacks, where the other
        /// categories use Payout and Payouts. Code that finds these cells by name must use these
        /// spellings.
        /// </summary>
        private DetailReportBand returnsRefundsDetailReport;
        private DetailBand Detail6;
        private XRTable table30;
        private XRTableRow tableRow32;
        private XRTableCell tableCell99;
        private XRTableCell tableCell100;
        private XRTableCell tableCell157;
        private XRTableCell tableCell208;
        private XRTableCell tableCell209;
        private XRTableCell tableCell128;
        private XRTableCell tableCell101;
        private GroupHeaderBand GroupHeader6;
        private XRTable table11;
        private XRTableRow tableRow13;
        private XRTableCell tableCell39;
        private XRTableCell tableCell40;
        private XRTableCell tableCell155;
        private XRTableCell tableCell206;
        private XRTableCell tableCell207;
        private XRTableCell tableCell127;
        private XRTableCell tableCell42;
        private ReportHeaderBand ReportHeader1;
        private XRTable table10;
        private XRTableRow tableRow12;
        private XRTableCell tableCell36;
        private XRTableCell tableCellRefundsHeaderPayback;
        private XRTableCell tableCellRefundsHeaderPaybacks;
        private XRTableCell tableCellRefundsHeaderBalance;
        private ReportFooterBand ReportFooter3;
        private XRTable table12;
        private XRTableRow tableRow14;
        private XRTableCell tableCell41;
        private XRTableCell tableCell43;
        private XRTableCell tableCell210;
        private XRTableCell tableCell211;
        private XRTableCell tableCell212;
        private XRTableCell tableCell213;
        private XRTableCell tableCell214;
        /// <summary>
        /// Declared with Detail8, ReportHeader4, GroupHeader7 and ReportFooter5. Their tables carry
        /// more cell fields than most other categories.
        /// </summary>
        private DetailReportBand depositCreditsDetailReport;
        private DetailBand Detail8;
        private XRTable table20;
        private XRTableRow tableRow22;
        private XRTableCell tableCell67;
        private XRTableCell tableCell68;
        private XRTableCell tableCell69;
        private XRTableCell tableCell172;
        private XRTableCell tableCell168;
        private XRTableCell tableCell169;
        private XRTableCell tableCell170;
        private XRTableCell tableCell70;
        private ReportHeaderBand ReportHeader4;
        private XRTable table17;
        private XRTableRow tableRow19;
        private XRTableCell tableCell57;
        private XRTableCell tableCellDepositsHeaderPayout;
        private XRTableCell tableCellDepositsHeaderPayouts;
        private XRTableCell tableCellDepositsHeaderBalance;
        private GroupHeaderBand GroupHeader7;
        private XRTable table18;
        private XRTableRow tableRow20;
        private XRTableCell tableCell59;
        private XRTableCell tableCell60;
        private XRTableCell tableCell62;
        private XRTableCell tableCell171;
        private XRTableCell tableCell165;
        private XRTableCell tableCell61;
        private XRTableCell tableCell166;
        private XRTableCell tableCell167;
        private ReportFooterBand ReportFooter5;
        private XRTable table41;
        private XRTableRow tableRow45;
        private XRTableCell tableCell173;
        private XRTableCell tableCell122;
        private XRTableCell tableCell174;
        private XRTableCell tableCell175;
        private XRTableCell tableCell176;
        private XRTableCell tableCell177;
        private XRTableCell tableCell178;
        /// <summary>
        /// An XRControlStyle applies to every control whose style name points to it. Editing one
        /// style changes all those controls together, and renaming it detaches them.
        /// </summary>
        private XRControlStyle DetailReport_ReportHeader;
        /// <summary>
        /// Declared with Detail and table40, next to the page footer and the shared styles.
        /// </summary>
        private DetailReportBand DetailReport;
        private DetailBand Detail;
        private XRTable table40;
        /// <summary>
        /// A PageFooterBand prints at the bottom of every page, unlike the report footers, which
        /// print once per report.
        /// </summary>
        private PageFooterBand PageFooter;
        private XRTableRow tableRow44;
        private XRTableCell tableCell158;
        private XRTableCell tableCell161;
        private XRTableCell tableCell162;
        private XRTableCell tableCell163;
        private XRTableCell tableCell164;
        /// <summary>
        /// pictureBox1 is the only picture control declared in the report.
        /// </summary>
        private XRPictureBox pictureBox1;
        /// <summary>
        /// These named styles are declared together. The Odd and Even detail styles are the pair
        /// XtraReports can alternate between on successive detail rows.
        /// </summary>
        private XRControlStyle Report_Title;
        private XRControlStyle Report_Subtitle_DateRange;
        private XRControlStyle Table_GroupHeader;
        private XRControlStyle Table_Detail_Odd;
        private XRControlStyle Table_Detail_Even;
        private XRControlStyle Table_Detail;
        private XRControlStyle GroupHeader_Title;
        private XRControlStyle Table_GroupFooter;
        private XRControlStyle Table_ReportFooter;
        private XRControlStyle Subreport_Title;
        /// <summary>
        /// An XRPageInfo shows a page number, a page count or the current date and time, depending
        /// on its PageInfo setting.
        /// </summary>
        private XRPageInfo pageInfo2;
        private XRControlStyle GroupHeader_Subtitle;
        /// <summary>
        /// Report parameters are reached from filters and expressions by name, written as ?name.
        /// Renaming one breaks every expression that refers to its old name.
        /// </summary>
        private DevExpress.XtraReports.Parameters.Parameter startDate;
        private DevExpress.XtraReports.Parameters.Parameter endDate;
        /// <summary>
        /// showZeroCommissions, showDetail, showMoreDetail, servicesGroupByValue and listPayouts
        /// are separate parameters, so each value can be set on its own.
        /// </summary>
        private DevExpress.XtraReports.Parameters.Parameter showZeroCommissions;
        private DevExpress.XtraReports.Parameters.Parameter showDetail;
        private DevExpress.XtraReports.Parameters.Parameter showMoreDetail;
        private DevExpress.XtraReports.Parameters.Parameter servicesGroupByValue;
        private DevExpress.XtraReports.Parameters.Parameter listPayouts;
        /// <summary>
        /// The employees parameter is declared as a single Parameter field. Whether it takes one
        /// value or several depends on how it is configured.
        /// </summary>
        private DevExpress.XtraReports.Parameters.Parameter employees;
        private XRPageInfo pageInfo1;
        /// <summary>
        /// GroupFooter1 is declared without any controls beside it. GroupHeader3 follows with
        /// table19.
        /// </summary>
        private GroupFooterBand GroupFooter1;
        private GroupHeaderBand GroupHeader3;
        private XRTable table19;
        private XRTableRow tableRow21;
        private XRTableCell tableCell63;
        private XRTableCell tableCell64;
        private XRTableCell tableCell195;
        private XRTableCell tableCell65;
        /// <summary>
        /// Declared with Detail9 and ReportFooter7. ReportFooter7's table33 has three declared
        /// rows, each pairing a numbered cell with a named Footer cell.
        /// </summary>
        private DetailReportBand DetailReport1;
        private DetailBand Detail9;
        /// <summary>
        /// tableCellFooterPayout, tableCellFooterPayouts and tableCellFooterBalance sit in
        /// tableRow35, tableRow38 and tableRow39 respectively. Each is named like a cell in
        /// GroupHeader11's table1.
        /// </summary>
        private ReportFooterBand ReportFooter7;
        private XRTable table33;
        private XRTableRow tableRow35;
        private XRTableCell tableCell197;
        private XRTableCell tableCellFooterPayout;
        private XRTableRow tableRow38;
        private XRTableCell tableCell72;
        private XRTableCell tableCellFooterPayouts;
        private XRTableRow tableRow39;
        private XRTableCell tableCell124;
        private XRTableCell tableCellFooterBalance;
        /// <summary>
        /// tableCellHeaderPayout, tableCellHeaderPayouts and tableCellHeaderBalance share one row,
        /// tableRow42, while their Footer namesakes in table33 are split over three rows.
        /// </summary>
        private GroupHeaderBand GroupHeader11;
        private XRTable table1;
        private XRTableRow tableRow42;
        private XRTableCell tableCell58;
        private XRTableCell tableCellHeaderPayout;
        private XRTableCell tableCellHeaderPayouts;
        private XRTableCell tableCellHeaderBalance;
        /// <summary>
        /// ViewDataSource reads only the properties listed in it rather than whole objects. It is a
        /// second data source, separate from collectionDataSource1.
        /// </summary>
        private DevExpress.Persistent.Base.ReportsV2.ViewDataSource viewDataSourceEmployeesParam;
        /// <summary>
        /// commissionValue is declared apart from the other parameters but is reached by name in
        /// the same way.
        /// </summary>
        private DevExpress.XtraReports.Parameters.Parameter commissionValue;

        /// <summary>
        /// Creates the report in a fixed order: InitializeComponent runs before any caller gets the
        /// instance. Any member that reads the band or cell fields depends on that call having set
        /// them.
        /// </summary>
        public CommissionsReport() {
            // Without this call every field above stays null, and the report has no bands or
            // parameters to print or fill.
            InitializeComponent();
        }

        /// <summary>
        /// Standard dispose pattern. A true argument means an explicit Dispose call, and false
        /// means finalization, when other managed objects must not be touched.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Both checks are needed. During finalization the container may already be collected,
            // and on an explicit call it may never have been created.
            if (disposing && components != null) {
                components.Dispose();
            }
            // Runs on both paths so XtraReport releases its own bands, data and resources whether
            // or not the container existed.
            base.Dispose(disposing);
        }
    }
}
