using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.XtraRichEdit.Services;
using System;
using System.Collections;

namespace ZalnoRo.ExpressApp.Module.Win.Forms
{
    partial class TemplateDesignerForm
    {
        System.ComponentModel.IContainer components;
        DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
        DevExpress.Snap.SnapControl snapControl1;
        byte[] snxBytes;

        /// <summary>
        /// Opens the template's layout in the designer. The data source is named after the
        /// template's object type and holds no rows, as in the database updater, so the designer
        /// offers that type's fields.
        /// </summary>
        public TemplateDesignerForm(IObjectSpace objectSpace, string objectTypeName, byte[] snxBytes, string templateName)
        {
            InitializeComponent();
            Text = string.Format("Template Designer - {0}", templateName);
            this.snxBytes = snxBytes;
            snapControl1.SnxBytes = snxBytes;
            Type dataSourceType = Type.GetType(string.Format("{0}, {1}", objectTypeName, typeof(ExpressAppModule).Assembly.FullName));
            if (dataSourceType != null)
            {
                IList dataSource = objectSpace.GetObjects(dataSourceType, CollectionSource.EmptyCollectionCriteria);
                snapControl1.Document.DataSources.Add(objectTypeName, new ProxyCollection(objectSpace, XafTypesInfo.Instance.FindTypeInfo(dataSourceType), dataSource));
            }
            // Save in the designer stores the layout into this form and closes it with OK.
            IRichEditCommandFactoryService service = snapControl1.GetService<IRichEditCommandFactoryService>();
            snapControl1.ReplaceService<IRichEditCommandFactoryService>(new CustomRichEditCommandFactoryService(snapControl1, service, this));
        }

        /// <summary>
        /// The saved layout; the one passed in until the designer saves.
        /// </summary>
        public byte[] SnxBytes
        {
            get { return snxBytes; }
        }

        public void SetSnxBytes(byte[] bytes)
        {
            snxBytes = bytes;
        }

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
            components = new System.ComponentModel.Container();
            ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
            snapControl1 = new DevExpress.Snap.SnapControl();
            SuspendLayout();
            // ribbonControl1
            ribbonControl1.Dock = System.Windows.Forms.DockStyle.Top;
            ribbonControl1.Name = "ribbonControl1";
            // snapControl1
            snapControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            snapControl1.Name = "snapControl1";
            snapControl1.TabIndex = 0;
            // TemplateDesignerForm
            ClientSize = new System.Drawing.Size(1024, 768);
            Controls.Add(snapControl1);
            Controls.Add(ribbonControl1);
            Ribbon = ribbonControl1;
            Name = "TemplateDesignerForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
