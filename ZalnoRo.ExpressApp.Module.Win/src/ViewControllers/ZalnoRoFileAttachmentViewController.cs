/*
 * Scans a page from a TWAIN scanner and lets the user name and classify it in a preview form. It
 * then creates a new object of the list view's type that holds the image as a JPEG file. The
 * scanner name is read from application settings and cleared there when a scan fails. The new
 * object is added to the list's collection source. In a root view it is committed first; in a
 * nested view it is left for the parent to save. The object type is expected to carry
 * FileAttachmentAttribute and to implement IZalnoRoFileAttachment.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.FileAttachments.Win;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Templates.Bars;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using ZalnoRo.Common.Win.Twain;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ListView = DevExpress.ExpressApp.ListView;
using View = DevExpress.ExpressApp.View;
using Settings = ZalnoRo.ExpressApp.Module.Win.Properties.Settings;
using DevExpress.ExpressApp.Win.Templates;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    /// <summary>
    /// Adds a "scan to new attachment" action to nested list views whose object type carries
    /// ZalnoRoFileAttachmentAttribute.
    /// </summary>
    public class ZalnoRoFileAttachmentViewController : FileAttachmentControllerBase
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionAddZalnoRoFileAttachment;
        
        public ZalnoRoFileAttachmentViewController()
        {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
        private void simpleActionAddZalnoRoFileAttachment_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            Image image = null;
            // The scan manager gets the saved scanner name and the form that hosts the nested
            // frame, and is disposed when the using block ends.
            using (var twainMgr = new TwainScanManager(Settings.Default.DefaultScannerName, ((Frame.Template as NestedFrameTemplateV2).FindForm())))
            {
                try
                {
                    var importedImage = twainMgr.GetImageFromScanner();
                    if (importedImage != null)
                    {
                        // Keeps a copy of the scanned image for use after the using block has
                        // ended.
                        image = (Image)importedImage.Clone();
                    }
                }
                catch (Exception ex)
                {
                    //we want to reset the scanner so it is chosen again next time.
                    Settings.Default.DefaultScannerName = null;
                    // Clearing and saving the setting makes the user choose a scanner again next
                    // time. The failure is then rethrown wrapped, so nothing is created.
                    Settings.Default.Save();
                    throw new REV23DesktopException(ex.Message, ex);
                }

            }

            // Nothing is created when no page was scanned.
            if (image == null) { return; }

            // Views whose object type lacks ZalnoRoFileAttachmentAttribute get no new record. The
            // attribute supplies the attachment type that the preview form starts with.
            var tsAttachmentType = GetZalnoRoFileAttachmentAttribute(View);
            if (tsAttachmentType != null)
            {
                var frm = new FileAttachmentPreviewForm(tsAttachmentType.FileAttachmentType, new EnumDescriptor(tsAttachmentType.FileAttachmentType));
                frm.ImageData = image;
                // Cancelling the preview discards the scanned image.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    FileAttachmentAttribute fileAttachmentAttribute = ((ListView)View).ObjectTypeInfo.FindAttribute<FileAttachmentAttribute>();
                    // FileAttachmentAttribute names the property that holds the file data on the
                    // new object.
                    IMemberInfo fileMemberInfo = ((ListView)View).ObjectTypeInfo.FindMember(fileAttachmentAttribute.FileDataPropertyName);

                    object objSpaceLink = View.ObjectSpace.CreateObject(((ListView)View).ObjectTypeInfo.Type);

                    IFileData fileData = fileMemberInfo.GetValue(objSpaceLink) as IFileData;
                    // File data and the attachment type are set only when the new object does not
                    // already have file data.
                    if (fileData == null)
                    {
                        fileData = FileAttachmentsWindowsFormsModule.CreateFileData(View.ObjectSpace, fileMemberInfo);
                        ((IZalnoRoFileAttachment)objSpaceLink).SetFileAttachmentType(frm.FileAttachmentType);
                        fileMemberInfo.SetValue(objSpaceLink, fileData);
                    }

                    var objImageStream = new System.IO.MemoryStream();
                    image.Save(objImageStream, ImageFormat.Jpeg);
                    // Rewinds the stream after saving so LoadFromStream reads the JPEG from its
                    // first byte.
                    objImageStream.Seek(0, SeekOrigin.Begin);

                    // The stored file name is the name entered in the preview form plus ".jpg".
                    FileDataHelper.LoadFromStream(fileData, frm.FileName + ".jpg", objImageStream, null);

                    //we need to commit changes before adding to the collection source
                    if (View.IsRoot)
                    {
                        View.ObjectSpace.CommitChanges();
                    }
                    //add the item to the gridview.
                    ((ListView)View).CollectionSource.Add(objSpaceLink);

                    if (!View.IsRoot)
                    {
                        // In a nested view there is no commit; marking the object as modified
                        // ensures the parent object space saves it.
                        View.ObjectSpace.SetModified(objSpaceLink);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the attribute from the object type of any ObjectView, and null for every other
        /// kind of view.
        /// </summary>
        protected virtual ZalnoRoFileAttachmentAttribute GetZalnoRoFileAttachmentAttribute(View view)
        {
            if (view is ObjectView)
            {
                return ((ObjectView)view).ObjectTypeInfo.FindAttribute<ZalnoRoFileAttachmentAttribute>();
            }
            return null;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The action targets nested views of any type; the execute handler relies on the view
        /// being a ListView.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.simpleActionAddZalnoRoFileAttachment = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // simpleActionAddZalnoRoFileAttachment
            // 
            this.simpleActionAddZalnoRoFileAttachment.Caption = "Add From Scanner...";
            this.simpleActionAddZalnoRoFileAttachment.Category = "ObjectsCreation";
            this.simpleActionAddZalnoRoFileAttachment.ConfirmationMessage = null;
            this.simpleActionAddZalnoRoFileAttachment.Id = "AddZalnoRoFileAttachment";
            this.simpleActionAddZalnoRoFileAttachment.ImageName = "ScanDocument";
            this.simpleActionAddZalnoRoFileAttachment.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.simpleActionAddZalnoRoFileAttachment.ToolTip = "Create a new record with the scanned document attached";
            this.simpleActionAddZalnoRoFileAttachment.TypeOfView = typeof(DevExpress.ExpressApp.View);
            this.simpleActionAddZalnoRoFileAttachment.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionAddZalnoRoFileAttachment_Execute);

        }
    }
}
