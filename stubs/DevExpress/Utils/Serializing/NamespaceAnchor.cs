// Stand-in for DevExpress (DevExpress.Utils.Serializing, not served by any registry): the project only imports this
// namespace; this anchor lets the import resolve.
namespace DevExpress.Utils.Serializing
{
    internal static class NamespaceAnchor { }
}
