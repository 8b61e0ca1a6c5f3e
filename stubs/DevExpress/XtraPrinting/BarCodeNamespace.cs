// Stand-in for DevExpress.XtraPrinting (served by no registry): the project only imports the
// bar code namespace; this anchor lets the import resolve.
namespace DevExpress.XtraPrinting.BarCode
{
	internal static class NamespaceAnchor { }
}
