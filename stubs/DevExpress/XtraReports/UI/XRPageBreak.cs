// Stand-in for DevExpress XtraReports (not served by any registry): a page break holds only its
// place in the band; the printed text has no pages.
namespace DevExpress.XtraReports.UI
{
    public class XRPageBreak : XRControl { }
}
