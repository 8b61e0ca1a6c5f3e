// Stand-in for DevExpress (DevExpress.XtraDashboard, not served by any registry): the project only imports this
// namespace; this anchor lets the import resolve.
namespace DevExpress.XtraDashboard
{
    internal static class NamespaceAnchor { }
}
