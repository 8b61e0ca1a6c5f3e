/*
 * Base for diagram items that hold at most one child, exposed through Child and stored as the
 * first entry of InternalItems.
 */
using DevExpress.Diagram.Core;
using DevExpress.XtraDiagram.Base;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
namespace DevExpress.XtraDiagram {
    public abstract class DiagramDecoratorBase : BaseDiagramContainer {
        public DiagramDecoratorBase() : this(0, 0, 0, 0) {
        }
        public DiagramDecoratorBase(RectangleF bounds)
            : this(bounds.X, bounds.Y, bounds.Width, bounds.Height) {
        }
        public DiagramDecoratorBase(float x, float y, float width, float height)
            : base(x, y, width, height) {
        }
        [DefaultValue(null)]
        public DiagramItem Child {
            get { return InternalItems.FirstOrDefault(); }
            set {
                // Assigning clears every existing item before adding, so a non-null value leaves
                // exactly one child and null leaves none.
                InternalItems.Clear();
                if(value != null)
                    InternalItems.Add(value);
            }
        }
    }
}
