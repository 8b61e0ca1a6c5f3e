/*
 * A file attached to a LocationCustomer with an attachment type. The class attribute names
 * FileData as the file property and LocationCustomerFileAttachmentType as the type enum. New
 * attachments default to the General type. SetFileAttachmentType lets callers holding only an
 * object set the type through the IZalnoRoFileAttachment interface.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    using System;

    using DevExpress.Xpo;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Model;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.BaseImpl;
    using DevExpress.Persistent.Validation;
    using ZalnoRo.ExpressApp.Module.Interfaces;
    using ZalnoRo.ExpressApp.Module.Attributes;

    [ZalnoRoFileAttachment(nameof(FileData), typeof(LocationCustomerFileAttachmentType))]
    public class LocationCustomerFileAttachment : BaseObject, IZalnoRoFileAttachment {

        #region Constructors

        public LocationCustomerFileAttachment(Session session) : base(session) { }

        #endregion

        #region Properties

        LocationCustomer fLocationCustomer;
        /// <summary>
        /// The named association makes this attachment part of the customer's attachment
        /// collection.
        /// </summary>
        [Association("LocationCustomerFileAttachments")]
        public LocationCustomer LocationCustomer {
            get { return fLocationCustomer; }
            set { SetPropertyValue<LocationCustomer>(nameof(LocationCustomer), ref fLocationCustomer, value); }
        }

		FileAttachment fFileData;
		/// <summary>
		/// The file's own members appear inline in the attachment's views.
		/// </summary>
		[ExpandObjectMembers(ExpandObjectMembers.Always)]
		[ModelDefault("Caption", "File")]
		public FileAttachment FileData {
			get { return fFileData; }
			set { SetPropertyValue<FileAttachment>(nameof(FileData), ref fFileData, value); }
		}

        LocationCustomerFileAttachmentType fLocationCustomerFileAttachmentType;
        [ModelDefault("Caption", "Attachment Type")]
        public LocationCustomerFileAttachmentType LocationCustomerFileAttachmentType {
            get { return fLocationCustomerFileAttachmentType; }
            set { SetPropertyValue<LocationCustomerFileAttachmentType>(nameof(LocationCustomerFileAttachmentType), ref fLocationCustomerFileAttachmentType, value); }
        }

        #endregion

		#region Methods

		public override void AfterConstruction() {
			base.AfterConstruction();
			LocationCustomerFileAttachmentType = LocationCustomerFileAttachmentType.General;
		}

        /// <summary>
        /// The value is unboxed to the enum, so a null or a box of an unrelated type throws.
        /// </summary>
        public void SetFileAttachmentType(object fileAttachmentType) {
            LocationCustomerFileAttachmentType = (LocationCustomerFileAttachmentType)fileAttachmentType;
        }

		#endregion

	}
}
