/*
 * Persists a source record identified by a required, unique name, which also serves as its
 * caption, default property and string form.
 */
using System.ComponentModel;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [NavigationItem]
    [ImageName("BO_Source")]
    [ObjectCaptionFormat("{0:Name}")]
    [VisibleInReports]
    [DefaultProperty(nameof(Name))]
    public class Source : BaseObject
    {
        public Source(Session session) : base(session)
        {
        }

        private string fName;
        [ToolTip("The name of this source.", "Name")]
        [RuleUniqueValue(DefaultContexts.Save)]
        [RuleRequiredField(DefaultContexts.Save)]
        [Size(128)]
        public string Name
        {
            get { return fName; }
            set
            {
                SetPropertyValue(nameof(Name), ref fName, value);
            }
        }

        /// <summary>
        /// Returns the stored name, which is null until one is set; if reading it throws, the
        /// type's full name is returned instead.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return fName;
            }
            catch
            {
                return GetType().FullName;
            }
        }
    }
}
