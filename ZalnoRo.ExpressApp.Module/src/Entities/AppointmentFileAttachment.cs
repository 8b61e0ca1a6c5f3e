/*
 * Persists one file attached to an Appointment. It holds the file, the owning appointment through
 * the two-way association, and a type tag. New records start tagged General. SetFileAttachmentType
 * lets callers set the tag from an untyped value, and Dispose releases the held file.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using ZalnoRo.ExpressApp.Module.Interfaces;
using System;
using ZalnoRo.ExpressApp.Module.Attributes;
using DevExpress.ExpressApp.Model;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [ZalnoRoFileAttachment("FileData", typeof(AppointmentFileAttachmentType))]
    public class AppointmentFileAttachment : BaseObject, IZalnoRoFileAttachment, IDisposable
    {
        public AppointmentFileAttachment(Session session) : base(session) { }
        private Appointment fAppointment;
        [Association("AppointmentFileAttachment")]
        public Appointment Appointment
        {
            get { return fAppointment; }
            set { SetPropertyValue(nameof(Appointment), ref fAppointment, value); }
        }

        private FileAttachment fFileData;
        [ModelDefault("Caption", "File")]
        [ExpandObjectMembers(ExpandObjectMembers.Always)]
        public FileAttachment FileData
        {
            get { return fFileData; }
            set { SetPropertyValue("FileData", ref fFileData, value); }
        }

        private AppointmentFileAttachmentType fAppointmentFileAttachmentType;
        [ModelDefault("Caption", "Attachment Type")]
        public AppointmentFileAttachmentType AppointmentFileAttachmentType
        {
            get { return fAppointmentFileAttachmentType; }
            set { SetPropertyValue(nameof(AppointmentFileAttachmentType), ref fAppointmentFileAttachmentType, value); }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // AfterConstruction runs only for newly created objects, so records loaded from the
            // database keep their stored type.
            this.AppointmentFileAttachmentType = AppointmentFileAttachmentType.General;
        }

        public void SetFileAttachmentType(object fileAttachmentType)
        {
            // The argument is unboxed straight to the enum, so a null or a boxed value of an
            // unrelated type throws instead of being ignored.
            this.AppointmentFileAttachmentType = (AppointmentFileAttachmentType)fileAttachmentType;
        }
        public void Dispose()
        {
            // The field is cleared directly, skipping SetPropertyValue, so no change is raised.
            // The null check makes a second call a no-op.
            if (fFileData != null)
            {
                fFileData.Dispose();
                fFileData = null;
            }
        }
    }
}
