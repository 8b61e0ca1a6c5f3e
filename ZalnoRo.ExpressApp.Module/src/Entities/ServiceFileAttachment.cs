/*
 * Persistent file attachment that belongs to a Service. It holds a FileAttachment and an
 * attachment type, which is set to General when the object is created. Through
 * IZalnoRoFileAttachment, SetFileAttachmentType sets the type from an untyped value. Through
 * IDisposable, Dispose releases the held file data. The class attribute names the FileData member
 * and the ServiceFileAttachmentType type, and the location criterion follows Service.Location.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp;
using System;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using System.IO;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Attributes;

namespace ZalnoRo.ExpressApp.Module.Entities {
    [ZalnoRoFileAttachment(nameof(FileData), typeof(ServiceFileAttachmentType))]
    [LocationContextCriteria("Service.Location.Oid = CurrentLocationId()")]
    public class ServiceFileAttachment : BaseObject, IDisposable, IZalnoRoFileAttachment {

        public ServiceFileAttachment(Session session) : base(session) {
        }

        private Service fService;
        [Association("ServiceFileAttachments")]
        public Service Service {
            get { return fService; }
            set { SetPropertyValue(nameof(Service), ref fService, value); }
        }

        private FileAttachment fFileData;
        [ModelDefault("Caption", "File")]
        [ExpandObjectMembers(ExpandObjectMembers.Always)]
        public FileAttachment FileData {
            get { return fFileData; }
            set { SetPropertyValue(nameof(FileData), ref fFileData, value); }
        }

        private ServiceFileAttachmentType fServiceFileAttachmentType;
        [ModelDefault("Caption", "Attachment Type")]
        public ServiceFileAttachmentType ServiceFileAttachmentType {
            get { return fServiceFileAttachmentType; }
            set { SetPropertyValue(nameof(ServiceFileAttachmentType), ref fServiceFileAttachmentType, value); }
        }

        public override void AfterConstruction() {
            base.AfterConstruction();
            // Runs only for new objects, so loaded attachments keep their stored type.
            ServiceFileAttachmentType = ServiceFileAttachmentType.General;
        }

        /// <summary>
        /// Skips null file data and disposes only the FileAttachment held in the field.
        /// </summary>
        public void Dispose() {
            if (fFileData != null) {
                fFileData.Dispose();
            }
        }

        public void SetFileAttachmentType(object fileAttachmentType) {
            // The argument must hold a ServiceFileAttachmentType value; any other type makes the
            // cast throw.
            ServiceFileAttachmentType = (ServiceFileAttachmentType)fileAttachmentType;
        }
    }
}
