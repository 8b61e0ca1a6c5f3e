/*
 * Checks that shrinking a database on a server that never answers ends in a single message box
 * holding the SMO failure, with the form's cursor back at the default.
 */
using System.Windows.Forms;
using Xunit;
using ZalnoRo.Tests.CommonWin;
using ZalnoRo.Tests.ModuleWin;

namespace ZalnoRo.Tests.AdvancedDB
{
	public class RepairFormTests
	{
		[Fact]
		public void Shrink_without_a_reachable_server_ends_in_its_error_message()
		{
			using (var form = new ZalnoRo.AdvancedDB.RepairForm())
			{
				form.Show();
				// The part after the comma is the port, and nothing serves port 1 on the loopback
				// address, so the shrink must fail.
				Ui.Field<TextBox>(form, "textBoxServerName").Text = "127.0.0.1,1";
				Ui.Field<TextBox>(form, "textBoxDBName").Text = "ZalnoRo";
				using (var dialogs = new Dialogs())
				{
					Ui.Click(form, "Shrink DB");
					// The SMO failure is shown with its type as the caption.
					Assert.StartsWith("Microsoft.SqlServer.Management.Smo.FailedOperationException: ", Assert.Single(dialogs.Texts));
				}
				Assert.Equal(Cursors.Default, form.Cursor);
			}
		}
	}
}
