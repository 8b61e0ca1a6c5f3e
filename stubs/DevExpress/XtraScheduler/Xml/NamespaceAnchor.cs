// Stand-in for DevExpress XtraScheduler (not served by any registry): the project only imports
// this namespace; this anchor lets the import resolve.
namespace DevExpress.XtraScheduler.Xml
{
    internal static class NamespaceAnchor { }
}
