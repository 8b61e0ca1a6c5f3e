using System.Collections.Generic;
using System.Drawing;
using DevExpress.Diagram.Core;
using DevExpress.Utils;
using DevExpress.XtraDiagram;
using Xunit;

namespace ZalnoRo.Tests.Diagram
{
	public class DiagramItemsTests
	{
		private class Decorator : DiagramDecoratorBase
		{
			public Decorator() : base(new RectangleF(0, 0, 50, 50)) { }
		}

		[Fact]
		public void Container_KeepsHeaderPaddingFlagsAndItems_AndReportsOnlyRealChanges()
		{
			var container = new DiagramContainer(new RectangleF(10, 20, 300, 200));
			int headerChanges = 0;
			container.HeaderChanged += (s, e) => headerChanges++;

			container.Header = "Studio A";
			container.Header = "Studio A";
			container.HeaderPadding = new System.Windows.Forms.Padding(4);
			container.ShowHeader = true;
			container.ItemsCanMove = false;
			container.ItemsCanChangeParent = false;
			container.Items.Add(new DiagramContainer(1, 2, 30, 40));
			container.Items.Add(new DiagramContainer(5, 6, 30, 40));

			Assert.Equal(new RectangleF(10, 20, 300, 200), container.Bounds);
			Assert.Equal("Studio A", container.Header);
			Assert.Equal("Studio A", ((IDiagramShapeBase)container).ContentBase);
			Assert.Equal(1, headerChanges);
			Assert.Equal(4, ((IDiagramContainer)container).HeaderPadding.Top);
			Assert.True(container.ShowHeader);
			Assert.False(container.ItemsCanMove);
			Assert.False(container.ItemsCanChangeParent);
			Assert.True(container.ItemsCanResize);
			Assert.Equal(2, container.Items.Count);
			Assert.Same(container, container.Items[1].ParentItem);
			Assert.Equal(new SizeF(DiagramItemController.ContainerMinSize, DiagramItemController.ContainerMinSize), container.MinSize);
			Assert.Equal(ContainerDragMode.ByHeaderAndBounds, container.DragMode);
		}

		[Fact]
		public void Container_ShapeAndInterfaceMembers_GoThroughTheController()
		{
			var container = new DiagramContainer(0, 0, 120, 80);
			Assert.Same(StandardContainers.Plain, container.Shape);

			container.Shape = StandardContainers.Rounded;
			container.Shape = null;
			((IDiagramContainer)container).ContentBackground = new BrushInfo(Color.Red);
			((IDiagramShapeBase)container).EditorBounds = new System.Windows.Rect(1, 2, 3, 4);

			Assert.Same(StandardContainers.Plain, container.Shape);
			Assert.Same(StandardContainers.Plain, container.ShapeGeometry.Shape);
			Assert.Equal(120, container.ShapeGeometry.Size.Width);
			Assert.Equal(Color.Red, container.GetActualAppearance().ContentBackground);
			Assert.Equal(new RectangleF(1, 2, 3, 4), container.EditorBounds);
			Assert.True(container.GetView(null).ShowHeader == container.ShowHeader);
			Assert.IsType<ContainerDecorator>(container.GetDecorator());
		}

		[Fact]
		public void Decorator_HoldsAtMostOneChild()
		{
			var decorator = new Decorator();
			var first = new DiagramContainer();
			var second = new DiagramContainer();

			decorator.Child = first;
			decorator.Child = second;
			Assert.Same(second, decorator.Child);
			Assert.Null(first.ParentItem);

			decorator.Child = null;
			Assert.Null(decorator.Child);
		}

		[Fact]
		public void PointCollection_ShowsTheWrappedListsPoints()
		{
			var points = new List<PointFloat> { new PointFloat(1, 2) };
			var collection = new PointCollection(points);

			points.Add(new PointFloat(3, 4.5f));
			points.RemoveAt(0);

			Assert.Single(collection);
			Assert.Equal(4.5f, collection[0].Y);
			Assert.Equal("3,4.5", System.ComponentModel.TypeDescriptor.GetConverter(collection).ConvertToString(collection));
		}
	}
}
