/*
 * Runs the real main form for each test. RunMainWindow starts the application's blocking message
 * loop, and a one-shot timer runs the test's steps inside that loop, then closes the form so Start
 * returns. A failure inside the loop is stored and rethrown afterwards, so xUnit sees it. Each
 * test gets a new host, which xUnit disposes through Dispose.
 */
using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win.Templates.Bars;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Win.Model;
using ZalnoRo.Tests.ModuleWin;

namespace ZalnoRo.Tests.Win
{
	/// <summary>The program's main window as Start opens it for the logged-on user: navigation, content area, ribbon and popups.</summary>
	[Collection("XafApplication")]
	public class MainWindowTests : IDisposable
	{
		readonly TheProgram program = new TheProgram();

		public void Dispose() { program.Dispose(); }

		/// <summary>Starts the program's main window; the steps run on its message loop, then it closes.</summary>
		void RunMainWindow(Action<Form> steps)
		{
			// An exception thrown on the message loop would not reach the test method, so the tick
			// stores it here.
			Exception failure = null;
			using(var timer = new System.Windows.Forms.Timer { Interval = 100 })
			{
				timer.Tick += (s, e) =>
				{
					// The timer is stopped first, so the steps run once even if they outlast the
					// 100 ms interval.
					timer.Stop();
					try { steps(program.App.MainForm); }
					catch(Exception ex) { failure = ex; }
					// Closing the main form ends the loop that Start began; this runs even after a
					// failure.
					program.App.MainForm.Close();
				};
				timer.Start();
				program.App.Start();
			}
			// Capture().Throw() rethrows with the original stack trace.
			if(failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
		}

		[Fact]
		public void The_navigation_lists_the_default_class_options_lists()
		{
			RunMainWindow(form =>
			{
				var tree = (TreeView)form.Controls["Navigation"];
				// Ids come from the second level: top nodes are groups, and their children carry
				// ChoiceActionItem tags.
				var ids = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Select(n => ((ChoiceActionItem)n.Tag).Id).ToList();
				Assert.Contains("Customer_ListView", ids);
				Assert.Contains("CustomerInvoice_ListView", ids);
				Assert.Contains("GiftCard_ListView", ids);
			});
		}

		[Fact]
		public void Lists_open_one_after_another_in_the_main_window_which_starts_with_a_view()
		{
			RunMainWindow(form =>
			{
				Window main = program.App.MainWindow;
				Assert.NotNull(main.View);
				var navigation = main.GetController<ShowNavigationItemController>().ShowNavigationItemAction;
				foreach(string id in new[] { "Customer_ListView", "Appointment_ListView", "CustomerInvoice_ListView" })
				{
					navigation.DoExecute(navigation.Items.FindItemByID(id));
					Assert.Equal(id, main.View.Id);
					// Each navigation replaces the content area, leaving exactly one grid.
					Assert.Single(form.Controls["Content"].Controls.OfType<DataGridView>());
				}
				Assert.Same(form, program.App.MainForm);
				Assert.NotNull(form.Controls["Navigation"]);
				// No extra windows were opened; every list used the main window.
				Assert.Empty(program.App.ShowViewStrategy.Windows);
			});
		}

		[Fact]
		public void The_main_window_is_the_ribbon_form_whose_touch_selector_switches_touch_mode()
		{
			var options = ((IModelOptionsZalnoRoWinModule)program.App.Model.Options).ZalnoRoWinModule;
			RunMainWindow(form =>
			{
				var ribbon = Assert.IsType<MainFormV2>(form).Ribbon;
				Assert.Equal("File", ribbon.ApplicationButtonText);
				Assert.Contains("User Guide", ribbon.PageHeaderItemLinks.Select(i => i.Caption));
				// The ribbon is cast to ToolStrip to reach its items by name.
				var selector = (ToolStripButton)((ToolStrip)ribbon).Items["TouchUISelector"];
				selector.PerformClick();
				Assert.True(options.EnableTouchMode);
				selector.PerformClick();
				Assert.False(options.EnableTouchMode);
			});
		}

		[Fact]
		public void A_popup_opens_modally_and_only_OK_runs_it_so_Record_Walkout_saves_once()
		{
			int popups = 0;
			Func<int> walkouts = () => program.App.CreateObjectSpace(typeof(Walkout)).GetObjects<Walkout>().Count;
			using(var dialogs = new Dialogs((typeof(Form), f =>
			{
				var reason = f.Controls.Find(nameof(Walkout.WalkoutReason), true).OfType<ComboBox>().SingleOrDefault();
				// Forms without a walkout-reason box are ignored. The first walkout popup bumps
				// the counter and is left unanswered, so it closes without OK.
				if(reason == null || popups++ == 0) return;
				reason.SelectedIndex = 0;
				// Setting SelectedIndex in code doesn't raise SelectionChangeCommitted, so the
				// protected handler is invoked by reflection.
				typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(reason, new object[] { EventArgs.Empty });
				f.AcceptButton.PerformClick();
			})))
			{
				RunMainWindow(form =>
				{
					var record = form.Controls.Find("QuickWalkout", true).OfType<Button>().Single();
					record.PerformClick();
					// The unanswered first popup saved nothing; the accepted second one saves
					// exactly one walkout.
					Assert.Equal(0, walkouts());
					record.PerformClick();
					Assert.Equal(1, walkouts());
				});
				// Both popups passed through the helper.
				Assert.Equal(2, dialogs.Texts.Count);
			}
		}
	}
}
