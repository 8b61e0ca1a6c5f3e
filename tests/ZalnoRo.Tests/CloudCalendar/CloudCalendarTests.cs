/*
 * Uploads scheduler appointments to a local calendar server, which stores each calendar as an .ics
 * file in a temporary folder. The tests then check the stored iCalendar text, deletion by id, and
 * the calendar email. The constructor starts the server and points the process-wide
 * CloudCalendar.BASEURI at it; Dispose stops the server and deletes the folder. Storage binds Row
 * properties to appointment fields, and UploadOne uploads one row with customer details and one
 * without.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using CloudCalendarServer;
using DevExpress.XtraScheduler;
using Xunit;
using ZalnoRo.Cloud.Calendar;

namespace ZalnoRo.Tests.CloudCalendar
{
	// CloudCalendar.BASEURI is process-wide: these run apart from the integration service's tests,
	// which upload through it too.
	[Collection("XafApplication")]
	public class CloudCalendarTests : IDisposable
	{
		public class Row
		{
			public Guid Oid { get; set; }
			public DateTime StartOn { get; set; }
			public DateTime EndOn { get; set; }
			public string Subject { get; set; }
			public string Description { get; set; }
			public string FirstName { get; set; }
			public string Email { get; set; }
			public decimal QuotedAmount { get; set; }
		}

		private readonly string folder = Path.Combine(Path.GetTempPath(), "cc-" + Guid.NewGuid().ToString("N"));
		private readonly CalendarServer server;

		public CloudCalendarTests()
		{
			server = new CalendarServer(folder);
			server.Start();
			Cloud.Calendar.CloudCalendar.BASEURI = server.BaseUri;
		}

		public void Dispose()
		{
			server.Dispose();
			Directory.Delete(folder, true);
		}

		private static SchedulerStorage Storage(params Row[] rows)
		{
			var storage = new SchedulerStorage();
			storage.BeginInit();
			var m = storage.Appointments.Mappings;
			m.AppointmentId = "Oid";
			m.Start = "StartOn";
			m.End = "EndOn";
			m.Subject = "Subject";
			m.Description = "Description";
			storage.Appointments.DataSource = rows;
			// The custom fields CustomerFirstName, QuotedAmount and CustomerEmail read the
			// FirstName, QuotedAmount and Email properties. The upload adds these to the event
			// description.
			storage.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("CustomerFirstName", "FirstName"));
			storage.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("QuotedAmount", "QuotedAmount"));
			storage.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("CustomerEmail", "Email"));
			storage.EndInit();
			return storage;
		}

		private async Task<string> UploadOne(bool includeCustomerDetails)
		{
			var row = new Row { Oid = Guid.NewGuid(), StartOn = new DateTime(2026, 3, 2, 14, 0, 0), EndOn = new DateTime(2026, 3, 2, 16, 30, 0), Subject = "Sleeve, session 2", Description = "Linework", FirstName = "Ana", Email = "ana@example.com", QuotedAmount = 250m };
			var blank = new Row { Oid = Guid.NewGuid(), StartOn = new DateTime(2026, 3, 3, 10, 0, 0), EndOn = new DateTime(2026, 3, 3, 11, 0, 0), Subject = "Consult" };
			Assert.True(await Cloud.Calendar.CloudCalendar.Upload(Storage(row, blank), "artist", "Main Street", "le-1", includeCustomerDetails));
			// Removing each CRLF followed by a space unfolds the long lines that iCalendar folds,
			// so the assertions can match whole property lines.
			return File.ReadAllText(Path.Combine(folder, "le-1.ics")).Replace("\r\n ", "");
		}

		[Fact]
		public async Task Upload_StoresIcsWithCalendarPropertiesAndCustomerDetails()
		{
			string ics = await UploadOne(true);

			Assert.StartsWith("BEGIN:VCALENDAR\r\nPRODID:-//RENSATIX//RENSATIX Desktop//EN", ics);
			Assert.Contains("X-WR-CALNAME:Main Street\r\n", ics);
			Assert.Contains("REFRESH-INTERVAL;VALUE=DURATION:PT15M\r\n", ics);
			// The comma in the subject is written as backslash-comma, as iCalendar text values
			// require.
			Assert.Contains("DTSTART:20260302T140000\r\nDTEND:20260302T163000\r\nSUMMARY:Sleeve\\, session 2\r\n", ics);
			// The description is followed by a blank line, then the first name, the email and the
			// quoted amount, each joined by an escaped newline. The amount's formatting is not
			// checked.
			Assert.Contains("DESCRIPTION:Linework\\n\\nAna\\nana@example.com\\nQuoted Amount: ", ics);
			// No name, contacts or quote: the description stays as it was (empty, so not written).
			Assert.Contains("SUMMARY:Consult\r\nEND:VEVENT", ics);
			// Without customer details, the email is not written at all.
			Assert.DoesNotContain("ana@example.com", await UploadOne(false));
		}

		[Fact]
		public async Task Delete_RemovesTheUploadedCalendar_AndAnUnknownIdThrows()
		{
			await UploadOne(false);

			Assert.True(await Cloud.Calendar.CloudCalendar.Delete("le-1"));
			Assert.False(File.Exists(Path.Combine(folder, "le-1.ics")));
			// A second delete of the same id fails, and the exception message carries the server's
			// 404 status.
			var ex = await Assert.ThrowsAsync<CloudCalendarException>(() => Cloud.Calendar.CloudCalendar.Delete("le-1"));
			Assert.Contains("404", ex.Message);
		}

		[Fact]
		public async Task SendCloudCalendarEmail_ReachesTheServiceWithTheStudios()
		{
			var studios = new Dictionary<string, string> { { "Main Street", "le-1" } };

			Assert.True(await Cloud.Calendar.CloudCalendar.SendCloudCalendarEmail(studios, "ana+art@example.com"));

			// The server writes each outgoing mail as a file in its Outbox folder. The studio name
			// and id appear there as a JSON pair.
			string mail = File.ReadAllText(Directory.GetFiles(server.Outbox)[0]);
			Assert.Contains("ana+art@example.com", mail);
			Assert.Contains("\"Main Street\": \"le-1\"", mail);
		}
	}
}
