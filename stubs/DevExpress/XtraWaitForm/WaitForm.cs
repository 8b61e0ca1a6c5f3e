// Stand-in for DevExpress.XtraWaitForm (DevExpress is served by no registry): ProgressPanel is a
// System.Windows.Forms panel with a caption, a description and a running marquee bar; WaitForm
// is a small form that shows such a panel.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Animation;

namespace DevExpress.XtraWaitForm
{
	public class ProgressPanel : Panel
	{
		readonly Label caption = new Label { AutoSize = false, Dock = DockStyle.Top, Height = 24, Font = new Font(Control.DefaultFont.FontFamily, 12F) };
		readonly Label description = new Label { AutoSize = false, Dock = DockStyle.Top, Height = 20 };
		readonly ProgressBar bar = new ProgressBar { Style = ProgressBarStyle.Marquee, Dock = DockStyle.Top, Height = 6, MarqueeAnimationSpeed = 30 };
		public ProgressPanel()
		{
			Controls.Add(bar);
			Controls.Add(description);
			Controls.Add(caption);
			Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
			AppearanceCaption.Changed += (s, e) => { AppearanceCaption.ApplyTo(caption); caption.Height = caption.Font.Height + 6; };
			AppearanceDescription.Changed += (s, e) => AppearanceDescription.ApplyTo(description);
		}
		public string Caption { get => caption.Text; set => caption.Text = value; }
		public string Description { get => description.Text; set => description.Text = value; }
		public bool ShowCaption { get => caption.Visible; set => caption.Visible = value; }
		public bool ShowDescription { get => description.Visible; set => description.Visible = value; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
		public AppearanceObject AppearanceDescription { get; } = new AppearanceObject();
		public int BarAnimationElementThickness { get; set; }
		public int AnimationToTextDistance { get; set; }
		public DefaultBoolean AllowHtmlTextInToolTip { get; set; }
		public ContentAlignment ContentAlignment { get; set; }
		public WaitingAnimatorType WaitAnimationType { get; set; }
		public Image Image { get; set; }
	}

	/// <summary>A splash form with a progress panel; SplashScreenManager shows it and sets its texts.</summary>
	public class WaitForm : XtraSplashForm.SplashFormBase
	{
		public virtual void SetCaption(string caption) { }
		public virtual void SetDescription(string description) { }
	}
}
