/*
 * Opens the shared Windows Forms dialogs and drives them through Ui. Each test shows a form,
 * clicks a button by the start of its text or types keys, then reads the form's result properties
 * or its private controls. Where a form reports an error or works in the background, Dialogs
 * collects the text of the message boxes shown meanwhile, and its WaitFor keeps work moving until
 * a condition holds. Tests cover the connection health inspector, the clock-in prompt, the card
 * swipe form, the connection string form and the overpayment options dialog.
 */
using System;
using System.Windows.Forms;
using Xunit;
using ZalnoRo.Common.Win;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.Common.Win.Forms.Invoices;
using ZalnoRo.CreditCard;

namespace ZalnoRo.Tests.CommonWin
{
    public class FormsTests
    {
        [Fact]
        public void HealthInspectorListsTheIssueOfAnUnreachableServer()
        {
            // The inspector's background worker reports back through the context current at its
            // start; this thread runs what it posts, as the program's message loop does.
            using (var dialogs = new ZalnoRo.Tests.ModuleWin.Dialogs())
            {
                var form = new ConnectionHealthInspector(new Exception("A network-related error occurred"), "Data Source=nohost.invalid;Initial Catalog=Studio;User ID=studio;Password=pw", false);
                form.Show();
                var fix = Ui.Field<Button>(form, "buttonFix");
                // The fix button's text changing to the retry wording marks the end of the
                // background check. The summary label is only read after that.
                Assert.True(dialogs.WaitFor(() => fix.Text == "Try again", 10000));
                var summary = Ui.Field<Label>(form, "labelControlSummary").Text;
                Assert.Contains("SERVER NOT FOUND", summary);
                Assert.Contains("'nohost.invalid' could not be found", summary);
                Assert.Contains("Check the server name", summary);
                form.Dispose();
            }
        }

        [Fact]
        public void ClockInPromptReturnsTheChosenTile()
        {
            using (var form = new TimeEntryPromptForm(false, "Ann", true, TimeSpan.FromHours(1), TimeSpan.FromHours(30)))
            {
                form.Show();
                Ui.Click(form, "Clock-in only");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(TimeEntryPromptForm.TimeEntryPromptFormResponseType.ClockIn, form.TimeEntryPromptFormResponse);
                Assert.False(form.LogOn);
            }
        }

        [Fact]
        public void SwipeFormTurnsTrackDataIntoACard()
        {
            using (var form = new MagstripePaymentCardSwipeForm())
            {
                form.Show();
                // The trailing carriage return closes the typed swipe before Card is checked.
                Ui.Type(form, Constants.CREDITCARD_MAGSTRIPE_DEMO + "\r");
                Assert.Equal("4012000010000", form.Card.PrimaryAccountNumber);
                Assert.Equal(PaymentCardType.Visa, form.Card.Type);
            }
        }

        [Fact]
        public void SwipeFormRejectsGarbage()
        {
            using (var form = new MagstripePaymentCardSwipeForm())
            {
                form.Show();
                Ui.Type(form, "hello world\r");
                Assert.Null(form.Card);
                Assert.StartsWith("InvalidFormat", Ui.Field<Label>(form, "labelStatus").Text);
            }
        }

        [Fact]
        public void ConnectionFormWithWindowsAuthenticationTriesTheConnection()
        {
            // Port 1 on the loopback address and a one-second connect timeout make the attempt
            // fail quickly.
            using (var form = new ConnectionStringForm("Data Source=127.0.0.1,1;Initial Catalog=Studio;Integrated Security=True;Connect Timeout=1"))
            using (var dialogs = new ZalnoRo.Tests.ModuleWin.Dialogs())
            {
                form.Show();
                Ui.Click(form, "OK");
                // The user name is not asked for: the connection is tried and its error box shows.
                Assert.StartsWith(form.Text + ": Could not connect to the database.", Assert.Single(dialogs.Texts));
            }
        }

        [Fact]
        public void OverpaymentDialogReturnsTheChosenOption()
        {
            using (var form = new CustomerInvoiceOverpaymentOptionsForm(12.5m, 1, true, false))
            {
                form.Show();
                // Ui.Click matches on the start of a button's text, so only the leading words of
                // the label are given.
                Ui.Click(form, "Tip (Cash now)");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(OverpaymentOptionResult.FullTipCash, form.OverpaymentOptionResult);
            }
        }
    }
}
