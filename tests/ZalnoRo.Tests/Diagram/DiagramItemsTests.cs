/*
 * Checks DiagramContainer: setting the same header twice raises HeaderChanged once, ItemsCanMove
 * stays false, and a child added to Items gets the container as its ParentItem.
 */
using System.Drawing;
using DevExpress.XtraDiagram;
using Xunit;

namespace ZalnoRo.Tests.Diagram
{
	public class DiagramItemsTests
	{
		[Fact]
		public void Container_OfTheReadmeExample_ReportsItsHeaderChangeOnceAndHoldsItsItems()
		{
			var container = new DiagramContainer(new RectangleF(0, 0, 300, 200));
			var headers = new System.Collections.Generic.List<string>();
			container.HeaderChanged += (s, e) => headers.Add(container.Header);

			container.Header = "Studio A";
			// Repeating the assignment with the same value must not raise a second event.
			container.Header = "Studio A";
			container.ShowHeader = true;
			container.ItemsCanMove = false;
			container.Items.Add(new DiagramContainer(10, 10, 50, 50));

			Assert.Equal(new[] { "Studio A" }, headers);
			Assert.False(container.ItemsCanMove);
			Assert.Same(container, container.Items[0].ParentItem);
		}
	}
}
