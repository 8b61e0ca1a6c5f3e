/*
 * Builds a fixed, printable DevExpress report of database connection instructions. The top margin
 * holds a logo and a title. The report header shows the server name, authentication type, username
 * and password. The detail band holds instruction sections and troubleshooting text, split across
 * pages by page breaks. The footer shows "Page X of Y".
 */
namespace ZalnoRo.ControlPanel.Reports
{
    using System;
    using System.Drawing;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraReports.UI;

    public class EnhancedConnectionsInstructionsReport : XtraReport
    {
        private System.ComponentModel.IContainer components;
        private DetailBand Detail;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;
        private XRPictureBox xrPictureBox1;
        private ReportHeaderBand ReportHeader;
        private XRLabel xrLabel1;
        /// <summary>
        /// Hidden from the parameter prompt, so values must be assigned in code before the report
        /// renders.
        /// </summary>
        private DevExpress.XtraReports.Parameters.Parameter parameterServerName;
        private DevExpress.XtraReports.Parameters.Parameter parameterUsername;
        private DevExpress.XtraReports.Parameters.Parameter parameterPassword;
        private XRLabel xrLabel2;
        private XRLabel xrLabel3;
        private XRLabel xrLabel4;
        private XRLabel xrLabel9;
        private XRLabel xrLabel5;
        private XRLabel xrLabel6;
        private XRLabel xrLabel7;
        private XRLabel xrLabel8;
        private XRLabel xrLabel11;
        private XRLabel xrLabel10;
        private XRLabel xrLabel13;
        private XRLabel xrLabel12;
        private XRLabel xrLabel16;
        private XRLabel xrLabel14;
        private XRLabel xrLabel15;
        private XRLabel xrLabel18;
        private XRLabel xrLabel17;
        /// <summary>
        /// Page breaks at heights 250.6, 379.2 and 509.3 in the detail band put each instruction
        /// group on its own page.
        /// </summary>
        private XRPageBreak xrPageBreak2;
        private XRLabel xrLabel22;
        private XRLabel xrLabel21;
        private XRLabel xrLabel19;
        private XRLabel xrLabel20;
        private XRPageBreak xrPageBreak1;
        private PageFooterBand PageFooter;
        private XRPageInfo xrPageInfo1;
        private XRLabel xrLabel29;
        private XRLabel xrLabel30;
        private XRLabel xrLabel27;
        private XRLabel xrLabel28;
        private XRLabel xrLabel26;
        private XRLabel xrLabel23;
        private XRLabel xrLabel24;
        private XRLabel xrLabel25;
        private XRPageBreak xrPageBreak3;

        public EnhancedConnectionsInstructionsReport() => InitializeComponent();

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only on explicit disposal, not during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates all controls, adds them to bands, then registers the bands and parameters
        /// between BeginInit and EndInit.
        /// </summary>
        private void InitializeComponent()
        {
            #region Report Layout Configuration

            // Localized texts and images
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(EnhancedConnectionsInstructionsReport));
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();

            // Base report layout settings
            Margins = new DevExpress.Drawing.DXMargins(100F, 100F, 215F, 40F);
            Version = "18.1";

            #region Report Parameters

            parameterServerName = new DevExpress.XtraReports.Parameters.Parameter();
            parameterUsername = new DevExpress.XtraReports.Parameters.Parameter();
            parameterPassword = new DevExpress.XtraReports.Parameters.Parameter();

            // Parameter 1: Server Name
            parameterServerName.Name = "parameterServerName";
            parameterServerName.Visible = false;

            // Parameter 2: Username
            parameterUsername.Name = "parameterUsername";
            parameterUsername.Visible = false;

            // Parameter 3: Password
            parameterPassword.Name = "parameterPassword";
            parameterPassword.Visible = false;

            #endregion

            #region Main Content Labels

            // Main instruction sections

            // Section 1: Allowing connections from outside the network
            xrLabel20 = new XRLabel();
            xrLabel20.Font = new DevExpress.Drawing.DXFont("Segoe UI", 12F, DevExpress.Drawing.DXFontStyle.Bold);
            xrLabel20.LocationFloat = new DevExpress.Utils.PointFloat(12.50134F, 397.9167F);
            xrLabel20.Name = "xrLabel20";
            xrLabel20.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel20.SizeF = new System.Drawing.SizeF(627.4976F, 31.25F);
            xrLabel20.StylePriority.UseFont = false;
            xrLabel20.Text = "Allowing connections from computers outside my network, such as at home or from another studio";

            // Section 2: Outside connection details
            xrLabel19 = new XRLabel();
            xrLabel19.Font = new DevExpress.Drawing.DXFont("Segoe UI", 9.75F);
            xrLabel19.LocationFloat = new DevExpress.Utils.PointFloat(12.50127F, 429.1667F);
            xrLabel19.Multiline = true;
            xrLabel19.Name = "xrLabel19";
            xrLabel19.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel19.SizeF = new System.Drawing.SizeF(627.4974F, 48.87503F);
            xrLabel19.StylePriority.UseFont = false;
            xrLabel19.Text = resources.GetString("xrLabel19.Text");

            // Section 3: Firewall configuration instructions header
            xrLabel18 = new XRLabel();
            xrLabel18.Font = new DevExpress.Drawing.DXFont("Segoe UI", 12F, DevExpress.Drawing.DXFontStyle.Bold);
            xrLabel18.LocationFloat = new DevExpress.Utils.PointFloat(12.50127F, 265.1459F);
            xrLabel18.Name = "xrLabel18";
            xrLabel18.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel18.SizeF = new System.Drawing.SizeF(627.4985F, 31.25F);
            xrLabel18.StylePriority.UseFont = false;
            xrLabel18.Text = "Configuring your firewall for remote connections";

            // Section 4: Firewall configuration details
            xrLabel17 = new XRLabel();
            xrLabel17.Font = new DevExpress.Drawing.DXFont("Segoe UI", 9.75F);
            xrLabel17.LocationFloat = new DevExpress.Utils.PointFloat(12.50121F, 296.3959F);
            xrLabel17.Multiline = true;
            xrLabel17.Name = "xrLabel17";
            xrLabel17.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel17.SizeF = new System.Drawing.SizeF(627.4984F, 48.88F);
            xrLabel17.StylePriority.UseFont = false;
            xrLabel17.Text = resources.GetString("xrLabel17.Text");

            // Section 5: Next steps header
            xrLabel16 = new XRLabel();
            xrLabel16.Font = new DevExpress.Drawing.DXFont("Segoe UI", 12F, DevExpress.Drawing.DXFontStyle.Italic);
            xrLabel16.LocationFloat = new DevExpress.Utils.PointFloat(12.50054F, 10.00001F);
            xrLabel16.Name = "xrLabel16";
            xrLabel16.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel16.SizeF = new System.Drawing.SizeF(627.4987F, 36.45832F);
            xrLabel16.StylePriority.UseFont = false;
            xrLabel16.Text = "What's next...";

            // Section 6: Windows user access details
            xrLabel11 = new XRLabel();
            xrLabel11.Font = new DevExpress.Drawing.DXFont("Segoe UI", 9.75F);
            xrLabel11.LocationFloat = new DevExpress.Utils.PointFloat(12.50095F, 96.45831F);
            xrLabel11.Name = "xrLabel11";
            xrLabel11.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel11.SizeF = new System.Drawing.SizeF(627.4983F, 35.41669F);
            xrLabel11.StylePriority.UseFont = false;
            xrLabel11.Text =
                "There is nothing left for you to do! We've taken care of everything for you. When logging into their Windows Account they will now be able to open RENSATIX Desktop and everything will work as expected.";

            // Section 7: Windows user access instructions header
            xrLabel10 = new XRLabel();
            xrLabel10.Font = new DevExpress.Drawing.DXFont("Segoe UI", 12F, DevExpress.Drawing.DXFontStyle.Bold);
            xrLabel10.LocationFloat = new DevExpress.Utils.PointFloat(12.50054F, 46.45834F);
            xrLabel10.Name = "xrLabel10";
            xrLabel10.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel10.SizeF = new System.Drawing.SizeF(627.4987F, 50F);
            xrLabel10.StylePriority.UseFont = false;
            xrLabel10.Text = "Allowing other Windows Users on this computer to access RENSATIX Desktop";

            // Section 8: Network connection access instructions header
            xrLabel13 = new XRLabel();
            xrLabel13.Font = new DevExpress.Drawing.DXFont("Segoe UI", 12F, DevExpress.Drawing.DXFontStyle.Bold);
            xrLabel13.LocationFloat = new DevExpress.Utils.PointFloat(12.50054F, 142.5F);
            xrLabel13.Name = "xrLabel13";
            xrLabel13.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel13.SizeF = new System.Drawing.SizeF(627.4987F, 31.25F);
            xrLabel13.StylePriority.UseFont = false;
            xrLabel13.Text = "Allowing other computers on my studios network to connect to this database";

            // Section 9: Network connection configuration details
            xrLabel12 = new XRLabel();
            xrLabel12.Font = new DevExpress.Drawing.DXFont("Segoe UI", 9.75F);
            xrLabel12.LocationFloat = new DevExpress.Utils.PointFloat(12.50048F, 173.75F);
            xrLabel12.Multiline = true;
            xrLabel12.Name = "xrLabel12";
            xrLabel12.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel12.SizeF = new System.Drawing.SizeF(627.5F, 48.88F);
            xrLabel12.StylePriority.UseFont = false;
            xrLabel12.Text = resources.GetString("xrLabel12.Text");

            // Section 10: Connection information header
            xrLabel15 = new XRLabel();
            xrLabel15.Font = new DevExpress.Drawing.DXFont("Segoe UI", 12F, DevExpress.Drawing.DXFontStyle.Bold);
            xrLabel15.LocationFloat = new DevExpress.Utils.PointFloat(10.00032F, 60.00001F);
            xrLabel15.Name = "xrLabel15";
            xrLabel15.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel15.SizeF = new System.Drawing.SizeF(629.9998F, 25F);
            xrLabel15.StylePriority.UseFont = false;
            xrLabel15.StylePriority.UseTextAlignment = false;
            xrLabel15.Text = "Your connection information";
            xrLabel15.TextAlignment = TextAlignment.TopLeft;

            #endregion

            #region Connection Parameters Display

            // Connection parameter values on the right
            xrLabel8 = new XRLabel();
            xrLabel8.ExpressionBindings.AddRange(new ExpressionBinding[] {
                new ExpressionBinding("BeforePrint", "Text", "[Parameters.parameterUsername]")
            });
            xrLabel8.Font = new DevExpress.Drawing.DXFont("Consolas", 12F, DevExpress.Drawing.DXFontStyle.Regular,
                DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", (byte)0) });
            xrLabel8.LocationFloat = new DevExpress.Utils.PointFloat(162.084F, 149.5833F);
            xrLabel8.Name = "xrLabel8";
            xrLabel8.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel8.SizeF = new System.Drawing.SizeF(477.9147F, 25F);
            xrLabel8.StylePriority.UseFont = false;
            xrLabel8.Text = "xrLabel8";

            xrLabel7 = new XRLabel();
            xrLabel7.Font = new DevExpress.Drawing.DXFont("Consolas", 12F, DevExpress.Drawing.DXFontStyle.Regular,
                DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", (byte)0) });
            xrLabel7.LocationFloat = new DevExpress.Utils.PointFloat(162.084F, 124.5833F);
            xrLabel7.Name = "xrLabel7";
            xrLabel7.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel7.SizeF = new System.Drawing.SizeF(477.9147F, 25.00001F);
            xrLabel7.StylePriority.UseFont = false;
            xrLabel7.Text = "SQL Server Authentication";

            xrLabel6 = new XRLabel();
            xrLabel6.Font = new DevExpress.Drawing.DXFont("Consolas", 12F, DevExpress.Drawing.DXFontStyle.Regular,
                DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", (byte)0) });
            xrLabel6.LocationFloat = new DevExpress.Utils.PointFloat(162.084F, 99.58334F);
            xrLabel6.Name = "xrLabel6";
            xrLabel6.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel6.SizeF = new System.Drawing.SizeF(477.9147F, 25F);
            xrLabel6.StylePriority.UseFont = false;
            xrLabel6.Text = "[Parameters.parameterServerName]";

            xrLabel9 = new XRLabel();
            xrLabel9.ExpressionBindings.AddRange(new ExpressionBinding[] {
                new ExpressionBinding("BeforePrint", "Text", "[Parameters.parameterPassword]")
            });
            xrLabel9.Font = new DevExpress.Drawing.DXFont("Consolas", 12F, DevExpress.Drawing.DXFontStyle.Regular,
                DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", (byte)0) });
            xrLabel9.LocationFloat = new DevExpress.Utils.PointFloat(162.084F, 174.5833F);
            xrLabel9.Name = "xrLabel9";
            xrLabel9.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel9.SizeF = new System.Drawing.SizeF(477.9147F, 25F);
            xrLabel9.StylePriority.UseFont = false;
            xrLabel9.Text = "xrLabel9";

            // Connection parameter captions on the left
            xrLabel2 = new XRLabel();
            xrLabel2.Font = new DevExpress.Drawing.DXFont("Consolas", 12F, DevExpress.Drawing.DXFontStyle.Regular,
                DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", (byte)0) });
            xrLabel2.LocationFloat = new DevExpress.Utils.PointFloat(10.00074F, 99.58334F);
            xrLabel2.Name = "xrLabel2";
            xrLabel2.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel2.SizeF = new System.Drawing.SizeF(152.0833F, 25F);
            xrLabel2.StylePriority.UseFont = false;
            xrLabel2.Text = "Server Name:";

            xrLabel3 = new XRLabel();
            xrLabel3.Font = new DevExpress.Drawing.DXFont("Consolas", 12F, DevExpress.Drawing.DXFontStyle.Regular,
                DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", (byte)0) });
            xrLabel3.LocationFloat = new DevExpress.Utils.PointFloat(10.00074F, 124.5833F);
            xrLabel3.Name = "xrLabel3";
            xrLabel3.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel3.SizeF = new System.Drawing.SizeF(152.0833F, 25.00001F);
            xrLabel3.StylePriority.UseFont = false;
            xrLabel3.Text = "Authentication:";

            xrLabel4 = new XRLabel();
            xrLabel4.Font = new DevExpress.Drawing.DXFont("Consolas", 12F, DevExpress.Drawing.DXFontStyle.Regular,
                DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", (byte)0) });
            xrLabel4.LocationFloat = new DevExpress.Utils.PointFloat(10.00074F, 149.5833F);
            xrLabel4.Name = "xrLabel4";
            xrLabel4.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel4.SizeF = new System.Drawing.SizeF(152.0833F, 25F);
            xrLabel4.StylePriority.UseFont = false;
            xrLabel4.Text = "Username:";

            xrLabel5 = new XRLabel();
            xrLabel5.Font = new DevExpress.Drawing.DXFont("Consolas", 12F, DevExpress.Drawing.DXFontStyle.Regular,
                DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] { new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", (byte)0) });
            xrLabel5.LocationFloat = new DevExpress.Utils.PointFloat(10.00074F, 174.5833F);
            xrLabel5.Name = "xrLabel5";
            xrLabel5.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel5.SizeF = new System.Drawing.SizeF(152.0833F, 25F);
            xrLabel5.StylePriority.UseFont = false;
            xrLabel5.Text = "Password:";

            // Connection clarification
            xrLabel14 = new XRLabel();
            xrLabel14.Font = new DevExpress.Drawing.DXFont("Segoe UI", 12F);
            xrLabel14.LocationFloat = new DevExpress.Utils.PointFloat(12.49971F, 10.00001F);
            xrLabel14.Name = "xrLabel14";
            xrLabel14.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel14.SizeF = new System.Drawing.SizeF(627.4999F, 36.45832F);
            xrLabel14.StylePriority.UseFont = false;
            xrLabel14.StylePriority.UseTextAlignment = false;
            xrLabel14.Text =
                "Please print and/or export this page for your records as it contains personalized information about your RENSATIX Desktop Database.";
            xrLabel14.TextAlignment = TextAlignment.TopLeft;

            #endregion

            #region Brand Assets and Resources

            // Logo from the report resources
            xrPictureBox1 = new XRPictureBox();
            xrPictureBox1.Image = ((Image)(resources.GetObject("xrPictureBox1.Image")));
            xrPictureBox1.ImageAlignment = ImageAlignment.MiddleCenter;
            xrPictureBox1.LocationFloat = new DevExpress.Utils.PointFloat(12.5F, 10.00001F);
            xrPictureBox1.Name = "xrPictureBox1";
            xrPictureBox1.SizeF = new System.Drawing.SizeF(627.4996F, 131.6667F);

            xrLabel1 = new XRLabel();
            xrLabel1.Font = new DevExpress.Drawing.DXFont("Segoe UI", 16F);
            xrLabel1.LocationFloat = new DevExpress.Utils.PointFloat(12.50013F, 141.6667F);
            xrLabel1.Name = "xrLabel1";
            xrLabel1.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel1.SizeF = new System.Drawing.SizeF(627.4995F, 44.16664F);
            xrLabel1.StylePriority.UseFont = false;
            xrLabel1.StylePriority.UseTextAlignment = false;
            xrLabel1.Text = "Enhanced Connection Instructions";
            xrLabel1.TextAlignment = TextAlignment.TopCenter;

            #endregion

            #region Troubleshooting

            xrLabel26 = new XRLabel();
            xrLabel26.Font = new DevExpress.Drawing.DXFont("Segoe UI", 12F, DevExpress.Drawing.DXFontStyle.Bold);
            xrLabel26.LocationFloat = new DevExpress.Utils.PointFloat(12.50134F, 525.9167F);
            xrLabel26.Name = "xrLabel26";
            xrLabel26.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel26.SizeF = new System.Drawing.SizeF(627.4976F, 31.25F);
            xrLabel26.StylePriority.UseFont = false;
            xrLabel26.Text = "TROUBLESHOOTING";

            // Connections from inside the studio
            xrLabel23 = new XRLabel();
            xrLabel23.Font = new DevExpress.Drawing.DXFont("Segoe UI", 12F, DevExpress.Drawing.DXFontStyle.Bold);
            xrLabel23.LocationFloat = new DevExpress.Utils.PointFloat(12.50134F, 574.9584F);
            xrLabel23.Name = "xrLabel23";
            xrLabel23.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel23.SizeF = new System.Drawing.SizeF(627.4995F, 31.25F);
            xrLabel23.StylePriority.UseFont = false;
            xrLabel23.Text = "I can't connect from an Add-on PC that is located inside my studio using the server name located on the top of this sheet";

            xrLabel24 = new XRLabel();
            xrLabel24.Font = new DevExpress.Drawing.DXFont("Segoe UI", 9.75F);
            xrLabel24.LocationFloat = new DevExpress.Utils.PointFloat(12.50127F, 606.2083F);
            xrLabel24.Multiline = true;
            xrLabel24.Name = "xrLabel24";
            xrLabel24.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel24.SizeF = new System.Drawing.SizeF(627.4993F, 48.875F);
            xrLabel24.StylePriority.UseFont = false;
            xrLabel24.Text = resources.GetString("xrLabel24.Text");

            // Connections by IP address or dynamic hostname
            xrLabel28 = new XRLabel();
            xrLabel28.Font = new DevExpress.Drawing.DXFont("Segoe UI", 12F, DevExpress.Drawing.DXFontStyle.Bold);
            xrLabel28.LocationFloat = new DevExpress.Utils.PointFloat(12.50165F, 668.2083F);
            xrLabel28.Name = "xrLabel28";
            xrLabel28.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel28.SizeF = new System.Drawing.SizeF(627.4995F, 31.25F);
            xrLabel28.StylePriority.UseFont = false;
            xrLabel28.Text = "I can't connect from an Add-on PC using my IP address or dynamic hostname";

            xrLabel27 = new XRLabel();
            xrLabel27.Font = new DevExpress.Drawing.DXFont("Segoe UI", 9.75F);
            xrLabel27.LocationFloat = new DevExpress.Utils.PointFloat(12.50159F, 699.4583F);
            xrLabel27.Multiline = true;
            xrLabel27.Name = "xrLabel27";
            xrLabel27.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel27.SizeF = new System.Drawing.SizeF(627.4993F, 72.70837F);
            xrLabel27.StylePriority.UseFont = false;
            xrLabel27.Text = resources.GetString("xrLabel27.Text");

            // Connections that stopped working
            xrLabel29 = new XRLabel();
            xrLabel29.Font = new DevExpress.Drawing.DXFont("Segoe UI", 12F, DevExpress.Drawing.DXFontStyle.Bold);
            xrLabel29.LocationFloat = new DevExpress.Utils.PointFloat(10.00007F, 791.1876F);
            xrLabel29.Name = "xrLabel29";
            xrLabel29.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel29.SizeF = new System.Drawing.SizeF(630.0019F, 31.25F);
            xrLabel29.StylePriority.UseFont = false;
            xrLabel29.Text = "Everything used to work, and now it doesn't";

            xrLabel30 = new XRLabel();
            xrLabel30.Font = new DevExpress.Drawing.DXFont("Segoe UI", 9.75F);
            xrLabel30.LocationFloat = new DevExpress.Utils.PointFloat(10.00001F, 822.4376F);
            xrLabel30.Multiline = true;
            xrLabel30.Name = "xrLabel30";
            xrLabel30.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel30.SizeF = new System.Drawing.SizeF(630.0015F, 72.70837F);
            xrLabel30.StylePriority.UseFont = false;
            xrLabel30.Text = resources.GetString("xrLabel30.Text");

            #endregion

            #region Page Navigation and Section Breaks

            // Page navigation indicators
            xrLabel25 = new XRLabel();
            xrLabel25.Font = new DevExpress.Drawing.DXFont("Segoe UI", 9.75F, DevExpress.Drawing.DXFontStyle.Italic);
            xrLabel25.LocationFloat = new DevExpress.Utils.PointFloat(10.00032F, 492.75F);
            xrLabel25.Multiline = true;
            xrLabel25.Name = "xrLabel25";
            xrLabel25.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel25.SizeF = new System.Drawing.SizeF(629.9985F, 16.5834F);
            xrLabel25.StylePriority.UseFont = false;
            xrLabel25.Text = "Continued on next page...";

            xrLabel22 = new XRLabel();
            xrLabel22.Font = new DevExpress.Drawing.DXFont("Segoe UI", 9.75F, DevExpress.Drawing.DXFontStyle.Italic);
            xrLabel22.LocationFloat = new DevExpress.Utils.PointFloat(10.00001F, 362.5832F);
            xrLabel22.Multiline = true;
            xrLabel22.Name = "xrLabel22";
            xrLabel22.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel22.SizeF = new System.Drawing.SizeF(630.0007F, 16.58337F);
            xrLabel22.StylePriority.UseFont = false;
            xrLabel22.Text = "Continued on next page...";

            xrLabel21 = new XRLabel();
            xrLabel21.Font = new DevExpress.Drawing.DXFont("Segoe UI", 9.75F, DevExpress.Drawing.DXFontStyle.Italic);
            xrLabel21.LocationFloat = new DevExpress.Utils.PointFloat(12.50127F, 234.0625F);
            xrLabel21.Multiline = true;
            xrLabel21.Name = "xrLabel21";
            xrLabel21.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel21.SizeF = new System.Drawing.SizeF(627.4984F, 16.58337F);
            xrLabel21.StylePriority.UseFont = false;
            xrLabel21.Text = "Continued on next page...";

            // Section break controls for multi-page formatting
            xrPageBreak1 = new XRPageBreak();
            xrPageBreak1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 250.6458F);
            xrPageBreak1.Name = "xrPageBreak1";

            xrPageBreak2 = new XRPageBreak();
            xrPageBreak2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 379.1666F);
            xrPageBreak2.Name = "xrPageBreak2";

            xrPageBreak3 = new XRPageBreak();
            xrPageBreak3.LocationFloat = new DevExpress.Utils.PointFloat(0F, 509.3333F);
            xrPageBreak3.Name = "xrPageBreak3";

            #endregion

            // Page information display
            xrPageInfo1 = new XRPageInfo();
            xrPageInfo1.Font = new DevExpress.Drawing.DXFont("Segoe UI", 9.75F);
            xrPageInfo1.LocationFloat = new DevExpress.Utils.PointFloat(539.9996F, 9.999974F);
            xrPageInfo1.Name = "xrPageInfo1";
            xrPageInfo1.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrPageInfo1.SizeF = new System.Drawing.SizeF(100F, 23F);
            xrPageInfo1.StylePriority.UseFont = false;
            xrPageInfo1.StylePriority.UseTextAlignment = false;
            xrPageInfo1.TextAlignment = TextAlignment.TopRight;
            xrPageInfo1.TextFormatString = "Page {0} of {1}";

            #region Band Definitions

            // Detail Band: Main instructions and troubleshooting
            Detail = new DetailBand();
            Detail.Controls.AddRange(new XRControl[] {
                xrLabel29, xrLabel30, xrLabel27, xrLabel28, xrLabel26,
                xrLabel23, xrLabel24, xrLabel25, xrPageBreak3,
                xrPageBreak2, xrLabel22, xrLabel21, xrLabel19, xrLabel20,
                xrPageBreak1, xrLabel16, xrLabel11, xrLabel10, xrLabel13,
                xrLabel12, xrLabel18, xrLabel17
            });
            Detail.HeightF = 988.4167F;
            Detail.Name = "Detail";
            Detail.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            Detail.StylePriority.UseFont = false;
            Detail.TextAlignment = TextAlignment.TopLeft;

            // Top Margin Band: Header with logo and title
            TopMargin = new TopMarginBand();
            TopMargin.Controls.AddRange(new XRControl[] { xrPictureBox1, xrLabel1 });
            TopMargin.HeightF = 215F;
            TopMargin.Name = "TopMargin";
            TopMargin.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            TopMargin.TextAlignment = TextAlignment.TopLeft;

            // Bottom Margin Band
            BottomMargin = new BottomMarginBand();
            BottomMargin.HeightF = 40F;
            BottomMargin.Name = "BottomMargin";
            BottomMargin.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            BottomMargin.TextAlignment = TextAlignment.TopLeft;

            // Report Header Band: Connection parameters
            ReportHeader = new ReportHeaderBand();
            ReportHeader.Controls.AddRange(new XRControl[] {
                xrLabel15, xrLabel9, xrLabel2, xrLabel3, xrLabel4, xrLabel5, xrLabel6, xrLabel7, xrLabel8, xrLabel14
            });
            ReportHeader.Font = new DevExpress.Drawing.DXFont("Calibri", 9.75F);
            ReportHeader.HeightF = 199.5833F;
            ReportHeader.Name = "ReportHeader";
            ReportHeader.StylePriority.UseFont = false;

            // Page Footer Band
            PageFooter = new PageFooterBand();
            PageFooter.Controls.AddRange(new XRControl[] { xrPageInfo1 });
            PageFooter.HeightF = 49.16674F;
            PageFooter.Name = "PageFooter";

            #endregion

            Bands.AddRange(new Band[] { Detail, TopMargin, BottomMargin, ReportHeader, PageFooter });
            Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] { parameterServerName, parameterUsername, parameterPassword });
            ((System.ComponentModel.ISupportInitialize)this).EndInit();

            #endregion

        }
    }
}
