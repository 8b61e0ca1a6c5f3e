/*
 * Categories for files attached to a service, from the consent form to the finished work.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum ServiceFileAttachmentType {
    General,
    ConsentForm,
    Inspiration,
    Draft,
    Artwork,
    WorkInProgress,
    FinishedWork,
    Other
}
