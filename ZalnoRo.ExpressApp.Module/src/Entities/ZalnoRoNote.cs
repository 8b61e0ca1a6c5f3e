/*
 * Abstract base for notes, stored in the Note table. It stamps each new note with the current user
 * name and local time, and takes its default all-locations visibility from the current location.
 */
using System.ComponentModel;
using DevExpress.Persistent.Base;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities;

[DefaultProperty(nameof(Text))]
[Persistent("Note")]
[ImageName("BO_Note")]
[DisplayName("Note")]
public abstract class ZalnoRoNote : BaseObject
{
    public ZalnoRoNote(Session session) : base(session) { }
    public override void AfterConstruction()
    {
        base.AfterConstruction();
        Author = SecuritySystem.CurrentUserName;
        DateTime = DateTime.Now;
        fVisibleToAllLocations = false;

        // VisibleToAllLocations starts false. It becomes true only when the current location loads
        // in this session and has DefaultNotesVisibleToAllLocations set; if no location is found,
        // the note stays location-only.
        Location? location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
        if (location is not null && location.DefaultNotesVisibleToAllLocations == true)
        {
            fVisibleToAllLocations = true;
        }
    }

    string fAuthor;
    public string Author
    {
        get { return fAuthor; }
        set { SetPropertyValue<string>(nameof(Author), ref fAuthor, value); }
    }

    DateTime fDateTime;
    [ModelDefault("Caption", "Date/Time")]
    [ModelDefault("DisplayFormat", "g")]
    [ModelDefault("EditMask", "g")]
    public DateTime DateTime
    {
        get { return fDateTime; }
        set { SetPropertyValue<DateTime>(nameof(DateTime), ref fDateTime, value); }
    }

    string fText;
    /// <summary>
    /// Required text of unlimited size, loaded with the object rather than delayed.
    /// </summary>
    [ObjectValidatorIgnoreIssue(typeof(ObjectValidatorLargeNonDelayedMember))]
    [RuleRequiredField]
    [Size(SizeAttribute.Unlimited)]
    public string Text
    {
        get { return fText; }
        set { SetPropertyValue<string>(nameof(Text), ref fText, value); }
    }

    bool fVisibleToAllLocations;
    /// <summary>
    /// Hidden in detail views when LicensedLocationCount() is 1 or less, but the default from
    /// AfterConstruction is still applied.
    /// </summary>
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    [Appearance("ZalnoRoNote.VisiibleToAllLocations_HiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
    public bool VisibleToAllLocations
    {
        get { return fVisibleToAllLocations; }
        set { SetPropertyValue<bool>(nameof(VisibleToAllLocations), ref fVisibleToAllLocations, value); }
    }
}
