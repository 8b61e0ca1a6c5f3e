using ZalnoRo.Common.Win.Forms;

namespace ZalnoRo.ControlPanel.Forms
{
    /// <summary>
    /// The control panel's wait form: the shared wait form with its caption and description.
    /// </summary>
    public class MyWaitForm : ZalnoRoWaitForm
    {
    }
}
