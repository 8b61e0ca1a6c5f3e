/*
 * Defines a diagram item that holds child items and adds a header text, a container shape, header
 * padding and a set of permission flags for its children. Most public setters follow one pattern:
 * return if the value is unchanged, store it, notify the container controller or the
 * layout/interaction machinery where needed, and finish with OnPropertiesChanged. The controller
 * comes from the sealed CreateItemController, which routes to the overridable
 * CreateContainerController. The explicit IDiagramShapeBase and IDiagramContainer members convert
 * between core types (Rect, BrushInfo, ThicknessInfo) and WinForms types (RectangleF, Color,
 * Padding). Header changes are published through the component's Events list.
 */
using System;
using System.Drawing;
using System.Windows.Forms.Design;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.XtraDiagram.Extensions;
using System.ComponentModel;
using DevExpress.XtraDiagram.ViewInfo;
using DevExpress.XtraDiagram.Base;
using DevExpress.Diagram.Core.Serialization;
using DevExpress.XtraDiagram.Paint;
using DevExpress.XtraDiagram.Utils;
namespace DevExpress.XtraDiagram {
    [ItemContentProperty("Header")]
    public class DiagramContainer : DiagramContainerBase, IDiagramContainer {
        /// <summary>
        /// Key for the HeaderChanged handler in the Events list. The add, remove and raise paths
        /// must all use this same instance, because lookup is by object identity.
        /// </summary>
        static readonly object HeaderChangedEvent = new object();
        string _Header;
        bool _ShowHeader;
        ContainerDragMode _DragMode;
        /// <summary>
        /// Null until assigned. Within this class it is written only through the
        /// IDiagramShapeBase.ShapeGeometry setter.
        /// </summary>
        ShapeGeometry _ShapeGeometry;
        /// <summary>
        /// Chains to the float constructor with zero position and zero size.
        /// </summary>
        public DiagramContainer() : this(0, 0, 0, 0) { }
        /// <summary>
        /// Splits the rectangle into its position and size and forwards them to the float
        /// constructor.
        /// </summary>
        public DiagramContainer(RectangleF bounds)
            : this(bounds.X, bounds.Y, bounds.Width, bounds.Height) {
        }
        public DiagramContainer(float x, float y, float width, float height) : base(x, y, width, height) { }
        /// <summary>
        /// Square minimum: ContainerMinSize is used for both width and height.
        /// </summary>
        protected override SizeF DefaultMinSize { get { return new SizeF(DiagramItemController.ContainerMinSize, DiagramItemController.ContainerMinSize); } }
        /// <summary>
        /// ShouldSerializeShape and ResetShape compare against and restore this same Plain value,
        /// so changing the default means changing all three.
        /// </summary>
        ContainerShapeDescription _Shape = StandardContainers.Plain;
        System.Windows.Forms.Padding _HeaderPadding = new System.Windows.Forms.Padding(0, 0, 0, 0);
        /// <summary>
        /// This flag and all the item permission flags below start true, matching their
        /// DefaultValue(true) attributes. Keep the initializers and the attributes in step, or the
        /// designer will decide wrongly whether to serialize them.
        /// </summary>
        bool _CanAddItems = true;
        bool _ItemsCanAttachConnectorBeginPoint = true;
        bool _ItemsCanAttachConnectorEndPoint = true;
        bool _ItemsCanSelect = true;
        bool _ItemsCanEdit = true;
        bool _ItemsCanMove = true;
        bool _ItemsCanResize = true;
        bool _ItemsCanRotate = true;
        bool _ItemsCanSnapToOtherItems = true;
        bool _ItemsCanSnapToThisItem = true;
        bool _ItemsCanChangeParent = true;
        bool _ItemsCanCopyWithoutParent = true;
        bool _ItemsCanDeleteWithoutParent = true;
        /// <summary>
        /// Empty rectangle until the core writes it through IDiagramShapeBase.EditorBounds.
        /// </summary>
        RectangleF _EditorBounds = new RectangleF();
        /// <summary>
        /// Content visibility makes the designer serialize the child items themselves rather than
        /// the collection reference. Browsable(false) hides the collection from the property grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public virtual DiagramItemCollection Items { get { return base.Items; } }
        /// <summary>
        /// Sealed so subclasses can only customize the controller through
        /// CreateContainerController. That keeps the controller a DiagramContainerController, which
        /// the as-cast in Controller relies on.
        /// </summary>
        protected sealed override DiagramItemController CreateItemController() { return CreateContainerController(); }
        protected virtual DiagramContainerController CreateContainerController() { return new DiagramContainerController(this); }
        /// <summary>
        /// Hides the base Controller with the container-specific type. The setters below
        /// dereference it without a null check.
        /// </summary>
        protected internal new DiagramContainerController Controller { get { return base.Controller as DiagramContainerController; } }
        /// <summary>
        /// After the base finishes setting up the paint appearance, layout is re-notified so it is
        /// recomputed with that appearance.
        /// </summary>
        internal override void OnPaintAppearanceInitialized() {
            base.OnPaintAppearanceInitialized();
            this.NotifyLayoutChanged();
        }
        /// <summary>
        /// ShowHeader is read here only when the view is built; later toggles go through
        /// Controller.OnShowHeaderChanged.
        /// </summary>
        protected override IDiagramItemView CreateView(DiagramControlViewInfo viewInfo, DiagramAppearanceObject appearance) {
            return ShapeUtils.CreateView(this, viewInfo, appearance, ShowHeader);
        }
        protected override IDiagramItemDecorator CreateDecorator() { return new ContainerDecorator(); }
        /// <summary>
        /// The background is serialized only when the resolved appearance has a non-empty color.
        /// The reset writes Color.Empty to Appearance, which makes that check false again.
        /// </summary>
        protected virtual bool ShouldSerializeContentBackground() { return GetActualAppearance().ContentBackground != Color.Empty; }
        protected virtual void ResetContentBackground() { Appearance.ContentBackground = Color.Empty; }
        /// <summary>
        /// For the shape interface, the header text serves as the shape content.
        /// </summary>
        string IDiagramShapeBase.ContentBase { get { return Header; } }
        ShapeDescriptionBase IDiagramShapeBase.ShapeBase { get { return Shape; } }
        /// <summary>
        /// Routes through the private ShapeGeometry setter, so its equality check applies, but no
        /// change notification is raised.
        /// </summary>
        ShapeGeometry IDiagramShapeBase.ShapeGeometry { get { return ShapeGeometry; } set { ShapeGeometry = value; } }
        /// <summary>
        /// Converts on every access between the core Rect and the platform RectangleF kept in
        /// EditorBounds.
        /// </summary>
        System.Windows.Rect IDiagramShapeBase.EditorBounds { 
            get { return EditorBounds.ToCoreRect();} 
            set { EditorBounds = value.ToPlatformRect(); } 
        }
        /// <summary>
        /// Reads the color from the resolved appearance and writes it to the item's own Appearance,
        /// converting between Color and BrushInfo each time.
        /// </summary>
        BrushInfo IDiagramContainer.ContentBackground {
            get { return GetActualAppearance().ContentBackground.ColorToBrush(); }
            set { Appearance.ContentBackground = value.BrushToColor(); }
        }
        ThicknessInfo IDiagramContainer.HeaderPadding {
            get { return HeaderPadding.ToThickness(); }
            // Goes through the HeaderPadding property, so its equality check and controller
            // notification apply.
            set { HeaderPadding = value.ToPadding(); }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerShape")]
        [DiagramCategory(DiagramCategory.Style)]
        public virtual ContainerShapeDescription Shape {
            get { return _Shape; }
            set {
                // The controller coerces the value first, and the comparison uses the coerced
                // result. A value that coerces to the current shape is therefore a no-op and skips
                // UpdateShape.
                ContainerShapeDescription val = Controller.CoerceShape(value);
                if(_Shape == val) return;
                _Shape = val;
                Controller.UpdateShape(true);
                OnPropertiesChanged();
            }
        }
        protected virtual bool ShouldSerializeShape() { return Shape != StandardContainers.Plain; }
        protected virtual void ResetShape() { Shape = StandardContainers.Plain; }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerHeader")]
        [DefaultValue(null)]
        [DiagramCategory(DiagramCategory.Content)]
        public virtual string Header {
            get { return _Header; }
            set {
                string val = value;
                // String == compares by value, so assigning equal text, or null over null, does
                // nothing.
                if(_Header == val) return;
                string oldValue = _Header;
                _Header = val;
                // The new value is stored before the event is raised, so handlers that read Header
                // see the new text. Layout and property-change notifications follow the event.
                RaiseHeaderChanged(oldValue, _Header);
                this.NotifyLayoutChanged();
                OnPropertiesChanged();
            }
        }
        /// <summary>
        /// Handlers get EventArgs.Empty, not the previous and new values, so they must read Header
        /// themselves.
        /// </summary>
        protected virtual void RaiseHeaderChanged(string prevValue, string newValue) {
            // Returns null when nothing is subscribed, and the raise is then skipped.
            EventHandler eh = (EventHandler)Events[HeaderChangedEvent];
            if(eh != null)
                eh(this, EventArgs.Empty);
        }
        [DiagramCategory(DiagramCategory.Events)]
        public event EventHandler HeaderChanged {
            add { Events.AddHandler(HeaderChangedEvent, value); }
            remove { Events.RemoveHandler(HeaderChangedEvent, value); }
        }
        [DefaultValue(typeof(System.Windows.Forms.Padding), "0,0,0,0")]
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerHeaderPadding")]
        [DiagramCategory(DiagramCategory.Layout)]
        public virtual  System.Windows.Forms.Padding HeaderPadding {
            get { return _HeaderPadding; }
            set {
                System.Windows.Forms.Padding val = value;
                // Padding equality compares all four sides, so changing any one side triggers the
                // controller update.
                if(_HeaderPadding == val) return;
                _HeaderPadding = val;
                Controller.OnPaddingChanged();
                OnPropertiesChanged();
            }
        }
        [DefaultValue(false)]
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerShowHeader")]
        [DiagramCategory(DiagramCategory.Content)]
        public virtual bool ShowHeader {
            get { return _ShowHeader; }
            set {
                bool val = value;
                if(_ShowHeader == val) return;
                _ShowHeader = val;
                // The controller handles the header toggle, which can affect the view built in
                // CreateView.
                Controller.OnShowHeaderChanged();
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerDragMode")]
        [DefaultValue(DevExpress.Diagram.Core.ContainerDragMode.ByHeaderAndBounds)]
        [DiagramCategory(DiagramCategory.Behavior)]
        public virtual ContainerDragMode DragMode {
            get { return _DragMode; }
            set {
                ContainerDragMode val = value;
                // Drag mode only reports a property change; the controller and layout are not
                // notified.
                if(_DragMode == val) return;
                _DragMode = val;
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerCanAddItems")]
        [DiagramCategory(DiagramCategory.Behavior)]
        [DefaultValue(true)]
        public virtual bool CanAddItems {
            get { return _CanAddItems; }
            set {
                bool val = value;
                if(_CanAddItems == val) return;
                _CanAddItems = val;
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerItemsCanAttachConnectorBeginPoint")]
        [DefaultValue(true)]
        [DiagramCategory(DiagramCategory.Behavior)]
        public virtual bool ItemsCanAttachConnectorBeginPoint {
            get { return _ItemsCanAttachConnectorBeginPoint; }
            set {
                bool val = value;
                if(_ItemsCanAttachConnectorBeginPoint == val) return;
                _ItemsCanAttachConnectorBeginPoint = val;
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerItemsCanAttachConnectorEndPoint")]
        [DefaultValue(true)]
        [DiagramCategory(DiagramCategory.Behavior)]
        public virtual bool ItemsCanAttachConnectorEndPoint {
            get { return _ItemsCanAttachConnectorEndPoint; }
            set {
                bool val = value;
                if(_ItemsCanAttachConnectorEndPoint == val) return;
                _ItemsCanAttachConnectorEndPoint = val;
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerItemsCanSelect")]
        [DefaultValue(true)]
        [DiagramCategory(DiagramCategory.Behavior)]
        public virtual bool ItemsCanSelect {
            get { return _ItemsCanSelect; }
            set {
                bool val = value;
                if(_ItemsCanSelect == val) return;
                _ItemsCanSelect = val;
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerItemsCanEdit")]
        [DefaultValue(true)]
        [DiagramCategory(DiagramCategory.Behavior)]
        public virtual bool ItemsCanEdit {
            get { return _ItemsCanEdit; }
            set {
                bool val = value;
                if(_ItemsCanEdit == val) return;
                _ItemsCanEdit = val;
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerItemsCanMove")]
        [DefaultValue(true)]
        [DiagramCategory(DiagramCategory.Behavior)]
        public virtual bool ItemsCanMove {
            get { return _ItemsCanMove; }
            set {
                bool val = value;
                if(_ItemsCanMove == val) return;
                _ItemsCanMove = val;
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerItemsCanResize")]
        [DefaultValue(true)]
        [DiagramCategory(DiagramCategory.Behavior)]
        public virtual bool ItemsCanResize {
            get { return _ItemsCanResize; }
            set {
                bool val = value;
                if(_ItemsCanResize == val) return;
                _ItemsCanResize = val;
                // Resize and rotate also call NotifyInteractionChanged, unlike the select, edit,
                // move, snap and connector flags, which only call OnPropertiesChanged.
                this.NotifyInteractionChanged();
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerItemsCanRotate")]
        [DefaultValue(true)]
        [DiagramCategory(DiagramCategory.Behavior)]
        public virtual bool ItemsCanRotate {
            get { return _ItemsCanRotate; }
            set {
                bool val = value;
                if(_ItemsCanRotate == val) return;
                _ItemsCanRotate = val;
                this.NotifyInteractionChanged();
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerItemsCanSnapToOtherItems")]
        [DefaultValue(true)]
        [DiagramCategory(DiagramCategory.Behavior)]
        public virtual bool ItemsCanSnapToOtherItems {
            get { return _ItemsCanSnapToOtherItems; }
            set {
                bool val = value;
                if(_ItemsCanSnapToOtherItems == val) return;
                _ItemsCanSnapToOtherItems = val;
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerItemsCanSnapToThisItem")]
        [DefaultValue(true)] 
        [DiagramCategory(DiagramCategory.Behavior)]
        public virtual bool ItemsCanSnapToThisItem {
            get { return _ItemsCanSnapToThisItem; }
            set {
                bool val = value;
                if(_ItemsCanSnapToThisItem == val) return;
                _ItemsCanSnapToThisItem = val;
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerItemsCanChangeParent")]
        [DefaultValue(true)]
        [DiagramCategory(DiagramCategory.Behavior)]
        public virtual bool ItemsCanChangeParent {
            get { return _ItemsCanChangeParent; }
            set {
                bool val = value;
                if(_ItemsCanChangeParent == val) return;
                _ItemsCanChangeParent = val;
                // The change-parent, copy and delete flags also refresh interaction and selection
                // commands, so command availability reflects the new setting.
                this.NotifyInteractionAndSelectionCommandsChanged();
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerItemsCanCopyWithoutParent")]
        [DefaultValue(true)]
        [DiagramCategory(DiagramCategory.Behavior)]
        public virtual bool ItemsCanCopyWithoutParent {
            get { return _ItemsCanCopyWithoutParent; }
            set {
                bool val = value;
                if(_ItemsCanCopyWithoutParent == val) return;
                _ItemsCanCopyWithoutParent = val;
                this.NotifyInteractionAndSelectionCommandsChanged();
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerItemsCanDeleteWithoutParent")]
        [DefaultValue(true)]
        [DiagramCategory(DiagramCategory.Behavior)]
        public virtual bool ItemsCanDeleteWithoutParent {
            get { return _ItemsCanDeleteWithoutParent; }
            set {
                bool val = value;
                if(_ItemsCanDeleteWithoutParent == val) return;
                _ItemsCanDeleteWithoutParent = val;
                this.NotifyInteractionAndSelectionCommandsChanged();
                OnPropertiesChanged();
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerShapeGeometry")]
        [Browsable(false)]
        public DevExpress.Diagram.Core.ShapeGeometry ShapeGeometry {
            get { return _ShapeGeometry; }
            // Private setter with an equality guard. It raises no property-change or layout
            // notification.
            private set {
                DevExpress.Diagram.Core.ShapeGeometry val = value;
                if(_ShapeGeometry == val) return;
                _ShapeGeometry = val;
            }
        }
        [DevExpressXtraDiagramLocalizedDescription("DiagramContainerEditorBounds")]
        [Browsable(false)]
        public System.Drawing.RectangleF EditorBounds {
            get { return _EditorBounds; }
            // Same pattern as ShapeGeometry: an equality-guarded private store with no
            // notifications.
            private set {
                RectangleF val = value;
                if(_EditorBounds == val) return;
                _EditorBounds = val;
            }
        }
    }
}
