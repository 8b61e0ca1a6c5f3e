namespace ZalnoRo.ExpressApp.Module.Win.Forms
{
    partial class CustomerInvoiceScanBarcodeForm
    {
        System.ComponentModel.IContainer components;
        DevExpress.XtraEditors.SimpleButton buttonOk;
        DevExpress.XtraEditors.SimpleButton buttonCancel;
        DevExpress.XtraEditors.LabelControl labelControl1;
        System.Windows.Forms.PictureBox pictureBox1;
        DevExpress.XtraEditors.ListBoxControl listBoxControl1;
        DevExpress.XtraEditors.TextEdit textEditBarcode;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerInvoiceScanBarcodeForm));
            buttonOk = new DevExpress.XtraEditors.SimpleButton();
            buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            listBoxControl1 = new DevExpress.XtraEditors.ListBoxControl();
            textEditBarcode = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)listBoxControl1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditBarcode.Properties).BeginInit();
            SuspendLayout();
            // buttonOk
            buttonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonOk.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            buttonOk.Appearance.Options.UseFont = true;
            buttonOk.Location = new System.Drawing.Point(516, 678);
            buttonOk.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new System.Drawing.Size(150, 46);
            buttonOk.TabIndex = 3;
            buttonOk.Text = "OK";
            buttonOk.Click += new System.EventHandler(buttonOk_Click);
            // buttonCancel
            buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonCancel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            buttonCancel.Appearance.Options.UseFont = true;
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(678, 678);
            buttonCancel.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(150, 46);
            buttonCancel.TabIndex = 4;
            buttonCancel.Text = "Cancel";
            // labelControl1
            labelControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            labelControl1.Location = new System.Drawing.Point(100, 24);
            labelControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(728, 210);
            labelControl1.TabIndex = 1;
            labelControl1.Text = resources.GetString("labelControl1.Text");
            // pictureBox1
            pictureBox1.Image = global::ZalnoRo.ExpressApp.Module.Win.Properties.Resources.scan_barcode_32;
            pictureBox1.Location = new System.Drawing.Point(24, 24);
            pictureBox1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(32, 32);
            pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pictureBox1.TabIndex = 3;
            pictureBox1.TabStop = false;
            // listBoxControl1
            listBoxControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            listBoxControl1.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            listBoxControl1.Appearance.Options.UseFont = true;
            listBoxControl1.Location = new System.Drawing.Point(100, 284);
            listBoxControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            listBoxControl1.Name = "listBoxControl1";
            listBoxControl1.Size = new System.Drawing.Size(728, 382);
            listBoxControl1.TabIndex = 2;
            listBoxControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(listBoxControl1_KeyDown);
            // textEditBarcode
            textEditBarcode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            textEditBarcode.Location = new System.Drawing.Point(100, 238);
            textEditBarcode.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            textEditBarcode.Name = "textEditBarcode";
            textEditBarcode.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            textEditBarcode.Properties.Appearance.Options.UseFont = true;
            textEditBarcode.Properties.NullValuePrompt = "Type or scan barcode here";
            textEditBarcode.Properties.NullValuePromptShowForEmptyValue = true;
            textEditBarcode.Size = new System.Drawing.Size(728, 36);
            textEditBarcode.TabIndex = 0;
            textEditBarcode.EditValueChanged += new System.EventHandler(textEditBarcode_EditValueChanged);
            textEditBarcode.KeyDown += new System.Windows.Forms.KeyEventHandler(textEditBarcode_KeyDown);
            // CustomerInvoiceScanBarcodeForm
            AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(852, 748);
            Controls.Add(textEditBarcode);
            Controls.Add(listBoxControl1);
            Controls.Add(pictureBox1);
            Controls.Add(labelControl1);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CustomerInvoiceScanBarcodeForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Scan Items";
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ((System.ComponentModel.ISupportInitialize)listBoxControl1).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditBarcode.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
