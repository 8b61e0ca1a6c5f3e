/*
 * Holds a FileAttachment and accepts an attachment type as an untyped object.
 */
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Interfaces;

public interface IZalnoRoFileAttachment {
    FileAttachment FileData { get; set; }
    void SetFileAttachmentType(object fileAttachmentType);
}
