using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Xunit;
using ZalnoRo.Tests.ModuleWin;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.Tests.Win
{
	/// <summary>
	/// The views, navigation items and report scripts that 016's model and reports name, through
	/// the program's application behind the licence gate.
	/// </summary>
	[Collection("XafApplication")]
	public class ModelViewsTests : IDisposable
	{
		readonly TheProgram program = new TheProgram();
		public void Dispose() { program.Dispose(); }

		[Fact]
		public void Save_and_clone_gives_the_copy_one_row_for_the_studio_with_the_next_barcode()
		{
			IObjectSpace os = program.App.CreateObjectSpace(typeof(InventoryItem));
			var ring = os.CreateObject<InventoryItem>();
			ring.Name = "Ring";
			ring.LocationContext.SalePrice = 10m;
			ring.LocationContext.Barcode = "10000001";
			os.CommitChanges();
			Window window = program.ShowDetail(os, ring);

			// The copy opens in its own window, a modal form here (no main form runs).
			InventoryItem copy = null;
			using(new Dialogs((typeof(System.Windows.Forms.Form), f => copy = (InventoryItem)program.Shown.CurrentObject)))
				TheProgram.Action<SimpleAction>(window, "SaveAndClone").DoExecute();

			Assert.NotSame(ring, copy);
			LocationInventoryItem row = Assert.Single(copy.Locations);
			Assert.Equal(("My Studio", 10m, "10000002"), (row.Location.Name, row.SalePrice, row.Barcode));
		}
	}
}
