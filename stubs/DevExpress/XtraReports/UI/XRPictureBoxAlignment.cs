// Stand-in for DevExpress XtraReports (not served by any registry): where a picture box places its
// image, held only (reports are printed as text here).
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPrinting
{
    public enum ImageAlignment { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }
}

namespace DevExpress.XtraReports.UI
{
    public partial class XRPictureBox
    {
        public ImageAlignment ImageAlignment { get; set; }
    }

    public partial class XtraReport
    {
        public bool ShowPreviewMarginLines { get; set; } = true;
    }
}
