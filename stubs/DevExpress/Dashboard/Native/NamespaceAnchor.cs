// Stand-in for DevExpress (DevExpress.Dashboard.Native, not served by any registry): the project only imports this
// namespace; this anchor lets the import resolve.
namespace DevExpress.Dashboard.Native
{
    internal static class NamespaceAnchor { }
}
