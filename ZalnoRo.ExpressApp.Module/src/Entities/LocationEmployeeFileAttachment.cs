/*
 * Links a FileAttachment to a LocationEmployee and tags it with an attachment type. The
 * ZalnoRoFileAttachment attribute names FileData as the file member and
 * LocationEmployeeFileAttachmentType as the type enum. Through IZalnoRoFileAttachment, shared code
 * can set the type as a plain object with SetFileAttachmentType. New attachments default to the
 * General type.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Interfaces;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    // Specify more UI options using a declarative approach (https://documentation.devexpress.com/#eXpressAppFramework/CustomDocument112701).
    [ZalnoRoFileAttachment("FileData", typeof(LocationEmployeeFileAttachmentType))]
    public class LocationEmployeeFileAttachment : BaseObject, IZalnoRoFileAttachment
    { // Inherit from a different class to provide a custom primary key, concurrency and deletion behavior, etc. (https://documentation.devexpress.com/eXpressAppFramework/112906).
        public LocationEmployeeFileAttachment(Session session) : base(session) { }

        LocationEmployee fLocationEmployee;
        [Association("LocationEmployeeFileAttachments")]
        public LocationEmployee LocationEmployee
        {
            get => fLocationEmployee;
            set => SetPropertyValue(nameof(LocationEmployee), ref fLocationEmployee, value);
        }

        FileAttachment fFileData;
        /// <summary>
        /// Expanding the file object shows its own fields directly in this attachment's views,
        /// captioned "File".
        /// </summary>
        [ExpandObjectMembers(ExpandObjectMembers.Always)]
        [ModelDefault("Caption", "File")]
        public FileAttachment FileData
        {
            get => fFileData;
            set => SetPropertyValue(nameof(FileData), ref fFileData, value);
        }

        LocationEmployeeFileAttachmentType fLocationEmployeeFileAttachmentType;
        [ModelDefault("Caption", "Attachment Type")]
        public LocationEmployeeFileAttachmentType LocationEmployeeFileAttachmentType
        {
            get => fLocationEmployeeFileAttachmentType;
            set => SetPropertyValue(nameof(LocationEmployeeFileAttachmentType), ref fLocationEmployeeFileAttachmentType, value);
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // The default is set through the property, so the value is tracked like any other
            // change on the new object.
            LocationEmployeeFileAttachmentType = LocationEmployeeFileAttachmentType.General;
        }

        /// <summary>
        /// Unboxes the value into the enum. A boxed value that is neither the enum nor its
        /// underlying integer type throws InvalidCastException.
        /// </summary>
        public void SetFileAttachmentType(object fileAttachmentType)
        {
            LocationEmployeeFileAttachmentType = (LocationEmployeeFileAttachmentType) fileAttachmentType;
        }
    }
}
