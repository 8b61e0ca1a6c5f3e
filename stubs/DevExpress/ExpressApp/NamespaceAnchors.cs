// Stand-in for DevExpress XAF (not served by any registry): namespaces the project only imports;
// these anchors let the imports resolve.
namespace DevExpress.ExpressApp.Filtering { internal static class NamespaceAnchor { } }
namespace DevExpress.ExpressApp.Layout { internal static class NamespaceAnchor { } }
namespace DevExpress.ExpressApp.Settings { internal static class NamespaceAnchor { } }
namespace DevExpress.ExpressApp.Model.NodeGenerators { internal static class NamespaceAnchor { } }
namespace DevExpress.ExpressApp.Security.Strategy { internal static class NamespaceAnchor { } }
namespace DevExpress.Persistent.Base.Security { internal static class NamespaceAnchor { } }
namespace DevExpress.Persistent.Base.Tracing { internal static class NamespaceAnchor { } }
namespace DevExpress.Persistent.BaseImpl.Xpo { internal static class NamespaceAnchor { } }
namespace DevExpress.Persistent.AuditTrail { internal static class NamespaceAnchor { } }
