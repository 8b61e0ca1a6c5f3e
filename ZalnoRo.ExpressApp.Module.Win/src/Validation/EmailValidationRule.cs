using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;

namespace ZalnoRo.ExpressApp.Module.Win.Validation
{
    /// <summary>
    /// Editor validation rule: the value must be one e-mail address (name@domain.tld).
    /// </summary>
    public class EmailValidationRule : ValidationRule
    {
        static readonly Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public override bool Validate(Control control, object value)
        {
            string text = value as string;
            return !string.IsNullOrWhiteSpace(text) && EmailRegex.IsMatch(text.Trim());
        }
    }
}
