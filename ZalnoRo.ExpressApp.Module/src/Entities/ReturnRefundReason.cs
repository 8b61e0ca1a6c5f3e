/*
 * Named return/refund reasons that users pick on a refund record; each name is required and must
 * be unique. RequireReasonText on the chosen reason decides whether the refund's ReasonText is
 * shown and required at save.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.BaseImpl;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [NavigationItem]
    [ImageName("BO_ReturnRefundReason")]
    [XafDisplayName("Return/Refund Reason")]
    public class ReturnRefundReason : BaseObject
    {
        public ReturnRefundReason(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // New reasons start out not requiring a description, so ReasonText stays hidden and
            // optional until this flag is switched on.
            fRequireReasonText = false;
        }

        string fName;
        [ToolTip("The name of this return/refund reason.", "Name")]
        [Size(100)]
        [RuleRequiredField(DefaultContexts.Save)]
        [RuleUniqueValue(DefaultContexts.Save)]
        public string Name
        {
            get
            {
                return fName;
            }
            set
            {
                SetPropertyValue<string>("Name", ref fName, value);
            }
        }
        bool fRequireReasonText;
        public bool RequireReasonText
        {
            get { return fRequireReasonText; }
            set { SetPropertyValue<bool>("RequireReasonText", ref fRequireReasonText, value); }
        }
    }
}
