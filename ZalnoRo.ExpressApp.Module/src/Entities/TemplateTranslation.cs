/*
 * Holds a language-specific copy of a template's content, linked to its Template through an
 * association. The save rule keeps it unique per Template, Language and IsDeleted. Name, object
 * type name and the built-in flag are read through from the linked Template.
 */
using ZalnoRo.ExpressApp.Module.Interfaces;

namespace ZalnoRo.ExpressApp.Module.Entities;

[RuleCombinationOfPropertiesIsUnique("TemplateTranslation_Unique", DefaultContexts.Save, "Template;Language;IsDeleted")]
[ImageName("Action_Translate")]
public class TemplateTranslation : BaseObject, ITemplate
{
    public TemplateTranslation(Session session) : base(session)
	{
	}

	Template fTemplate;
	[Association("TemplateTranslation")]
	public Template Template
	{
		get { return fTemplate; }
		// Assigning a non-null Template in code copies its SnxBytes once. The copy is skipped
		// while the object is loading or saving, so stored bytes are not overwritten. Later
		// changes to the template do not flow through, and setting null keeps the bytes.
		set
		{
			SetPropertyValue<Template>(nameof(Template), ref fTemplate, value);
			if (!IsSaving && !IsLoading && value is not null)
			{
				this.SnxBytes = value.SnxBytes;
			}
		}
	}

	Language fLanguage;
	public Language Language
	{
		get { return fLanguage; }
		set { SetPropertyValue<Language>(nameof(Language), ref fLanguage, value); }
	}

	[Size(SizeAttribute.Unlimited)]
	[Delayed(true)]
	[VisibleInDetailView(false)]
	[VisibleInListView(false)]
	[VisibleInLookupListView(false)]
	public byte[]? SnxBytes
	{
		// The bytes are delayed, so they are fetched only on first access.
		get { return GetDelayedPropertyValue<byte[]>(nameof(SnxBytes)); }
		set { SetDelayedPropertyValue<byte[]>(nameof(SnxBytes), value); }
	}

    [Browsable(false)]
    public bool IsBuiltInTemplate
    {
        get
        {
            // False when no template is linked.
            if (this.Template is not null && this.Template.IsBuiltInTemplate is true)
            {
                return true;
            }
            return false;
        }
    }

    [Browsable(false)]
    public string? ObjectTypeName
    {
        get { return this.Template?.ObjectTypeName; }
    }

    [Browsable(false)]
    public string? Name
    {
        get { return this.Template?.Name; }
    }
}
