// Stand-in for the DevExpress WinForms diagram control's item model (DevExpress.XtraDiagram; not
// served by any registry): items keep their bounds, appearance, children and controller, and
// report changes through counters and events. Nothing is drawn.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using DevExpress.Diagram.Core;
using DevExpress.XtraDiagram.Base;
using DevExpress.XtraDiagram.ViewInfo;

[assembly: InternalsVisibleTo("DevExpress.XtraDiagram")]

namespace DevExpress.XtraDiagram {
    public class DiagramAppearanceObject {
        public Color ContentBackground { get; set; }
    }

    public interface IDiagramItemDecorator { }

    public class ContainerDecorator : IDiagramItemDecorator { }

    public class DiagramItemCollection : Collection<DiagramItem> {
        readonly DiagramItem owner;
        public DiagramItemCollection(DiagramItem owner) { this.owner = owner; }
        protected override void InsertItem(int index, DiagramItem item) {
            base.InsertItem(index, item);
            item.ParentItem = owner;
        }
        protected override void RemoveItem(int index) {
            this[index].ParentItem = null;
            base.RemoveItem(index);
        }
        protected override void ClearItems() {
            foreach(DiagramItem item in this) item.ParentItem = null;
            base.ClearItems();
        }
    }

    public class DiagramItem : Component {
        DiagramItemController controller;
        public DiagramItem(float x, float y, float width, float height) {
            Bounds = new RectangleF(x, y, width, height);
            Appearance = new DiagramAppearanceObject();
            InternalItems = new DiagramItemCollection(this);
        }
        public RectangleF Bounds { get; set; }
        public DiagramItem ParentItem { get; internal set; }
        public DiagramAppearanceObject Appearance { get; private set; }
        protected internal DiagramItemCollection InternalItems { get; private set; }
        protected DiagramItemCollection Items { get { return InternalItems; } }
        protected virtual SizeF DefaultMinSize { get { return SizeF.Empty; } }
        public SizeF MinSize { get { return DefaultMinSize; } }
        /// <summary>How many times a property change was reported.</summary>
        public int PropertiesChangedCount { get; private set; }
        public int LayoutChangedCount { get; internal set; }
        public int InteractionChangedCount { get; internal set; }
        public int SelectionCommandsChangedCount { get; internal set; }
        public DiagramAppearanceObject GetActualAppearance() { return Appearance; }
        protected virtual void OnPropertiesChanged() { PropertiesChangedCount++; }
        protected virtual DiagramItemController CreateItemController() { return new DiagramItemController(this); }
        protected internal DiagramItemController Controller { get { return controller ?? (controller = CreateItemController()); } }
        internal virtual void OnPaintAppearanceInitialized() { }
        /// <summary>Called by the control once the item's appearance is ready.</summary>
        public void InitializePaintAppearance() { OnPaintAppearanceInitialized(); }
        protected virtual IDiagramItemView CreateView(DiagramControlViewInfo viewInfo, DiagramAppearanceObject appearance) { return null; }
        public IDiagramItemView GetView(DiagramControlViewInfo viewInfo) { return CreateView(viewInfo, GetActualAppearance()); }
        protected virtual IDiagramItemDecorator CreateDecorator() { return null; }
        public IDiagramItemDecorator GetDecorator() { return CreateDecorator(); }
    }

    public class DiagramItemController {
        public const float ContainerMinSize = 20f;
        public DiagramItemController(DiagramItem item) { Item = item; }
        public DiagramItem Item { get; private set; }
    }

    public class DiagramContainerController : DiagramItemController {
        public DiagramContainerController(DiagramContainerBase container) : base(container) { }
        IDiagramShapeBase Shape { get { return (IDiagramShapeBase)Item; } }
        public int PaddingChangedCount { get; private set; }
        public int ShowHeaderChangedCount { get; private set; }
        /// <summary>A missing shape falls back to the plain container.</summary>
        public virtual ContainerShapeDescription CoerceShape(ContainerShapeDescription shape) { return shape ?? StandardContainers.Plain; }
        /// <summary>Rebuilds the outline for the container's shape at its current size.</summary>
        public virtual void UpdateShape(bool updateLayout) {
            var size = Item.Bounds.Size;
            Shape.ShapeGeometry = new ShapeGeometry(Shape.ShapeBase, new System.Windows.Size(size.Width, size.Height));
            if(updateLayout) Item.LayoutChangedCount++;
        }
        public virtual void OnPaddingChanged() { PaddingChangedCount++; Item.LayoutChangedCount++; }
        public virtual void OnShowHeaderChanged() { ShowHeaderChangedCount++; Item.LayoutChangedCount++; }
    }

    public abstract class DiagramContainerBase : BaseDiagramContainer {
        protected DiagramContainerBase(float x, float y, float width, float height) : base(x, y, width, height) { }
    }

    public static class DiagramCategory {
        public const string Style = "Style";
        public const string Content = "Content";
        public const string Layout = "Layout";
        public const string Behavior = "Behavior";
        public const string Events = "Events";
    }

    public sealed class DiagramCategoryAttribute : CategoryAttribute {
        public DiagramCategoryAttribute(string category) : base(category) { }
    }

    public sealed class DevExpressXtraDiagramLocalizedDescriptionAttribute : DescriptionAttribute {
        public DevExpressXtraDiagramLocalizedDescriptionAttribute(string key) : base(key) { }
    }
}

namespace DevExpress.XtraDiagram.Base {
    public abstract class BaseDiagramContainer : DiagramItem {
        protected BaseDiagramContainer(float x, float y, float width, float height) : base(x, y, width, height) { }
    }
}

namespace DevExpress.XtraDiagram.ViewInfo {
    public interface IDiagramItemView {
        DiagramItem Item { get; }
        bool ShowHeader { get; }
    }

    public class DiagramControlViewInfo { }
}

namespace DevExpress.XtraDiagram.Utils {
    public static class ShapeUtils {
        sealed class ItemView : IDiagramItemView {
            public DiagramItem Item { get; set; }
            public bool ShowHeader { get; set; }
        }
        public static IDiagramItemView CreateView(DiagramItem item, DiagramControlViewInfo viewInfo, DiagramAppearanceObject appearance, bool showHeader) {
            return new ItemView { Item = item, ShowHeader = showHeader };
        }
    }
}

namespace DevExpress.XtraDiagram.Paint {
    /// <summary>Marks the namespace that 008 imports; the stand-in draws nothing.</summary>
    internal static class PaintNamespace { }
}

namespace DevExpress.XtraDiagram.Native {
    /// <summary>Shows a point collection as one value in the designer: "x1,y1; x2,y2".</summary>
    public class PointCollectionConverter : TypeConverter {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
            var points = value as System.Collections.Generic.IEnumerable<DevExpress.Utils.PointFloat>;
            if(destinationType == typeof(string) && points != null)
                return string.Join("; ", System.Linq.Enumerable.Select(points, p => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", p.X, p.Y)));
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

namespace DevExpress.XtraDiagram.Extensions {
    public static class DiagramExtensions {
        public static void NotifyLayoutChanged(this DiagramItem item) { item.LayoutChangedCount++; }
        public static void NotifyInteractionChanged(this DiagramItem item) { item.InteractionChangedCount++; }
        public static void NotifyInteractionAndSelectionCommandsChanged(this DiagramItem item) {
            item.InteractionChangedCount++;
            item.SelectionCommandsChangedCount++;
        }
        public static System.Windows.Rect ToCoreRect(this RectangleF rect) { return new System.Windows.Rect(rect.X, rect.Y, rect.Width, rect.Height); }
        public static RectangleF ToPlatformRect(this System.Windows.Rect rect) {
            return rect.IsEmpty ? RectangleF.Empty : new RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
        }
        public static ThicknessInfo ToThickness(this System.Windows.Forms.Padding padding) { return new ThicknessInfo(padding.Left, padding.Top, padding.Right, padding.Bottom); }
        public static System.Windows.Forms.Padding ToPadding(this ThicknessInfo thickness) {
            return new System.Windows.Forms.Padding((int)thickness.Left, (int)thickness.Top, (int)thickness.Right, (int)thickness.Bottom);
        }
        public static BrushInfo ColorToBrush(this Color color) { return new BrushInfo(color); }
        public static Color BrushToColor(this BrushInfo brush) { return brush.Color; }
    }
}
