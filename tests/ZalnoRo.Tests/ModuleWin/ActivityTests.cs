using System;
using System.Activities;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Workflow.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraReports.UI;
using Twilio;
using Twilio.Clients;
using Xunit;
using ExpressAppWindowsFormsApplication = ZalnoRo.ExpressApp.Win.ExpressAppWindowsFormsApplication;
using ZalnoRo.Tests.Win;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Win;
using ZalnoRo.ExpressApp.Module.Win.Activities;
using ZalnoRo.Tests.Net;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>The workflow activities' own logic, run one at a time with the application's object spaces as the extension.</summary>
	[Collection("XafApplication")]
	public class ActivityTests : IDisposable
	{
		/// <summary>
		/// One program per test instance; Dispose below releases it after each test, so no object
		/// created here carries over into the next test.
		/// </summary>
		readonly TheProgram program = new TheProgram();
		ExpressAppWindowsFormsApplication app { get { return program.App; } }

		public void Dispose() { program.Dispose(); }

		[Fact]
		public void Template_found_by_key_name_is_merged_with_the_customer_and_a_missing_argument_is_refused()
		{
			// The template is committed and its object space disposed before the lookup, so
			// GetTemplateByKeyName has to find it in the database, not in a space the test still
			// holds.
			using(IObjectSpace os = app.CreateObjectSpace(typeof(Template)))
			{
				var template = os.CreateObject<Template>();
				template.Name = "Thanks";
				template.KeyName = "THANKS";
				template.SnxBytes = Encoding.UTF8.GetBytes("Thank you { SNTEXT FirstName } { SNTEXT LastName }!");
				os.CommitChanges();
			}
			// The customer is never committed, so the merge below has to work from the object's
			// in-memory property values.
			var customer = app.CreateObjectSpace(typeof(Customer)).CreateObject<Customer>();
			customer.FirstName = "Ada";
			customer.LastName = "Lovelace";

			// The object space provider is passed as the workflow extension because this activity
			// queries for the template by key; its found object comes back under "Result".
			var found = (Template)WorkflowInvoker.Invoke(new GetTemplateByKeyName(), new Dictionary<string, object> { ["KeyName"] = "THANKS" }, app.ObjectSpaceProvider)["Result"];
			// No extension is passed here: GenerateTemplate needs nothing beyond the template and
			// target object it is given.
			var merged = WorkflowInvoker.Invoke(new GenerateTemplate(), new Dictionary<string, object> { ["Template"] = found, ["TargetObject"] = customer });

			Assert.Equal("Thank you Ada Lovelace!", merged["TextResult"]);
			// StreamResult carries the same merged text as TextResult, and it must be readable
			// from its start without seeking.
			Assert.Equal("Thank you Ada Lovelace!", new StreamReader((Stream)merged["StreamResult"]).ReadToEnd());
			// Leaving out TargetObject has to fail with ArgumentException rather than produce a
			// half-merged text.
			Assert.Throws<ArgumentException>(() => WorkflowInvoker.Invoke(new GenerateTemplate(), new Dictionary<string, object> { ["Template"] = found }));
		}

		/// <summary>
		/// Turns name/value pairs into the input dictionary; for example, ("To", "x"), ("Body",
		/// "y") becomes { To = x, Body = y }. A repeated name makes ToDictionary throw. No
		/// extension is passed, so Run suits only activities that do not look anything up through
		/// the object space provider.
		/// </summary>
		static IDictionary<string, object> Run(Activity activity, params (string name, object value)[] inputs)
		{
			return WorkflowInvoker.Invoke(activity, inputs.ToDictionary(i => i.name, i => i.value));
		}

		/// <summary>The studio, with its e-mail going out through the SMTP server on the port, with its login.</summary>
		static Location Studio(IObjectSpace os, int smtpPort)
		{
			// Loads the current location into the caller's object space and sets its mail options
			// without committing; each caller commits after adding its own objects.
			var location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			location.WorkflowOptions.Email = "studio@example.com";
			location.WorkflowOptions.DisplayName = "My Studio";
			location.WorkflowOptions.Host = "127.0.0.1";
			// The port comes from the listener, so the studio's mail goes to the test's listener
			// on 127.0.0.1.
			location.WorkflowOptions.Port = smtpPort;
			location.WorkflowOptions.UseAuthentication = true;
			location.WorkflowOptions.UserName = "studio@example.com";
			location.WorkflowOptions.Password = "secret";
			return location;
		}

		static Customer NewCustomer(IObjectSpace os, string first, string last)
		{
			var customer = os.CreateObject<Customer>();
			customer.FirstName = first;
			customer.LastName = last;
			return customer;
		}

		[Fact]
		public void Reminder_email_takes_the_studio_subject_and_the_merged_body_and_sends_the_pdf_through_the_studio_smtp_server()
		{
			// Every message the activity sends ends up in smtp.Mails, which the asserts after the
			// loop read.
			using(var smtp = new NetTests.SmtpListener(0))
			{
				IObjectSpace os = app.CreateObjectSpace(typeof(Location));
				Location location = Studio(os, smtp.Port);
				var subject = os.CreateObject<LocationCustomText>();
				subject.Location = location;
				// The subject row links the studio to a CustomText that must already exist under
				// this key in the database; FindObject returns the existing row.
				subject.CustomText = os.FindObject<CustomText>(new BinaryOperator(nameof(CustomText.KeyName), "WORKFLOW_APPOINTMENT_REMINDER_EMAIL_SUBJECT"));
				subject.Value = "See you tomorrow";
				var template = os.CreateObject<Template>();
				template.Name = "Reminder";
				template.SnxBytes = Encoding.UTF8.GetBytes("Hello { SNTEXT FirstName }, your appointment is tomorrow.");
				// Everything is committed before the activities run, so the lookups see the
				// subject text and the template.
				os.CommitChanges();

				// Order matters: the first customer's mail is expected at Mails[0] and the second
				// customer's at Mails[1].
				foreach(Customer customer in new[] { NewCustomer(os, "Ada", "Lovelace"), NewCustomer(os, "Alan", "Turing") })
				{
					var text = Run(new GetLocationCustomText(), ("Location", location), ("KeyName", "WORKFLOW_APPOINTMENT_REMINDER_EMAIL_SUBJECT"));
					var merged = Run(new GenerateTemplate(), ("Template", template), ("TargetObject", customer));
					Run(new SendEmail(), ("Location", location), ("To", customer.FirstName.ToLower() + "@example.com"), ("Subject", text["Result"]), ("Body", merged["TextResult"]),
						("AttachmentStream", merged["StreamResult"]), ("AttachmentFileName", "Reminder.pdf"));
				}
				// A mistyped address is refused before anything is sent.
				Assert.Throws<FormatException>(() => Run(new SendEmail(), ("Location", location), ("To", "grace at example.com"), ("Subject", "x"), ("Body", "x")));

				// Only two mails arrived: the send to the mistyped address threw before it reached
				// the server.
				Assert.Equal(2, smtp.Mails.Count);
				Assert.All(smtp.Mails, m => Assert.Contains("Subject: See you tomorrow", m));
				// The To header carries the address as its own display name as well.
				Assert.Contains("To: \"ada@example.com\" <ada@example.com>", smtp.Mails[0]);
				Assert.Contains("Hello Alan, your appointment is tomorrow.", smtp.Mails[1]);
				Assert.Contains("Reminder.pdf", smtp.Mails[1]);
				// The attachment is sent base64-encoded, so the merged text's UTF-8 bytes, encoded
				// the same way, must appear in the raw message.
				Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("Hello Alan, your appointment is tomorrow.")), smtp.Mails[1]);
			}
		}

		[Fact]
		public void Stored_report_generated_for_a_customer_takes_its_parameter_and_exports_to_pdf()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(ReportData));
			var data = os.CreateObject<ReportData>();
			// The report is designed in code, saved into ReportData and then disposed; from this
			// point on only the stored form is used.
			using(var design = new XafReport { ReportName = "Customer card" })
			{
				// The Studio parameter is declared with no value, and the header label reads it
				// through [Parameters.Studio].
				design.Parameters.Add(new DevExpress.XtraReports.Parameters.Parameter { Name = "Studio" });
				var header = new ReportHeaderBand();
				header.Controls.Add(new XRLabel { Text = "Card of [Parameters.Studio]" });
				var detail = new DetailBand();
				var name = new XRLabel();
				// The detail label's text is computed before printing from the bound row, giving
				// first name, a space and last name.
				name.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[FirstName] + ' ' + [LastName]"));
				detail.Controls.Add(name);
				design.Bands.Add(header);
				design.Bands.Add(detail);
				data.SaveReport(design);
			}
			Customer ada = NewCustomer(os, "Ada", "Lovelace"), alan = NewCustomer(os, "Alan", "Turing");
			os.CommitChanges();

			// Each customer is paired with a different studio value. The second row must show "Ink
			// Co", which shows that each GenerateReport run loads a fresh report and does not keep
			// the previous parameter value.
			foreach(var (customer, studio) in new[] { (ada, "My Studio"), (alan, "Ink Co") })
			{
				// GenerateReport needs the object space provider to load the stored report and
				// bind it to the target object.
				var report = (XafReport)WorkflowInvoker.Invoke(new GenerateReport(), new Dictionary<string, object> { ["ReportData"] = data, ["TargetObject"] = customer }, app.ObjectSpaceProvider)["XafReport"];
				// RequestParameters must be off, or the export would stop to ask for parameter
				// values.
				Assert.False(report.RequestParameters);
				Run(new SetReportParameter(), ("XafReport", report), ("ParameterName", "Studio"), ("ParameterValue", studio));
				var pdf = (Stream)Run(new ExportReportToPdf(), ("XafReport", report))["StreamResult"];
				// The export is read back as plain text: header line, newline, detail line. For
				// the second pair that is "Card of Ink Co", a newline, then "Alan Turing".
				Assert.Equal("Card of " + studio + Environment.NewLine + customer.FirstName + " " + customer.LastName, new StreamReader(pdf).ReadToEnd());
			}
		}

		/// <summary>
		/// The text-message gateway on 127.0.0.1 that the test points the Twilio client at: it keeps
		/// the form of each message it accepts and refuses a number not in E.164 form, as the
		/// gateway does.
		/// </summary>
		sealed class SmsGateway : IDisposable
		{
			/// <summary>
			/// Accepts the client's HTTP requests on the loopback port chosen in the constructor.
			/// </summary>
			readonly HttpListener listener = new HttpListener();
			/// <summary>
			/// The decoded form fields of each accepted message. Serve adds to this list on its own
			/// thread under a lock, and the test reads it only after the sends have returned.
			/// </summary>
			public readonly List<Dictionary<string, string>> Messages = new List<Dictionary<string, string>>();
			public readonly int Port;

			public SmsGateway(string accountSid, string authToken)
			{
				// Binding a TcpListener to port 0 lets the system choose a free port. The probe is
				// stopped again so that HttpListener can take that port.
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				// HttpListener prefixes must end with a slash; this one matches every path on the
				// port.
				listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
				listener.Start();
				// A background thread, so a Serve call blocked in GetContext does not keep the
				// test process alive.
				new Thread(Serve) { IsBackground = true }.Start();
				// The library sends to its own address; this client sends its requests here instead.
				TwilioClient.Init(accountSid, authToken);
				// ToGateway runs before the real handler, so every request leaves the client
				// already readdressed to this listener.
				var http = new System.Net.Http.HttpClient(new ToGateway(Port) { InnerHandler = new System.Net.Http.HttpClientHandler() });
				// SetRestClient changes process-wide client state; Dispose calls Invalidate to
				// undo it, so later code does not keep sending here.
				TwilioClient.SetRestClient(new TwilioRestClient(accountSid, authToken, httpClient: new Twilio.Http.SystemNetHttpClient(http)));
			}

			sealed class ToGateway : System.Net.Http.DelegatingHandler
			{
				readonly int port;
				/// <summary>
				/// Keeps the port of the listener that every request gets redirected to.
				/// </summary>
				public ToGateway(int port) { this.port = port; }
				protected override System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> SendAsync(System.Net.Http.HttpRequestMessage request, CancellationToken token)
				{
					// Only the scheme, host and port are replaced; the path and query the library
					// built are kept, so the form still arrives at the same resource path.
					request.RequestUri = new UriBuilder(request.RequestUri) { Scheme = "http", Host = "127.0.0.1", Port = port }.Uri;
					return base.SendAsync(request, token);
				}
			}

			/// <summary>
			/// Answers one request at a time until the listener is closed. At that point GetContext
			/// throws and the catch ends the thread.
			/// </summary>
			void Serve()
			{
				try
				{
					while(true)
					{
						HttpListenerContext context = listener.GetContext();
						// Parses the URL-encoded body. For example,
						// "To=%2B15005550006&Body=See+you" gives To "+15005550006" and Body "See
						// you". '+' is turned into a space before unescaping, so an encoded %2B
						// still comes out as a literal '+'.
						var form = new StreamReader(context.Request.InputStream).ReadToEnd().Split('&').Select(p => p.Split('='))
							.ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1].Replace('+', ' ')));
						// E.164 form here means '+', then a digit from 1 to 9, then 7 to 14 more
						// digits, for 8 to 15 digits in all. "+447700900123" passes; "555-0006"
						// fails because it has no '+'.
						bool valid = Regex.IsMatch(form["To"], @"^\+[1-9]\d{7,14}$");
						if(valid) lock(Messages) Messages.Add(form);
						// An accepted message gets a sid numbered by the count of accepted
						// messages (SM1, SM2); a refused one gets an error body naming the number.
						string json = valid
							? "{\"sid\":\"SM" + Messages.Count + "\",\"status\":\"queued\",\"to\":\"" + form["To"] + "\"}"
							: "{\"code\":21211,\"message\":\"The 'To' number " + form["To"] + " is not a valid phone number.\",\"status\":400}";
						byte[] bytes = Encoding.UTF8.GetBytes(json);
						// 201 marks the message as created. With 400, the client raises the
						// ApiException that the test expects for the bad number.
						context.Response.StatusCode = valid ? 201 : 400;
						context.Response.ContentType = "application/json";
						context.Response.OutputStream.Write(bytes, 0, bytes.Length);
						// Closing the response sends it and frees the connection for the next
						// request.
						context.Response.Close();
					}
				}
				catch(Exception) { } // the listener was stopped
			}

			public void Dispose()
			{
				// Invalidate comes first, so the process-wide client is reset before the listener
				// goes away; closing the listener then makes GetContext throw and ends Serve.
				TwilioClient.Invalidate();
				listener.Close();
			}
		}

		[Fact]
		public void Text_message_goes_to_the_gateway_from_the_studio_number_and_a_bad_number_is_logged_and_rethrown()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Location));
			var location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			location.WorkflowOptions.TwilioAccountSid = "AC11111111111111111111111111111111";
			location.WorkflowOptions.TwilioAuthToken = "token";
			location.WorkflowOptions.TwilioPhoneNumber = "+15005550001";
			// The studio's account, token and sending number are committed before any send,
			// because SendSms reads them from the location.
			os.CommitChanges();
			// The gateway builds its client with the same account and token as the studio, so the
			// activity's requests go through that redirected client.
			using(var gateway = new SmsGateway("AC11111111111111111111111111111111", "token"))
			{
				Run(new SendSms(), ("Location", location), ("To", "+15005550006"), ("Body", "See you tomorrow at 10"));
				Run(new SendSms(), ("Location", location), ("To", "+447700900123"), ("Body", "See you on Friday"));
				// The gateway refuses this number with a 400, and the resulting ApiException
				// escapes the activity.
				Assert.Throws<Twilio.Exceptions.ApiException>(() => Run(new SendSms(), ("Location", location), ("To", "555-0006"), ("Body", "x")));

				// Only the two valid numbers were kept, in send order, and both carry the studio's
				// number as From.
				Assert.Equal(new[] { "+15005550006|+15005550001|See you tomorrow at 10", "+447700900123|+15005550001|See you on Friday" },
					gateway.Messages.Select(m => m["To"] + "|" + m["From"] + "|" + m["Body"]));
				// Exactly one SystemMessage in the Twilio category names the refused number, so
				// the activity logged the failure before rethrowing it.
				Assert.Contains("555-0006", app.CreateObjectSpace(typeof(SystemMessage)).GetObjects<SystemMessage>().Single(m => m.Category == "Twilio").Message);
			}
		}

		[Fact]
		public void Module_updater_on_an_old_database_moves_user_template_fields_off_Address1()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Template));
			var card = os.CreateObject<Template>();
			card.Name = "Card";
			card.ObjectTypeName = typeof(Customer).FullName;
			// A user template whose field reads the city through Address1.
			card.SnxBytes = Encoding.UTF8.GetBytes("{ SNTEXT FirstName } of { SNTEXT Address1.City }");
			var builtIn = os.CreateObject<Template>();
			builtIn.Name = "Built in";
			builtIn.ObjectTypeName = typeof(Customer).FullName;
			// The built-in template has the same kind of field, to show that the updater leaves
			// built-in templates alone.
			builtIn.IsBuiltInTemplate = true;
			builtIn.SnxBytes = Encoding.UTF8.GetBytes("{ SNTEXT Address1.City }");
			os.CommitChanges();

			// Runs the module updaters as if the database had the given version, commits them in
			// their own object space, then refreshes os and returns the user template's stored
			// text.
			Func<Version, string> update = version =>
			{
				using(IObjectSpace updating = app.CreateObjectSpace(typeof(Template)))
				{
					// Single requires exactly one Windows Forms module in the application; only
					// that module's updaters are run.
					foreach(var updater in app.Modules.OfType<ExpressAppWindowsFormsModule>().Single().GetModuleUpdaters(updating, version)) updater.UpdateDatabaseAfterUpdateSchema();
					updating.CommitChanges();
				}
				// Refresh reloads the committed values into os; without it, os would keep
				// returning the template text it already had in memory.
				os.Refresh();
				return Encoding.UTF8.GetString(os.GetObject(card).SnxBytes);
			};
			// Databases from 947 on already have the fields moved.
			Assert.Equal("{ SNTEXT FirstName } of { SNTEXT Address1.City }", update(new Version(1, 0, 0, 947)));
			// The 947 run came first and left the text alone. The 900 run rewrites "Address1.City"
			// to "City".
			Assert.Equal("{ SNTEXT FirstName } of { SNTEXT City }", update(new Version(1, 0, 0, 900)));
			// Even after the 900 update, the built-in template still reads Address1.City.
			Assert.Equal("{ SNTEXT Address1.City }", Encoding.UTF8.GetString(os.GetObject(builtIn).SnxBytes));
		}

		[Fact]
		public void Opening_a_news_item_marks_it_read_and_task_help_needs_a_link_and_both_hand_the_link_to_the_browser()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(NewsFeed));
			var winter = os.CreateObject<NewsFeed>();
			winter.Title = "Winter hours";
			winter.Url = "http://127.0.0.1:1/news/winter";
			winter.Published = DateTime.Today;
			var old = os.CreateObject<NewsFeed>();
			old.Title = "Summer hours";
			old.Url = "http://127.0.0.1:1/news/summer";
			old.Published = DateTime.Today.AddMonths(-6);
			// One item already read and one unread, so the assert below has to see the unread one
			// marked.
			old.IsRead = true;
			var linked = os.CreateObject<ZalnoRoTask>();
			linked.Subject = "Set up text messages";
			linked.HelpLink = "http://127.0.0.1:1/help/sms";
			var plain = os.CreateObject<ZalnoRoTask>();
			plain.Subject = "Count the till";
			os.CommitChanges();

			ListView news = app.CreateListView(os, typeof(NewsFeed), true);
			Window window = program.Show(news);
			// The list view's show-object action, found by id in the shown window.
			var open = TheProgram.Action<SimpleAction>(window, "ListViewShowObject");
			// No browser on this machine: the link reaches the shell and goes no further.
			foreach(NewsFeed item in new[] { winter, old })
			{
				news.Select(item);
				// The stack trace runs through BrowserHelper.LaunchUrl, which proves the action
				// got as far as launching the item's URL.
				Assert.Contains("BrowserHelper.LaunchUrl", Assert.Throws<System.ComponentModel.Win32Exception>(() => open.DoExecute()).StackTrace);
			}
			// A fresh object space reads stored values, so the IsRead flag set by opening an item
			// was committed.
			Assert.All(app.CreateObjectSpace(typeof(NewsFeed)).GetObjects<NewsFeed>(), n => Assert.True(n.IsRead));

			ListView tasks = app.CreateListView(os, typeof(ZalnoRoTask), true);
			window = program.Show(tasks);
			var help = TheProgram.Action<SimpleAction>(window, "TaskHelp");
			tasks.Select(plain);
			// The help action stays disabled for a task that has no HelpLink.
			Assert.False(help.Enabled);
			tasks.Select(linked);
			Assert.Contains("BrowserHelper.LaunchUrl", Assert.Throws<System.ComponentModel.Win32Exception>(() => help.DoExecute()).StackTrace);
		}

		[Fact]
		public void Messages_are_skipped_without_a_studio_or_its_settings_and_a_refusing_mail_server_is_logged_and_rethrown()
		{
			// The studio is pointed at this listener, and the test expects a send to it to fail
			// with an SmtpException while no mail is kept.
			using(var smtp = new NetTests.SmtpListener(1))
			{
				IObjectSpace os = app.CreateObjectSpace(typeof(Location));
				Location studio = Studio(os, smtp.Port);
				// A location whose mail and text settings were never set.
				var unset = os.CreateObject<Location>();
				unset.Name = "New Studio";
				os.CommitChanges();

				// With a null location and with a location that has no settings, both activities
				// return without throwing and send nothing.
				foreach(Location location in new[] { null, unset })
				{
					Run(new SendEmail(), ("Location", location), ("To", "ada@example.com"), ("Subject", "Hi"), ("Body", "Hi"));
					Run(new SendSms(), ("Location", location), ("To", "+15005550006"), ("Body", "Hi"));
				}
				Assert.Throws<System.Net.Mail.SmtpException>(() => Run(new SendEmail(), ("Location", studio), ("To", "ada@example.com"), ("Subject", "Hi"), ("Body", "Hi")));

				Assert.Empty(smtp.Mails);
				// Exactly one SMTP-category SystemMessage records the refusal, so SendEmail logged
				// it before rethrowing.
				Assert.Contains("returned an error", app.CreateObjectSpace(typeof(SystemMessage)).GetObjects<SystemMessage>().Single(m => m.Category == "SMTP").Message);
			}
		}

		[Fact]
		public void Custom_text_prefers_the_studio_translation_then_the_studio_text_then_the_default_and_is_empty_without_a_studio_or_key()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Location));
			var location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			// Both languages have to exist in the database already; only Spanish gets translations
			// below.
			Language spanish = os.FindObject<Language>(new BinaryOperator(nameof(Language.Name), "Spanish")), french = os.FindObject<Language>(new BinaryOperator(nameof(Language.Name), "French"));
			var policy = os.FindObject<CustomText>(new BinaryOperator(nameof(CustomText.KeyName), "DEPOSIT_POLICY"));
			var defaultSpanish = os.CreateObject<CustomTextTranslation>();
			defaultSpanish.CustomText = policy;
			defaultSpanish.Language = spanish;
			defaultSpanish.Value = "Política de depósito";
			os.CommitChanges();
			// Runs GetLocationCustomText with no extension and returns its Result for a key, a
			// location and a language.
			Func<string, Location, Language, object> text = (key, loc, language) => Run(new GetLocationCustomText(), ("Location", loc), ("KeyName", key), ("Language", language))["Result"];

			Assert.Equal("Política de depósito", text("DEPOSIT_POLICY", location, spanish));
			// With no French translation and no studio text yet, the default CustomText value is
			// returned.
			Assert.Equal(policy.Value, text("DEPOSIT_POLICY", location, french));
			var own = os.CreateObject<LocationCustomText>();
			own.Location = location;
			own.CustomText = policy;
			own.Value = "Deposits are kept on a no-show.";
			var ownSpanish = os.CreateObject<LocationCustomTextTranslation>();
			ownSpanish.LocationCustomText = own;
			ownSpanish.Language = spanish;
			ownSpanish.Value = "El depósito se pierde si no viene.";
			os.CommitChanges();
			// With a studio text and its own Spanish translation present, that translation takes
			// precedence over the default Spanish translation.
			Assert.Equal("El depósito se pierde si no viene.", text("DEPOSIT_POLICY", location, spanish));
			// With no studio French translation, the studio's own text beats the default value.
			Assert.Equal("Deposits are kept on a no-show.", text("DEPOSIT_POLICY", location, french));
			// An unknown key gives an empty string, not null.
			Assert.Equal("", text("NO_SUCH_TEXT", location, null));
			// Without a location, the result is an empty string as well.
			Assert.Equal("", text("DEPOSIT_POLICY", null, null));
		}

		[Fact]
		public void Template_merge_takes_the_translation_of_the_language_or_the_template_and_html_and_a_report_parameter_must_exist()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Template));
			Language spanish = os.FindObject<Language>(new BinaryOperator(nameof(Language.Name), "Spanish")), french = os.FindObject<Language>(new BinaryOperator(nameof(Language.Name), "French"));
			var template = os.CreateObject<Template>();
			template.Name = "Greeting";
			// The '&' is there to show the HTML merge escaping it.
			template.SnxBytes = Encoding.UTF8.GetBytes("Hello { SNTEXT FirstName } & co");
			var translation = os.CreateObject<TemplateTranslation>();
			translation.Template = template;
			translation.Language = spanish;
			translation.SnxBytes = Encoding.UTF8.GetBytes("Hola { SNTEXT FirstName }");
			Customer ada = NewCustomer(os, "Ada", "Lovelace");
			os.CommitChanges();
			// Runs GenerateTemplate for the one customer and returns TextResult for a template, a
			// language and the HTML flag.
			Func<Template, Language, bool, object> merge = (t, language, html) => Run(new GenerateTemplate(), ("Template", t), ("TargetObject", ada), ("Language", language), ("TemplateIsHtml", html))["TextResult"];

			// A translation for the language replaces the template's own text.
			Assert.Equal("Hola Ada", merge(template, spanish, false));
			// French has no translation, so the template's own text is used.
			Assert.Equal("Hello Ada & co", merge(template, french, false));
			// With the HTML flag, the merged text is wrapped in html and body tags and '&' becomes
			// "&amp;".
			Assert.Equal("<html><body>Hello Ada &amp; co</body></html>", merge(template, null, true));
			// A null template gives a null TextResult instead of an exception.
			Assert.Null(merge(null, null, false));
			// Setting a parameter that the report does not declare fails with
			// NullReferenceException.
			Assert.Throws<NullReferenceException>(() => Run(new SetReportParameter(), ("XafReport", new XafReport()), ("ParameterName", "Studio"), ("ParameterValue", "Ink Co")));
		}
	}
}
