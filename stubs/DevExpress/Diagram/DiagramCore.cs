// Stand-in for the DevExpress diagram core (DevExpress.Diagram.Core; not served by any registry):
// the shape, container and value types that 008's diagram items use. They keep what is set and
// hand it back; nothing is drawn.
using System;

namespace DevExpress.Diagram.Core {
    public enum ContainerDragMode { ByHeaderAndBounds, ByHeader, ByBounds }

    public abstract class ShapeDescriptionBase {
        protected ShapeDescriptionBase(string id) { Id = id; }
        public string Id { get; private set; }
        public override string ToString() { return Id; }
    }

    public sealed class ContainerShapeDescription : ShapeDescriptionBase {
        public ContainerShapeDescription(string id) : base(id) { }
    }

    public static class StandardContainers {
        public static readonly ContainerShapeDescription Plain = new ContainerShapeDescription("Plain");
        public static readonly ContainerShapeDescription Alternating = new ContainerShapeDescription("Alternating");
        public static readonly ContainerShapeDescription Rounded = new ContainerShapeDescription("Rounded");
    }

    /// <summary>The outline of a shape at a size.</summary>
    public sealed class ShapeGeometry {
        public ShapeGeometry(ShapeDescriptionBase shape, System.Windows.Size size) { Shape = shape; Size = size; }
        public ShapeDescriptionBase Shape { get; private set; }
        public System.Windows.Size Size { get; private set; }
    }

    public struct BrushInfo {
        public BrushInfo(System.Drawing.Color color) { Color = color; }
        public System.Drawing.Color Color { get; private set; }
    }

    public struct ThicknessInfo {
        public ThicknessInfo(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; private set; }
        public double Top { get; private set; }
        public double Right { get; private set; }
        public double Bottom { get; private set; }
    }

    public interface IDiagramShapeBase {
        string ContentBase { get; }
        ShapeDescriptionBase ShapeBase { get; }
        ShapeGeometry ShapeGeometry { get; set; }
        System.Windows.Rect EditorBounds { get; set; }
    }

    public interface IDiagramContainer : IDiagramShapeBase {
        BrushInfo ContentBackground { get; set; }
        ThicknessInfo HeaderPadding { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ItemContentPropertyAttribute : Attribute {
        public ItemContentPropertyAttribute(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; private set; }
    }
}

namespace DevExpress.Diagram.Core.Native {
    /// <summary>Marks the namespace that 008 imports; the stand-in needs nothing else from it.</summary>
    internal static class NativeNamespace { }
}

namespace DevExpress.Diagram.Core.Serialization {
    /// <summary>Marks the namespace that 008 imports; the stand-in needs nothing else from it.</summary>
    internal static class SerializationNamespace { }
}
