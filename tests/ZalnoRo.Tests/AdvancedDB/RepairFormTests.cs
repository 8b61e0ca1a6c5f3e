using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using ZalnoRo.Tests.CommonWin;

namespace ZalnoRo.Tests.AdvancedDB
{
	public class RepairFormTests
	{
		[Fact]
		public void Shrink_without_a_reachable_server_ends_in_its_error_message()
		{
			using (var form = new ZalnoRo.AdvancedDB.Form1())
			{
				form.Show();
				Ui.Field<TextBox>(form, "textBoxServerName").Text = "127.0.0.1,1";
				Ui.Field<TextBox>(form, "textBoxDBName").Text = "ZalnoRo";
				var seen = new List<string>();
				using (Ui.AnswerDialogs(seen))
					Ui.Click(form, "Shrink DB");
				// The SMO failure is shown with its type as the caption.
				Assert.StartsWith("Microsoft.SqlServer.Management.Smo.FailedOperationException: ", Assert.Single(seen));
				Assert.Equal(Cursors.Default, form.Cursor);
			}
		}
	}
}
