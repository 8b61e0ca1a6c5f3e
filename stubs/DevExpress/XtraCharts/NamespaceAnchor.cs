// Stand-in for DevExpress (DevExpress.XtraCharts, not served by any registry): the project only imports this
// namespace; this anchor lets the import resolve.
namespace DevExpress.XtraCharts
{
    internal static class NamespaceAnchor { }
}
