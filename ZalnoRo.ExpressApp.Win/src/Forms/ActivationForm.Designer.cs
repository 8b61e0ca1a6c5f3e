using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalnoRo.ExpressApp.Win.Properties;

namespace ZalnoRo.ExpressApp.Win.Forms
{
    partial class ActivationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.LabelControl labelControl19;
        private DevExpress.XtraEditors.TextEdit textEditTrialEmail;
        private DevExpress.XtraEditors.TextEdit textEditTrialCompany;
        private DevExpress.XtraEditors.TextEdit textEditTrialPhoneNumber;
        private DevExpress.XtraEditors.TextEdit textEditTrialName;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControlLogin;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControlLogout;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private System.Windows.Forms.PictureBox PictureLogo;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxValidationProvider1;
        private DevExpress.XtraEditors.PictureEdit pictureEditProfile;
        private DevExpress.XtraEditors.LabelControl labelControlProfileName;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControlActivateTrial;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControlOrder;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControlReadOnlyMode;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule1 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule2 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule3 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule4 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationForm));
            labelControl19 = new DevExpress.XtraEditors.LabelControl();
            textEditTrialEmail = new DevExpress.XtraEditors.TextEdit();
            textEditTrialCompany = new DevExpress.XtraEditors.TextEdit();
            textEditTrialName = new DevExpress.XtraEditors.TextEdit();
            textEditTrialPhoneNumber = new DevExpress.XtraEditors.TextEdit();
            PictureLogo = new System.Windows.Forms.PictureBox();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            hyperlinkLabelControlLogout = new DevExpress.XtraEditors.HyperlinkLabelControl();
            hyperlinkLabelControlLogin = new DevExpress.XtraEditors.HyperlinkLabelControl();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            dxValidationProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(components);
            pictureEditProfile = new DevExpress.XtraEditors.PictureEdit();
            labelControlProfileName = new DevExpress.XtraEditors.LabelControl();
            labelControl5 = new DevExpress.XtraEditors.LabelControl();
            hyperlinkLabelControlActivateTrial = new DevExpress.XtraEditors.HyperlinkLabelControl();
            hyperlinkLabelControlOrder = new DevExpress.XtraEditors.HyperlinkLabelControl();
            labelControl6 = new DevExpress.XtraEditors.LabelControl();
            labelControl7 = new DevExpress.XtraEditors.LabelControl();
            labelControl8 = new DevExpress.XtraEditors.LabelControl();
            labelControl9 = new DevExpress.XtraEditors.LabelControl();
            hyperlinkLabelControlReadOnlyMode = new DevExpress.XtraEditors.HyperlinkLabelControl();
            ((System.ComponentModel.ISupportInitialize)(textEditTrialEmail.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(textEditTrialCompany.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(textEditTrialName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(textEditTrialPhoneNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PictureLogo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dxValidationProvider1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureEditProfile.Properties).BeginInit();
            SuspendLayout();
            //
            // labelControl19
            //
            labelControl19.AllowHtmlString = true;
            labelControl19.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelControl19.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            labelControl19.Appearance.Options.UseFont = true;
            labelControl19.Appearance.Options.UseTextOptions = true;
            labelControl19.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            labelControl19.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            labelControl19.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            labelControl19.Location = new System.Drawing.Point(89, 12);
            labelControl19.Name = "labelControl19";
            labelControl19.Size = new System.Drawing.Size(349, 0);
            labelControl19.TabIndex = 13;
            //
            // textEditTrialEmail
            //
            textEditTrialEmail.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            textEditTrialEmail.Location = new System.Drawing.Point(124, 358);
            textEditTrialEmail.Name = "textEditTrialEmail";
            textEditTrialEmail.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            textEditTrialEmail.Properties.Appearance.Options.UseFont = true;
            textEditTrialEmail.Properties.NullValuePrompt = "Email";
            textEditTrialEmail.Properties.NullValuePromptShowForEmptyValue = true;
            textEditTrialEmail.Properties.ShowNullValuePromptWhenFocused = true;
            textEditTrialEmail.Size = new System.Drawing.Size(132, 24);
            textEditTrialEmail.TabIndex = 7;
            conditionValidationRule1.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
            conditionValidationRule1.ErrorText = "This value is not valid";
            dxValidationProvider1.SetValidationRule(textEditTrialEmail, conditionValidationRule1);
            //
            // textEditTrialCompany
            //
            textEditTrialCompany.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            textEditTrialCompany.Location = new System.Drawing.Point(325, 358);
            textEditTrialCompany.Name = "textEditTrialCompany";
            textEditTrialCompany.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            textEditTrialCompany.Properties.Appearance.Options.UseFont = true;
            textEditTrialCompany.Properties.NullValuePrompt = "Company";
            textEditTrialCompany.Properties.NullValuePromptShowForEmptyValue = true;
            textEditTrialCompany.Properties.ShowNullValuePromptWhenFocused = true;
            textEditTrialCompany.Size = new System.Drawing.Size(132, 24);
            textEditTrialCompany.TabIndex = 8;
            conditionValidationRule2.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
            conditionValidationRule2.ErrorText = "This value is not valid";
            dxValidationProvider1.SetValidationRule(textEditTrialCompany, conditionValidationRule2);
            //
            // textEditTrialName
            //
            textEditTrialName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            textEditTrialName.Location = new System.Drawing.Point(124, 388);
            textEditTrialName.Name = "textEditTrialName";
            textEditTrialName.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            textEditTrialName.Properties.Appearance.Options.UseFont = true;
            textEditTrialName.Properties.NullValuePrompt = "Your name";
            textEditTrialName.Properties.NullValuePromptShowForEmptyValue = true;
            textEditTrialName.Properties.ShowNullValuePromptWhenFocused = true;
            textEditTrialName.Size = new System.Drawing.Size(132, 24);
            textEditTrialName.TabIndex = 9;
            conditionValidationRule3.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
            conditionValidationRule3.ErrorText = "This value is not valid";
            dxValidationProvider1.SetValidationRule(textEditTrialName, conditionValidationRule3);
            //
            // textEditTrialPhoneNumber
            //
            textEditTrialPhoneNumber.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            textEditTrialPhoneNumber.Location = new System.Drawing.Point(325, 388);
            textEditTrialPhoneNumber.Name = "textEditTrialPhoneNumber";
            textEditTrialPhoneNumber.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            textEditTrialPhoneNumber.Properties.Appearance.Options.UseFont = true;
            textEditTrialPhoneNumber.Properties.NullValuePrompt = "Phone (optional)";
            textEditTrialPhoneNumber.Properties.NullValuePromptShowForEmptyValue = true;
            textEditTrialPhoneNumber.Properties.ShowNullValuePromptWhenFocused = true;
            textEditTrialPhoneNumber.Size = new System.Drawing.Size(132, 24);
            textEditTrialPhoneNumber.TabIndex = 10;
            conditionValidationRule4.ErrorText = "This value is not valid";
            dxValidationProvider1.SetValidationRule(textEditTrialPhoneNumber, conditionValidationRule4);
            //
            // PictureLogo
            //
            PictureLogo.Image = Resources.desktop_500x96;
            PictureLogo.Location = new System.Drawing.Point(14, 12);
            PictureLogo.Name = "PictureLogo";
            PictureLogo.Size = new System.Drawing.Size(216, 45);
            PictureLogo.SizeMode = PictureBoxSizeMode.Zoom;
            PictureLogo.TabIndex = 20;
            PictureLogo.TabStop = false;
            //
            // labelControl1
            //
            labelControl1.AllowHtmlString = true;
            labelControl1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI", 8F);
            labelControl1.Appearance.Options.UseFont = true;
            labelControl1.AutoSizeMode = LabelAutoSizeMode.Vertical;
            labelControl1.LineVisible = true;
            labelControl1.Location = new System.Drawing.Point(12, 79);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(445, 17);
            labelControl1.TabIndex = 1;
            labelControl1.Text = "<size=+2><b>I have a subscription or license</b>";
            //
            // labelControl2
            //
            labelControl2.AllowHtmlString = true;
            labelControl2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelControl2.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            labelControl2.Appearance.Options.UseFont = true;
            labelControl2.AutoSizeMode = LabelAutoSizeMode.Vertical;
            labelControl2.LineVisible = true;
            labelControl2.Location = new System.Drawing.Point(12, 268);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new System.Drawing.Size(445, 17);
            labelControl2.TabIndex = 5;
            labelControl2.Text = "<size=+2><b>Start the trial</b>";
            //
            // labelControl3
            //
            labelControl3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelControl3.Appearance.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelControl3.Appearance.Options.UseFont = true;
            labelControl3.AutoSizeMode = LabelAutoSizeMode.None;
            labelControl3.Location = new System.Drawing.Point(14, 291);
            labelControl3.Name = "labelControl3";
            labelControl3.Padding = new System.Windows.Forms.Padding(20, 5, 0, 5);
            labelControl3.Size = new System.Drawing.Size(443, 44);
            labelControl3.TabIndex = 6;
            labelControl3.Text = "Try RENSATIX Desktop risk-free by entering your information below. Please do not enter fake information, or your trial will be suspended.";
            //
            // hyperlinkLabelControlLogout
            //
            hyperlinkLabelControlLogout.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            hyperlinkLabelControlLogout.Appearance.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            hyperlinkLabelControlLogout.Appearance.Options.UseFont = true;
            hyperlinkLabelControlLogout.Cursor = System.Windows.Forms.Cursors.Hand;
            hyperlinkLabelControlLogout.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            hyperlinkLabelControlLogout.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            hyperlinkLabelControlLogout.Location = new System.Drawing.Point(166, 228);
            hyperlinkLabelControlLogout.Name = "hyperlinkLabelControlLogout";
            hyperlinkLabelControlLogout.Size = new System.Drawing.Size(41, 17);
            hyperlinkLabelControlLogout.TabIndex = 4;
            hyperlinkLabelControlLogout.Text = "Logout";
            hyperlinkLabelControlLogout.Click += HyperlinkLabelControlLogout_Click;
            //
            // hyperlinkLabelControlLogin
            //
            hyperlinkLabelControlLogin.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            hyperlinkLabelControlLogin.Appearance.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            hyperlinkLabelControlLogin.Appearance.Options.UseFont = true;
            hyperlinkLabelControlLogin.Cursor = System.Windows.Forms.Cursors.Hand;
            hyperlinkLabelControlLogin.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            hyperlinkLabelControlLogin.ImageOptions.Alignment = System.Drawing.ContentAlignment.MiddleLeft;
            hyperlinkLabelControlLogin.ImageOptions.SvgImage = Resources.arrow_button_right;
            hyperlinkLabelControlLogin.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            hyperlinkLabelControlLogin.Location = new System.Drawing.Point(166, 202);
            hyperlinkLabelControlLogin.Name = "hyperlinkLabelControlLogin";
            hyperlinkLabelControlLogin.Size = new System.Drawing.Size(137, 20);
            hyperlinkLabelControlLogin.TabIndex = 3;
            hyperlinkLabelControlLogin.Text = "Login with RENSATIX ID";
            hyperlinkLabelControlLogin.Click += HyperlinkLabelControlLogin_Click;
            //
            // labelControl4
            //
            labelControl4.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelControl4.Appearance.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelControl4.Appearance.Options.UseFont = true;
            labelControl4.AutoSizeMode = LabelAutoSizeMode.None;
            labelControl4.Location = new System.Drawing.Point(14, 102);
            labelControl4.Name = "labelControl4";
            labelControl4.Padding = new System.Windows.Forms.Padding(20, 5, 0, 5);
            labelControl4.Size = new System.Drawing.Size(443, 44);
            labelControl4.TabIndex = 2;
            labelControl4.Text = "Login with your RENSATIX ID to activate RENSATIX Desktop with a subscription or license.";
            //
            // pictureEditProfile
            //
            pictureEditProfile.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            pictureEditProfile.Location = new System.Drawing.Point(61, 155);
            pictureEditProfile.Name = "pictureEditProfile";
            pictureEditProfile.Properties.AllowFocused = false;
            pictureEditProfile.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            pictureEditProfile.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            pictureEditProfile.Properties.Appearance.Options.UseBackColor = true;
            pictureEditProfile.Properties.Appearance.Options.UseFont = true;
            pictureEditProfile.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            pictureEditProfile.Properties.NullText = " ";
            pictureEditProfile.Properties.OptionsMask.MaskType = DevExpress.XtraEditors.Controls.PictureEditMaskType.None;
            pictureEditProfile.Properties.ReadOnly = true;
            pictureEditProfile.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            pictureEditProfile.Properties.ShowMenu = false;
            pictureEditProfile.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            pictureEditProfile.Size = new System.Drawing.Size(90, 90);
            pictureEditProfile.TabIndex = 21;
            pictureEditProfile.UseDirectXPaint = DevExpress.Utils.DefaultBoolean.True;
            //
            // labelControlProfileName
            //
            labelControlProfileName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelControlProfileName.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelControlProfileName.Appearance.Options.UseFont = true;
            labelControlProfileName.Appearance.Options.UseTextOptions = true;
            labelControlProfileName.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            labelControlProfileName.AutoSizeMode = LabelAutoSizeMode.Vertical;
            labelControlProfileName.Location = new System.Drawing.Point(166, 152);
            labelControlProfileName.Name = "labelControlProfileName";
            labelControlProfileName.Size = new System.Drawing.Size(287, 44);
            labelControlProfileName.TabIndex = 22;
            labelControlProfileName.Text = "labelControlName";
            //
            // labelControl5
            //
            labelControl5.AllowHtmlString = true;
            labelControl5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelControl5.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            labelControl5.Appearance.Options.UseFont = true;
            labelControl5.Appearance.Options.UseTextOptions = true;
            labelControl5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            labelControl5.AutoSizeMode = LabelAutoSizeMode.Vertical;
            labelControl5.Location = new System.Drawing.Point(236, 12);
            labelControl5.Name = "labelControl5";
            labelControl5.Size = new System.Drawing.Size(221, 45);
            labelControl5.TabIndex = 23;
            labelControl5.Text = "<size=+6>Software Activation";
            //
            // hyperlinkLabelControlActivateTrial
            //
            hyperlinkLabelControlActivateTrial.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            hyperlinkLabelControlActivateTrial.Appearance.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            hyperlinkLabelControlActivateTrial.Appearance.Options.UseFont = true;
            hyperlinkLabelControlActivateTrial.Appearance.Options.UseTextOptions = true;
            hyperlinkLabelControlActivateTrial.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            hyperlinkLabelControlActivateTrial.AutoSizeMode = LabelAutoSizeMode.Vertical;
            hyperlinkLabelControlActivateTrial.Cursor = System.Windows.Forms.Cursors.Hand;
            hyperlinkLabelControlActivateTrial.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            hyperlinkLabelControlActivateTrial.ImageOptions.Alignment = System.Drawing.ContentAlignment.MiddleLeft;
            hyperlinkLabelControlActivateTrial.ImageOptions.SvgImage = Resources.arrow_button_right;
            hyperlinkLabelControlActivateTrial.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            hyperlinkLabelControlActivateTrial.Location = new System.Drawing.Point(262, 430);
            hyperlinkLabelControlActivateTrial.Name = "hyperlinkLabelControlActivateTrial";
            hyperlinkLabelControlActivateTrial.Size = new System.Drawing.Size(195, 20);
            hyperlinkLabelControlActivateTrial.TabIndex = 24;
            hyperlinkLabelControlActivateTrial.Text = "Activate Trial";
            hyperlinkLabelControlActivateTrial.Click += HyperlinkLabelControlActivateTrial_Click;
            //
            // hyperlinkLabelControlOrder
            //
            hyperlinkLabelControlOrder.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            hyperlinkLabelControlOrder.Appearance.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            hyperlinkLabelControlOrder.Appearance.Options.UseFont = true;
            hyperlinkLabelControlOrder.Cursor = System.Windows.Forms.Cursors.Hand;
            hyperlinkLabelControlOrder.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            hyperlinkLabelControlOrder.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            hyperlinkLabelControlOrder.Location = new System.Drawing.Point(14, 466);
            hyperlinkLabelControlOrder.Name = "hyperlinkLabelControlOrder";
            hyperlinkLabelControlOrder.Size = new System.Drawing.Size(128, 17);
            hyperlinkLabelControlOrder.TabIndex = 25;
            hyperlinkLabelControlOrder.Text = "Order RENSATIX Desktop";
            hyperlinkLabelControlOrder.Click += HyperlinkLabelControlOrder_Click;
            //
            // labelControl6
            //
            labelControl6.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            labelControl6.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F);
            labelControl6.Appearance.Options.UseFont = true;
            labelControl6.Location = new System.Drawing.Point(87, 361);
            labelControl6.Name = "labelControl6";
            labelControl6.Size = new System.Drawing.Size(31, 17);
            labelControl6.TabIndex = 26;
            labelControl6.Text = "Email";
            //
            // labelControl7
            //
            labelControl7.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            labelControl7.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F);
            labelControl7.Appearance.Options.UseFont = true;
            labelControl7.Location = new System.Drawing.Point(83, 391);
            labelControl7.Name = "labelControl7";
            labelControl7.Size = new System.Drawing.Size(35, 17);
            labelControl7.TabIndex = 27;
            labelControl7.Text = "Name";
            //
            // labelControl8
            //
            labelControl8.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            labelControl8.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F);
            labelControl8.Appearance.Options.UseFont = true;
            labelControl8.Location = new System.Drawing.Point(262, 361);
            labelControl8.Name = "labelControl8";
            labelControl8.Size = new System.Drawing.Size(55, 17);
            labelControl8.TabIndex = 28;
            labelControl8.Text = "Company";
            //
            // labelControl9
            //
            labelControl9.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            labelControl9.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F);
            labelControl9.Appearance.Options.UseFont = true;
            labelControl9.Location = new System.Drawing.Point(281, 391);
            labelControl9.Name = "labelControl9";
            labelControl9.Size = new System.Drawing.Size(36, 17);
            labelControl9.TabIndex = 29;
            labelControl9.Text = "Phone";
            //
            // hyperlinkLabelControlReadOnlyMode
            //
            hyperlinkLabelControlReadOnlyMode.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            hyperlinkLabelControlReadOnlyMode.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            hyperlinkLabelControlReadOnlyMode.Appearance.Options.UseFont = true;
            hyperlinkLabelControlReadOnlyMode.Cursor = System.Windows.Forms.Cursors.Hand;
            hyperlinkLabelControlReadOnlyMode.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            hyperlinkLabelControlReadOnlyMode.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            hyperlinkLabelControlReadOnlyMode.Location = new System.Drawing.Point(341, 470);
            hyperlinkLabelControlReadOnlyMode.Name = "hyperlinkLabelControlReadOnlyMode";
            hyperlinkLabelControlReadOnlyMode.Size = new System.Drawing.Size(116, 13);
            hyperlinkLabelControlReadOnlyMode.TabIndex = 30;
            hyperlinkLabelControlReadOnlyMode.Text = "Use in read-only mode";
            hyperlinkLabelControlReadOnlyMode.Click += hyperlinkLabelControlReadOnlyMode_Click;
            //
            // ActivationForm
            //
            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            ClientSize = new System.Drawing.Size(469, 495);
            Controls.Add(hyperlinkLabelControlReadOnlyMode);
            Controls.Add(labelControl9);
            Controls.Add(labelControl8);
            Controls.Add(labelControl7);
            Controls.Add(labelControl6);
            Controls.Add(hyperlinkLabelControlOrder);
            Controls.Add(hyperlinkLabelControlActivateTrial);
            Controls.Add(labelControl5);
            Controls.Add(labelControlProfileName);
            Controls.Add(pictureEditProfile);
            Controls.Add(labelControl4);
            Controls.Add(hyperlinkLabelControlLogin);
            Controls.Add(hyperlinkLabelControlLogout);
            Controls.Add(labelControl3);
            Controls.Add(labelControl2);
            Controls.Add(labelControl1);
            Controls.Add(PictureLogo);
            Controls.Add(textEditTrialPhoneNumber);
            Controls.Add(textEditTrialName);
            Controls.Add(textEditTrialCompany);
            Controls.Add(textEditTrialEmail);
            Controls.Add(labelControl19);
            Font = new System.Drawing.Font("Segoe UI", 10F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ActivationForm";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "RENSATIX Desktop Activation";
            ((System.ComponentModel.ISupportInitialize)(textEditTrialEmail.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(textEditTrialCompany.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(textEditTrialName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(textEditTrialPhoneNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)PictureLogo).EndInit();
            ((System.ComponentModel.ISupportInitialize)dxValidationProvider1).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureEditProfile.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
