/*
 * Abstract organization party, stored in the Organization table. It adds a required name, contact
 * and descriptive fields, and uses the name as its display text.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

[Persistent("Organization")]
[XafDisplayName("Organization")]
[DefaultProperty(nameof(Name))]
public abstract class ZalnoRoOrganization : ZalnoRoParty
{
    public ZalnoRoOrganization(Session session) : base(session) { }
    public override void AfterConstruction()
    {
        base.AfterConstruction();
    }

    string? fName;
    [RuleRequiredField]
    public string? Name
    {
        get { return fName; }
        set { SetPropertyValue<string>(nameof(Name), ref fName, value); }
    }

    string? fEmail;
    [RuleRegularExpression(DefaultContexts.Save, "^(?i)[A-Z0-9][A-Z0-9._%+-]{0,63}@(?:[A-Z0-9-]{1,63}\\.){1,8}[A-Z]{2,63}$", CustomMessageTemplate = "Not a valid email address.")]
    [Size(255)]
    public string? Email
    {
        get { return fEmail; }
        set { SetPropertyValue<string>(nameof(Email), ref fEmail, value); }
    }

    string? fWebSite;
    public string? WebSite
    {
        get { return fWebSite; }
        set { SetPropertyValue<string>(nameof(WebSite), ref fWebSite, value); }
    }

    string? fFullName;
    public string? FullName
    {
        get { return fFullName; }
        set { SetPropertyValue(nameof(FullName), ref fFullName, value); }
    }

    string? fProfile;
    public string? Profile
    {
        get { return fProfile; }
        set { SetPropertyValue(nameof(Profile), ref fProfile, value); }
    }

    string? fDescription;
    /// <summary>
    /// Allows up to 4096 characters and loads with the object rather than delayed.
    /// </summary>
    [Size(4096)]
    [ObjectValidatorIgnoreIssue(typeof(ObjectValidatorLargeNonDelayedMember))]
    public string? Description
    {
        get { return fDescription; }
        set { SetPropertyValue(nameof(Description), ref fDescription, value); }
    }

    /// <summary>
    /// Returns Name, so the display text is null until a name is set.
    /// </summary>
    [ObjectValidatorIgnoreIssue(typeof(ObjectValidatorDefaultPropertyIsVirtual))]
    public override string? DisplayName
    {
        get { return Name; }
    }
}
