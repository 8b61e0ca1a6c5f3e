// Namespaces of this assembly that its files import without using any of their types; the
// anchor lets the import resolve.
namespace ZalnoRo.ControlPanel.Controls.Data
{
    internal static class NamespaceAnchor { }
}
