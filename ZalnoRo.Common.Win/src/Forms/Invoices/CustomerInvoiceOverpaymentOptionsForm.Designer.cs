using DevExpress.XtraPrinting.BarCode;
using System.ComponentModel;
namespace ZalnoRo.Common.Win.Forms.Invoices
{
    partial class CustomerInvoiceOverpaymentOptionsForm
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraEditors.TileItemElement tileItemElement4 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement5 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement6 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement7 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement8 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement9 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement10 = new DevExpress.XtraEditors.TileItemElement();
            this.tileControl1 = new DevExpress.XtraEditors.TileControl();
            this.tileGroup1 = new DevExpress.XtraEditors.TileGroup();
            this.tileItemFullTipCheck = new DevExpress.XtraEditors.TileItem();
            this.tileItemFullTipCash = new DevExpress.XtraEditors.TileItem();
            this.tileItemPartialSplitTip = new DevExpress.XtraEditors.TileItem();
            this.tileGroup4 = new DevExpress.XtraEditors.TileGroup();
            this.tileItemChange = new DevExpress.XtraEditors.TileItem();
            this.tileItemInStoreCredit = new DevExpress.XtraEditors.TileItem();
            this.tileItemRefund = new DevExpress.XtraEditors.TileItem();
            this.tileItemCancel = new DevExpress.XtraEditors.TileItem();
            this.labelOverpaymentText = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // tileControl1
            // 
            this.tileControl1.AllowDrag = false;
            this.tileControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tileControl1.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.tileControl1.AppearanceItem.Normal.Options.UseFont = true;
            this.tileControl1.Groups.Add(this.tileGroup1);
            this.tileControl1.Groups.Add(this.tileGroup4);
            this.tileControl1.ItemBorderVisibility = DevExpress.XtraEditors.TileItemBorderVisibility.Always;
            this.tileControl1.Location = new System.Drawing.Point(0, 72);
            this.tileControl1.MaxId = 19;
            this.tileControl1.Name = "tileControl1";
            this.tileControl1.Size = new System.Drawing.Size(599, 299);
            this.tileControl1.TabIndex = 10;
            this.tileControl1.Text = "tileControl1";
            this.tileControl1.ItemClick += new DevExpress.XtraEditors.TileItemClickEventHandler(this.tileControl1_ItemClick);
            // 
            // tileGroup1
            // 
            this.tileGroup1.Items.Add(this.tileItemFullTipCheck);
            this.tileGroup1.Items.Add(this.tileItemFullTipCash);
            this.tileGroup1.Items.Add(this.tileItemPartialSplitTip);
            this.tileGroup1.Name = "tileGroup1";
            tileItemElement4.Text = "Tip (Withhold)";
            tileItemElement4.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            this.tileItemFullTipCheck.Elements.Add(tileItemElement4);
            this.tileItemFullTipCheck.Id = 11;
            this.tileItemFullTipCheck.ItemSize = DevExpress.XtraEditors.TileItemSize.Wide;
            this.tileItemFullTipCheck.Name = "tileItemFullTipCheck";
            this.tileItemFullTipCheck.Tag = 1;
            tileItemElement5.Text = "Tip (Cash now)";
            tileItemElement5.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            this.tileItemFullTipCash.Elements.Add(tileItemElement5);
            this.tileItemFullTipCash.Id = 17;
            this.tileItemFullTipCash.ItemSize = DevExpress.XtraEditors.TileItemSize.Wide;
            this.tileItemFullTipCash.Name = "tileItemFullTipCash";
            this.tileItemFullTipCash.Tag = 2;
            tileItemElement6.Text = "Split tip(s) and change";
            tileItemElement6.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            this.tileItemPartialSplitTip.Elements.Add(tileItemElement6);
            this.tileItemPartialSplitTip.Id = 12;
            this.tileItemPartialSplitTip.ItemSize = DevExpress.XtraEditors.TileItemSize.Wide;
            this.tileItemPartialSplitTip.Name = "tileItemPartialSplitTip";
            this.tileItemPartialSplitTip.Tag = 3;
            // 
            // tileGroup4
            // 
            this.tileGroup4.Items.Add(this.tileItemChange);
            this.tileGroup4.Items.Add(this.tileItemInStoreCredit);
            this.tileGroup4.Items.Add(this.tileItemRefund);
            this.tileGroup4.Items.Add(this.tileItemCancel);
            this.tileGroup4.Name = "tileGroup4";
            tileItemElement7.Text = "Change (Cash)";
            tileItemElement7.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            this.tileItemChange.Elements.Add(tileItemElement7);
            this.tileItemChange.Id = 13;
            this.tileItemChange.Name = "tileItemChange";
            this.tileItemChange.Tag = 0;
            tileItemElement8.Text = "In-store Credit";
            tileItemElement8.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            this.tileItemInStoreCredit.Elements.Add(tileItemElement8);
            this.tileItemInStoreCredit.Id = 15;
            this.tileItemInStoreCredit.ItemSize = DevExpress.XtraEditors.TileItemSize.Wide;
            this.tileItemInStoreCredit.Name = "tileItemInStoreCredit";
            this.tileItemInStoreCredit.Tag = 4;
            tileItemElement9.Text = "Refund";
            tileItemElement9.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            this.tileItemRefund.Elements.Add(tileItemElement9);
            this.tileItemRefund.Id = 16;
            this.tileItemRefund.ItemSize = DevExpress.XtraEditors.TileItemSize.Wide;
            this.tileItemRefund.Name = "tileItemRefund";
            this.tileItemRefund.Tag = 5;
            tileItemElement10.Text = "Cancel";
            tileItemElement10.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            this.tileItemCancel.Elements.Add(tileItemElement10);
            this.tileItemCancel.Id = 18;
            this.tileItemCancel.ItemSize = DevExpress.XtraEditors.TileItemSize.Wide;
            this.tileItemCancel.Name = "tileItemCancel";
            this.tileItemCancel.Tag = 6;
            // 
            // labelOverpaymentText
            // 
            this.labelOverpaymentText.AllowHtmlString = true;
            this.labelOverpaymentText.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.labelOverpaymentText.Appearance.Options.UseFont = true;
            this.labelOverpaymentText.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelOverpaymentText.Location = new System.Drawing.Point(13, 12);
            this.labelOverpaymentText.Name = "labelOverpaymentText";
            this.labelOverpaymentText.Size = new System.Drawing.Size(574, 42);
            this.labelOverpaymentText.TabIndex = 0;
            this.labelOverpaymentText.Text = "<size=+4>The balance has been overpaid by {0:c}. What would you like to do with t" +
    "he remainder?";
            // 
            // CustomerInvoiceOverpaymentOptionsForm
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(599, 371);
            this.ControlBox = false;
            this.Controls.Add(this.tileControl1);
            this.Controls.Add(this.labelOverpaymentText);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomerInvoiceOverpaymentOptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Overpayment";
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.TileControl tileControl1;
        private DevExpress.XtraEditors.TileGroup tileGroup1;
        private DevExpress.XtraEditors.TileItem tileItemFullTipCheck;
        private DevExpress.XtraEditors.TileItem tileItemPartialSplitTip;
        private DevExpress.XtraEditors.TileItem tileItemFullTipCash;
        private DevExpress.XtraEditors.TileGroup tileGroup4;
        private DevExpress.XtraEditors.TileItem tileItemChange;
        private DevExpress.XtraEditors.TileItem tileItemInStoreCredit;
        private DevExpress.XtraEditors.TileItem tileItemRefund;
        private DevExpress.XtraEditors.LabelControl labelOverpaymentText;
        private DevExpress.XtraEditors.TileItem tileItemCancel;
    }
}
