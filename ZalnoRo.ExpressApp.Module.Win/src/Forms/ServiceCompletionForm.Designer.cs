namespace ZalnoRo.ExpressApp.Module.Win.Forms
{
    partial class ServiceCompletionForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.buttonConfirm = new DevExpress.XtraEditors.SimpleButton();
            this.treeListLocationInventoryItems = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumnInventoryItemNameLocation = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnQuantityUsedLocation = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.treeListColumnCreateOrderTaskLocation = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.labelControlLocationItemsCaption = new DevExpress.XtraEditors.LabelControl();
            this.dateEditEndOn = new DevExpress.XtraEditors.DateEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.starRatingControlCustomer = new DevExpress.XtraEditors.RatingControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.starRatingControlSatisfaction = new DevExpress.XtraEditors.RatingControl();
            this.dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider();
            ((System.ComponentModel.ISupportInitialize)(this.treeListLocationInventoryItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditEndOn.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditEndOn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.starRatingControlCustomer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.starRatingControlSatisfaction.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonConfirm
            // 
            this.buttonConfirm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonConfirm.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.buttonConfirm.Appearance.Options.UseFont = true;
            this.buttonConfirm.Location = new System.Drawing.Point(409, 549);
            this.buttonConfirm.Name = "buttonConfirm";
            this.buttonConfirm.Size = new System.Drawing.Size(141, 23);
            this.buttonConfirm.TabIndex = 2;
            this.buttonConfirm.Text = "Complete Service";
            this.buttonConfirm.Click += new System.EventHandler(this.buttonConfirm_Click);
            // 
            // treeListLocationInventoryItems
            // 
            this.treeListLocationInventoryItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListLocationInventoryItems.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumnInventoryItemNameLocation,
            this.treeListColumnQuantityUsedLocation,
            this.treeListColumnCreateOrderTaskLocation});
            this.treeListLocationInventoryItems.Location = new System.Drawing.Point(11, 136);
            this.treeListLocationInventoryItems.Name = "treeListLocationInventoryItems";
            this.treeListLocationInventoryItems.OptionsView.ShowIndicator = false;
            this.treeListLocationInventoryItems.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit1,
            this.repositoryItemCheckEdit1});
            this.treeListLocationInventoryItems.Size = new System.Drawing.Size(537, 401);
            this.treeListLocationInventoryItems.TabIndex = 3;
            this.treeListLocationInventoryItems.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList_ShowingEditor);
            // 
            // treeListColumnInventoryItemNameLocation
            // 
            this.treeListColumnInventoryItemNameLocation.Caption = "Inventory Item";
            this.treeListColumnInventoryItemNameLocation.FieldName = "Inventory Item";
            this.treeListColumnInventoryItemNameLocation.Name = "treeListColumnInventoryItemNameLocation";
            this.treeListColumnInventoryItemNameLocation.OptionsColumn.AllowEdit = false;
            this.treeListColumnInventoryItemNameLocation.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.treeListColumnInventoryItemNameLocation.Visible = true;
            this.treeListColumnInventoryItemNameLocation.VisibleIndex = 0;
            this.treeListColumnInventoryItemNameLocation.Width = 146;
            // 
            // treeListColumnQuantityUsedLocation
            // 
            this.treeListColumnQuantityUsedLocation.Caption = "Quantity Used";
            this.treeListColumnQuantityUsedLocation.ColumnEdit = this.repositoryItemSpinEdit1;
            this.treeListColumnQuantityUsedLocation.FieldName = "Quantity Used";
            this.treeListColumnQuantityUsedLocation.Name = "treeListColumnQuantityUsedLocation";
            this.treeListColumnQuantityUsedLocation.Visible = true;
            this.treeListColumnQuantityUsedLocation.VisibleIndex = 1;
            this.treeListColumnQuantityUsedLocation.Width = 161;
            // 
            // repositoryItemSpinEdit1
            // 
            this.repositoryItemSpinEdit1.AutoHeight = false;
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // treeListColumnCreateOrderTaskLocation
            // 
            this.treeListColumnCreateOrderTaskLocation.Caption = "Create Reorder Task";
            this.treeListColumnCreateOrderTaskLocation.FieldName = "Create Reorder Task";
            this.treeListColumnCreateOrderTaskLocation.Name = "treeListColumnCreateOrderTaskLocation";
            this.treeListColumnCreateOrderTaskLocation.Width = 117;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Caption = "Check";
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // labelControlLocationItemsCaption
            // 
            this.labelControlLocationItemsCaption.AllowHtmlString = true;
            this.labelControlLocationItemsCaption.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.labelControlLocationItemsCaption.Appearance.Options.UseFont = true;
            this.labelControlLocationItemsCaption.Location = new System.Drawing.Point(12, 117);
            this.labelControlLocationItemsCaption.Name = "labelControlLocationItemsCaption";
            this.labelControlLocationItemsCaption.Size = new System.Drawing.Size(323, 13);
            this.labelControlLocationItemsCaption.TabIndex = 4;
            this.labelControlLocationItemsCaption.Text = "Verify the amounts used for each inventory item for this service";
            // 
            // dateEditEndOn
            // 
            this.dateEditEndOn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dateEditEndOn.EditValue = null;
            this.dateEditEndOn.Location = new System.Drawing.Point(280, 14);
            this.dateEditEndOn.Name = "dateEditEndOn";
            this.dateEditEndOn.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.dateEditEndOn.Properties.Appearance.Options.UseFont = true;
            this.dateEditEndOn.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateEditEndOn.Properties.CalendarTimeEditing = DevExpress.Utils.DefaultBoolean.True;
            this.dateEditEndOn.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dateEditEndOn.Properties.CalendarView = DevExpress.XtraEditors.Repository.CalendarView.Vista;
            this.dateEditEndOn.Properties.DisplayFormat.FormatString = "M/d/yyyy h:mm tt";
            this.dateEditEndOn.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dateEditEndOn.Properties.EditFormat.FormatString = "M/d/yyyy h:mm tt";
            this.dateEditEndOn.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dateEditEndOn.Properties.Mask.EditMask = "g";
            this.dateEditEndOn.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
            this.dateEditEndOn.Size = new System.Drawing.Size(268, 20);
            this.dateEditEndOn.TabIndex = 7;
            this.dateEditEndOn.Validating += new System.ComponentModel.CancelEventHandler(this.dateEditEndOn_Validating);
            // 
            // labelControl2
            // 
            this.labelControl2.AllowHtmlString = true;
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.labelControl2.Appearance.Options.UseFont = true;
            this.labelControl2.Location = new System.Drawing.Point(11, 18);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(208, 13);
            this.labelControl2.TabIndex = 8;
            this.labelControl2.Text = "What <b>time</b> did you complete the service?";
            // 
            // labelControl3
            // 
            this.labelControl3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl3.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.labelControl3.Appearance.Options.UseFont = true;
            this.labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl3.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.labelControl3.LineVisible = true;
            this.labelControl3.Location = new System.Drawing.Point(11, 98);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(537, 13);
            this.labelControl3.TabIndex = 9;
            this.labelControl3.Text = "Inventory";
            // 
            // starRatingControlCustomer
            // 
            this.starRatingControlCustomer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.starRatingControlCustomer.Location = new System.Drawing.Point(461, 42);
            this.starRatingControlCustomer.Name = "starRatingControlCustomer";
            this.starRatingControlCustomer.Rating = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.starRatingControlCustomer.Size = new System.Drawing.Size(87, 16);
            this.starRatingControlCustomer.TabIndex = 10;
            // 
            // labelControl4
            // 
            this.labelControl4.AllowHtmlString = true;
            this.labelControl4.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.labelControl4.Appearance.Options.UseFont = true;
            this.labelControl4.Location = new System.Drawing.Point(11, 44);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(181, 13);
            this.labelControl4.TabIndex = 11;
            this.labelControl4.Text = "How would you rate the <b>customer</b>?";
            // 
            // labelControl5
            // 
            this.labelControl5.AllowHtmlString = true;
            this.labelControl5.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.labelControl5.Appearance.Options.UseFont = true;
            this.labelControl5.Location = new System.Drawing.Point(11, 68);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(251, 13);
            this.labelControl5.TabIndex = 13;
            this.labelControl5.Text = "How <b>satisfied</b> was the customer with the service?";
            // 
            // starRatingControlSatisfaction
            // 
            this.starRatingControlSatisfaction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.starRatingControlSatisfaction.Location = new System.Drawing.Point(461, 68);
            this.starRatingControlSatisfaction.Name = "starRatingControlSatisfaction";
            this.starRatingControlSatisfaction.Rating = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.starRatingControlSatisfaction.Size = new System.Drawing.Size(87, 16);
            this.starRatingControlSatisfaction.TabIndex = 12;
            // 
            // dxErrorProvider
            // 
            this.dxErrorProvider.ContainerControl = this;
            // 
            // ServiceCompletionForm
            // 
            this.AcceptButton = this.buttonConfirm;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(562, 584);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.starRatingControlSatisfaction);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.starRatingControlCustomer);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.dateEditEndOn);
            this.Controls.Add(this.labelControlLocationItemsCaption);
            this.Controls.Add(this.treeListLocationInventoryItems);
            this.Controls.Add(this.buttonConfirm);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(428, 39);
            this.Name = "ServiceCompletionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Complete a Service";
            this.Load += new System.EventHandler(this.ServiceInventoryItemsConfirmationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.treeListLocationInventoryItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditEndOn.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditEndOn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.starRatingControlCustomer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.starRatingControlSatisfaction.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private DevExpress.XtraEditors.SimpleButton buttonConfirm;
        private DevExpress.XtraTreeList.TreeList treeListLocationInventoryItems;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnInventoryItemNameLocation;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnQuantityUsedLocation;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraEditors.LabelControl labelControlLocationItemsCaption;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnCreateOrderTaskLocation;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.DateEdit dateEditEndOn;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.RatingControl starRatingControlCustomer;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.RatingControl starRatingControlSatisfaction;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider;
    }
}
