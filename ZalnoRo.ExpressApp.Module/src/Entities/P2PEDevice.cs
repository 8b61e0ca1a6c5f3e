/*
 * Registers an integrated payment terminal for a location, identified by a friendly name, a
 * merchant ID of up to 12 characters and an HSN. A location may hold only one device per HSN and
 * one per name. The location filter shows only devices of the current location. New devices are
 * assigned to the current location with beeping allowed. After the first save, every member except
 * Beep, Name and DisplayText becomes read-only.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    // Specify more UI options using a declarative approach (https://documentation.devexpress.com/#eXpressAppFramework/CustomDocument112701).
    [ImageName("BO_P2PEDevice")]
    [XafDisplayName("Integrated Terminal")]
    [NavigationItem]
    [RuleCombinationOfPropertiesIsUnique("P2PEDevice_HSN_Unique", DefaultContexts.Save, "Location;HSN")]
    [RuleCombinationOfPropertiesIsUnique("P2PEDevice_Name_Unique", DefaultContexts.Save, "Location;Name")]
    [LocationContextCriteria("[Location].Oid = CurrentLocationId()")]
    [Appearance("P2PEDeviceDisabledAfterSaved", TargetItems = "*;Beep;Name;DisplayText", Enabled = false, Criteria = "!IsNewObject(@This)")]
    public class P2PEDevice : BaseObject
    { // Inherit from a different class to provide a custom primary key, concurrency and deletion behavior, etc. (https://documentation.devexpress.com/eXpressAppFramework/112906).
        public P2PEDevice(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Location is hidden in every view, so it is filled here from the current location id
            // in this object's session. If that key finds no Location, the required-field rule
            // blocks saving.
            Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            Beep = true;
        }

        string fName;
        [ModelDefault("Caption", "Friendly Name")]
        [RuleRequiredField]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        string fMerchantID;
        /// <summary>
        /// Size limits the stored column to 12 characters. Both Size and the required rule apply on
        /// save.
        /// </summary>
        [Size(12)]
        [RuleRequiredField]
        public string MerchantID
        {
            get => fMerchantID;
            set => SetPropertyValue(nameof(MerchantID), ref fMerchantID, value);
        }

        string fHSN;
        /// <summary>
        /// Required. Combined with Location in the class-level rule, so the same HSN may appear at
        /// different locations but only once per location.
        /// </summary>
        [RuleRequiredField]
        public string HSN
        {
            get => fHSN;
            set => SetPropertyValue(nameof(HSN), ref fHSN, value);
        }

        Location fLocation;
        [RuleRequiredField(DefaultContexts.Save)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public Location Location
        {
            get => fLocation;
            set => SetPropertyValue(nameof(Location), ref fLocation, value);
        }

        bool fBeep;
        /// <summary>
        /// Stays editable after save, as do Name and DisplayText, unlike the identifying fields.
        /// </summary>
        [ModelDefault("Caption", "Allow Beep")]
        public bool Beep
        {
            get => fBeep;
            set => SetPropertyValue(nameof(Beep), ref fBeep, value);
        }

        string fDisplayText;
        [ModelDefault("Caption", "Banner Display Text")]
        public string DisplayText
        {
            get => fDisplayText;
            set => SetPropertyValue(nameof(DisplayText), ref fDisplayText, value);
        }
    }
}
