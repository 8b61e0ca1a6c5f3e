// Stand-in for DevExpress.XtraSplashForm (DevExpress is served by no registry): the base of
// splash and wait forms, a borderless System.Windows.Forms form.
using System.Windows.Forms;

namespace DevExpress.XtraSplashForm
{
	public class SplashFormBase : XtraEditors.XtraForm
	{
		public SplashFormBase()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
		}
		public bool ShowOnTopMode { get; set; }
	}
}
