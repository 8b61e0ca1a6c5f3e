/*
 * Keeps a named color as an XPO object whose color is stored as one ARGB integer, and setting the
 * name outside loading or saving also sets that integer from the system color of the same name.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [NavigationItem]
    [ImageName("BO_Color")]
    [DefaultProperty(nameof(Name))]
    public class Color : BaseObject
    {
        private string fName;
        /// <summary>
        /// Stored in the database column Color, and read or written through Argb.
        /// </summary>
        [Persistent("Color")]
        private int fColor;
        public Color(Session session) : base(session) { }
        [Size(100)]
        [RuleRequiredField(DefaultContexts.Save)]
        [RuleUniqueValue(DefaultContexts.Save)]
        [ToolTip("The name of this color.", "Name")]
        public string Name
        {
            get { return fName; }
            set
            {
                SetPropertyValue(nameof(Name), ref fName, value);
                // Skipped while loading or saving, so that an ARGB value read from the database is
                // not replaced by one derived from the name.
                if (!IsSaving && !IsLoading && value != null)
                {
                    Argb = System.Drawing.Color.FromName(value);
                }
            }
        }
        [NonPersistent, ModelDefault("Caption", "Color")]
        public System.Drawing.Color Argb
        {
            get { return System.Drawing.Color.FromArgb(fColor); }
            set { SetPropertyValue(nameof(Argb), ref fColor, value.ToArgb()); }
        }
    }
}
