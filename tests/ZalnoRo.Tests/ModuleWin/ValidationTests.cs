/*
 * Calls the email rule directly, with no application: surrounding spaces pass, while empty text, a
 * dotless domain, a doubled @ or an inner space fail.
 */
using Xunit;
using ZalnoRo.ExpressApp.Module.Win.Validation;

namespace ZalnoRo.Tests.ModuleWin
{
	public class ValidationTests
	{
		[Fact]
		public void Email_rule_accepts_one_address_and_refuses_blank_or_malformed_text()
		{
			var rule = new EmailValidationRule();
			Assert.True(rule.Validate(null, " ink@studio.example "));
			Assert.False(rule.Validate(null, ""));
			Assert.False(rule.Validate(null, "ink@studio"));
			Assert.False(rule.Validate(null, "ink@@studio.example"));
			Assert.False(rule.Validate(null, "ink studio@example.com"));
		}
	}
}
