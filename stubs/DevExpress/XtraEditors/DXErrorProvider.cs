// Stand-in for DevExpress.XtraEditors.DXErrorProvider (DevExpress is served by no registry):
// DXErrorProvider is the System.Windows.Forms ErrorProvider; DXValidationProvider checks the
// rules set on controls and shows the failures through it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
	/// <summary>
	/// Keeps one validation rule per control and checks it only on demand. The value checked is an
	/// editor's EditValue, or else the control's Text. ConditionValidationRule compares it as text
	/// or through IComparable. The result sets or clears the control's mark and its ErrorType in a
	/// DXErrorProvider.
	/// </summary>
	public enum ErrorType { None, Default, Information, Warning, Critical, User1, User2, User3, User4, User5, User6, User7, User8, User9 }

	public class GetErrorIconEventArgs : EventArgs
	{
		public GetErrorIconEventArgs(ErrorType errorType) { ErrorType = errorType; }
		public ErrorType ErrorType { get; }
		public Image ErrorIcon { get; set; }
	}
	public delegate void GetErrorIconEventHandler(GetErrorIconEventArgs e);

	public class DXErrorProvider : ErrorProvider
	{
		readonly Dictionary<Control, ErrorType> errors = new Dictionary<Control, ErrorType>();
		/// <summary>Lets the application choose the icon for each error type.</summary>
		public static event GetErrorIconEventHandler GetErrorIcon;
		public DXErrorProvider() { }
		public DXErrorProvider(IContainer container) : base(container) { }
		public DXErrorProvider(ContainerControl parentControl) : base(parentControl) { }
		public new void SetError(Control control, string errorText) => SetError(control, errorText, ErrorType.Default);
		public void SetError(Control control, string errorText, ErrorType errorType)
		{
			if (string.IsNullOrEmpty(errorText)) errors.Remove(control); else errors[control] = errorType;
			var args = new GetErrorIconEventArgs(errorType);
			GetErrorIcon?.Invoke(args);
			// One Icon serves the whole provider, so the last icon chosen shows beside every
			// control, unlike DevExpress, which gives each control the icon of its own error type.
			if (args.ErrorIcon is Bitmap bitmap) Icon = System.Drawing.Icon.FromHandle(bitmap.GetHicon());
			base.SetError(control, errorText);
		}
		public ErrorType GetErrorType(Control control) => errors.TryGetValue(control, out var t) ? t : ErrorType.None;
		public bool HasErrors => errors.Count > 0;
		public void ClearErrors() { errors.Clear(); Clear(); }
	}

	public enum ConditionOperator { None, Equals, NotEquals, Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, BeginsWith, EndsWith, Contains, NotContains, Like, NotLike, IsBlank, IsNotBlank, AnyOf, NotAnyOf }

	public abstract class ValidationRuleBase
	{
		public string ErrorText { get; set; }
		public ErrorType ErrorType { get; set; } = ErrorType.Default;
		public abstract bool Validate(Control control, object value);
	}

	public abstract class ValidationRule : ValidationRuleBase { }

	/// <summary>Compares the control's value with the rule's values.</summary>
	public class ConditionValidationRule : ValidationRule
	{
		public ConditionOperator ConditionOperator { get; set; }
		public object Value1 { get; set; }
		public object Value2 { get; set; }
		public bool CaseSensitive { get; set; }

		public override bool Validate(Control control, object value)
		{
			var text = value?.ToString() ?? "";
			var cmp = CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			var v1 = Value1?.ToString() ?? "";
			switch (ConditionOperator)
			{
				case ConditionOperator.IsBlank: return text.Trim().Length == 0;
				case ConditionOperator.IsNotBlank: return text.Trim().Length > 0;
				case ConditionOperator.Equals: return string.Equals(text, v1, cmp);
				case ConditionOperator.NotEquals: return !string.Equals(text, v1, cmp);
				case ConditionOperator.BeginsWith: return text.StartsWith(v1, cmp);
				case ConditionOperator.EndsWith: return text.EndsWith(v1, cmp);
				case ConditionOperator.Contains: return text.IndexOf(v1, cmp) >= 0;
				case ConditionOperator.NotContains: return text.IndexOf(v1, cmp) < 0;
				case ConditionOperator.Less: return Compare(value, Value1) < 0;
				case ConditionOperator.Greater: return Compare(value, Value1) > 0;
				case ConditionOperator.LessOrEqual: return Compare(value, Value1) <= 0;
				case ConditionOperator.GreaterOrEqual: return Compare(value, Value1) >= 0;
				case ConditionOperator.Between: return Compare(value, Value1) >= 0 && Compare(value, Value2) <= 0;
				case ConditionOperator.NotBetween: return Compare(value, Value1) < 0 || Compare(value, Value2) > 0;
				default: return true;
			}
		}

		static int Compare(object a, object b)
		{
			if (a is IComparable ca && b != null)
			{
				try { return ca.CompareTo(Convert.ChangeType(b, a.GetType())); } catch (InvalidCastException) { } catch (FormatException) { }
			}
			return string.Compare(a?.ToString(), b?.ToString(), StringComparison.Ordinal);
		}
	}

	public enum ValidationMode { Default, Auto, Manual }

	public class DXValidationProvider : Component, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
		readonly List<KeyValuePair<Control, ValidationRule>> rules = new List<KeyValuePair<Control, ValidationRule>>();
		readonly DXErrorProvider errorProvider = new DXErrorProvider();
		public DXValidationProvider() { }
		public DXValidationProvider(IContainer container) { container?.Add(this); }
		/// <summary>
		/// Only stored: nothing here validates on its own, unlike DevExpress, where Auto mode
		/// checks a control's rule when the control is validated.
		/// </summary>
		public ValidationMode ValidationMode { get; set; }
		public void SetValidationRule(Control control, ValidationRule rule)
		{
			rules.RemoveAll(r => r.Key == control);
			if (rule != null) rules.Add(new KeyValuePair<Control, ValidationRule>(control, rule));
		}
		public ValidationRule GetValidationRule(Control control) => rules.FirstOrDefault(r => r.Key == control).Value;
		public List<Control> GetInvalidControls() => rules.Where(r => !r.Value.Validate(r.Key, ValueOf(r.Key))).Select(r => r.Key).Distinct().ToList();

		/// <summary>Checks every rule; failures get their error text beside the control.</summary>
		public bool Validate()
		{
			bool ok = true;
			foreach (var r in rules)
				ok &= Validate(r.Key);
			return ok;
		}

		public bool Validate(Control control)
		{
			var failed = rules.Where(r => r.Key == control).Select(r => r.Value).FirstOrDefault(rule => !rule.Validate(control, ValueOf(control)));
			errorProvider.SetError(control, failed?.ErrorText, failed?.ErrorType ?? ErrorType.None);
			return failed == null;
		}

		public void RemoveControlError(Control control) => errorProvider.SetError(control, null);

		static object ValueOf(Control control) => control is BaseEdit edit ? edit.EditValue : control.Text;
	}
}
