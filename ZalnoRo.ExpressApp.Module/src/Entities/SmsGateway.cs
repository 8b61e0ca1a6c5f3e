/*
 * Persists an SMS gateway as a uniquely named record that holds a gateway host string and a
 * visibility flag. Name serves as its default display property.
 */
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [DefaultProperty(nameof(Name))]
    [ModelDefault("Caption", "SMS Gateway")]
    [ImageName("BO_SmsGateway")]
    public class SmsGateway : BaseObject
    {
        public SmsGateway(Session session) : base(session)
        {
        }
        private string fName;
        /// <summary>
        /// Required and unique across all gateways at save, up to 128 characters.
        /// </summary>
        [ToolTip("The name of this SMS gateway.", "Name")]
        [RuleRequiredField(DefaultContexts.Save)]
        [Size(128)]
        [RuleUniqueValue(DefaultContexts.Save)]
        public string Name
        {
            get { return fName; }
            set
            {
                SetPropertyValue(nameof(Name), ref fName, value);
            }
        }

        private string fGateway;
        /// <summary>
        /// Gateways are typically in the format of sms.providername.com
        /// </summary>
        [ToolTip("The gateway for this SMS Gateway. Typically in the format of sms.providername.com.", "Gateway")]
        [RuleRequiredField(DefaultContexts.Save)]
        [Size(128)]
        public string Gateway
        {
            get { return fGateway; }
            set
            {
                SetPropertyValue(nameof(Gateway), ref fGateway, value);
            }
        }

        private bool fIsVisible;
        /// <summary>
        /// If hidden, the gateway won't be visible in the list to choose from when choosing a carrier.
        /// </summary>
        [ToolTip("If checked, the gateway will be visible in the list when selecting a mobile provider. Uncheck to hide gateways that do not apply to your region.", "Is Visible")]
        public bool IsVisible
        {
            get { return fIsVisible; }
            set
            {
                SetPropertyValue(nameof(IsVisible), ref fIsVisible, value);
            }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // New gateways start visible; XPO calls AfterConstruction only for newly created
            // objects, so loaded records keep their stored flag.
            this.IsVisible = true;
        }
    }
}
