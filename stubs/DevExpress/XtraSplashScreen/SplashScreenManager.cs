// Stand-in for DevExpress.XtraSplashScreen (DevExpress is served by no registry): shows a splash
// or wait form on the calling thread, beside its parent form, until CloseForm; Default reaches
// the form shown to set its caption and description.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraSplashForm;
using DevExpress.XtraWaitForm;

namespace DevExpress.XtraSplashScreen
{
	public enum ParentFormState { Locked, Unlocked }

	public class SplashScreenManager : Component
	{
		readonly Form parent;
		readonly Type formType;
		Form form;
		bool lockedParent;

		/// <summary>The manager of the splash form on show, or null when none is shown.</summary>
		public static SplashScreenManager Default { get; private set; }

		public SplashScreenManager() { }
		/// <summary>
		/// The useFadeIn and useFadeOut arguments are ignored, so the form appears and closes at
		/// once. DevExpress fades the splash form in and out when they are true.
		/// </summary>
		public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut) { parent = parentForm; formType = splashFormType; }
		public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened) : this(parentForm, splashFormType, useFadeIn, useFadeOut) { }

		public bool IsSplashFormVisible => form != null && !form.IsDisposed && form.Visible;
		public Form SplashForm => form;

		public static void ShowForm(Type type) => ShowForm(null, type, true, true, false);
		public static void ShowForm(Form parentForm, Type type, bool useFadeIn, bool useFadeOut) => ShowForm(parentForm, type, useFadeIn, useFadeOut, false);
		public static void ShowForm(Form parentForm, Type type, bool useFadeIn, bool useFadeOut, ParentFormState parentState) => Show(parentForm, type, parentState == ParentFormState.Locked, false);
		public static void ShowForm(Form parentForm, Type type, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened) => Show(parentForm, type, false, throwExceptionIfAlreadyOpened);

		static void Show(Form parentForm, Type type, bool lockParent, bool throwIfOpened)
		{
			if (Default != null)
			{
				if (throwIfOpened) throw new InvalidOperationException("Splash Form has already been opened.");
				return;
			}
			var manager = new SplashScreenManager(parentForm, type, true, true);
			manager.Open(lockParent);
		}

		void Open(bool lockParent)
		{
			form = (Form)Activator.CreateInstance(formType);
			if (parent != null && !parent.IsDisposed)
			{
				form.StartPosition = FormStartPosition.CenterParent;
				form.Owner = parent;
				if (lockParent && parent.Enabled) { parent.Enabled = false; lockedParent = true; }
			}
			else form.StartPosition = FormStartPosition.CenterScreen;
			form.Show();
			form.Refresh();
			Default = this;
		}

		public void ShowWaitForm() { if (!IsSplashFormVisible) { Default = null; Open(false); } }

		public static void CloseForm() => CloseForm(false);
		public static void CloseForm(bool throwExceptionIfAlreadyClosed)
		{
			if (Default == null)
			{
				if (throwExceptionIfAlreadyClosed) throw new InvalidOperationException("Splash Form is not opened.");
				return;
			}
			Default.Close();
		}
		/// <summary>
		/// The closingDelay and parentForm arguments are ignored, and the form closes at once.
		/// DevExpress waits closingDelay milliseconds before closing it.
		/// </summary>
		public static void CloseForm(bool throwExceptionIfAlreadyClosed, int closingDelay, Form parentForm) => CloseForm(throwExceptionIfAlreadyClosed);

		void Close()
		{
			if (form != null && !form.IsDisposed) { form.Close(); form.Dispose(); }
			form = null;
			if (lockedParent && parent != null && !parent.IsDisposed) parent.Enabled = true;
			lockedParent = false;
			if (Default == this) Default = null;
		}

		public void SetWaitFormCaption(string caption) { if (form is WaitForm w) { w.SetCaption(caption); w.Refresh(); } }
		public void SetWaitFormDescription(string description) { if (form is WaitForm w) { w.SetDescription(description); w.Refresh(); } }

		protected override void Dispose(bool disposing) { if (disposing) Close(); base.Dispose(disposing); }
	}
}
