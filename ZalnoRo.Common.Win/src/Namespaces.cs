// Namespaces of this assembly that other parts import without using any of their types; each
// anchor lets the import resolve.
namespace ZalnoRo.Common.Win.Utils
{
    internal static class NamespaceAnchor { }
}

namespace ZalnoRo.Common.Win.Eloqua
{
    internal static class NamespaceAnchor { }
}

namespace ZalnoRo.Common.Win.Forms.Printing
{
    internal static class NamespaceAnchor { }
}
