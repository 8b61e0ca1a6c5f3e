/*
 * Sends three kinds of requests to a remote calendar web API: an email request carrying a studio
 * dictionary as JSON, a gzip-compressed iCalendar upload, and a delete by id. Every call builds
 * one HttpRequestMessage against BASEURI, sends it with a fresh HttpClient, and returns true on a
 * success status; any other status raises CloudCalendarException with the status code and reason
 * phrase, so callers never see false. For uploads, ZalnoRoiCalendarExporter hooks the DevExpress
 * exporter's events to append customer and quote details to each event description and to add
 * calendar-wide name, description and refresh properties.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.iCalendar;
using DevExpress.XtraScheduler.iCalendar.Components;
using Newtonsoft.Json;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace ZalnoRo.Cloud.Calendar
{
    /// <summary>
    /// Holds no per-call state; BASEURI is the only shared value and is read when each request URI
    /// is built.
    /// </summary>
    public static class CloudCalendar
    {
        /// <summary>
        /// The endpoint names are joined relative to this URI. Its trailing slash keeps
        /// "api/calendar/" in the result; without it, the last segment would be replaced.
        /// The host program's appSettings key "CloudCalendarBaseUri" overrides the default.
        /// </summary>
        public static Uri BASEURI = new Uri(ConfigurationManager.AppSettings["CloudCalendarBaseUri"] ?? "https://webapi.studio-sync.example/api/calendar/");

        public static async Task<bool> SendCloudCalendarEmail(System.Collections.Generic.Dictionary<string, string> studios, string email)
        {
            // The email is URL-encoded into the query string, while the dictionary travels as a
            // UTF-8 JSON body, so both values reach the server intact.
            var requestMessage = new HttpRequestMessage() { RequestUri = new Uri(BASEURI, "senddesktopuseremail" + "?email=" + WebUtility.UrlEncode(email)), Method = HttpMethod.Post, Content = new StringContent(JsonConvert.SerializeObject(studios), Encoding.UTF8, @"application/json") };

            using (var client = new HttpClient())
            {
                var response = await client.SendAsync(requestMessage);

                if (response.IsSuccessStatusCode)
                    return true;
                else
                    throw new CloudCalendarException(string.Format("HTTP Response Code while sending Cloud Calendar email to {0} did not indicate success. Reason: {1} {2}", email, (int)response.StatusCode, response.ReasonPhrase));
            }
        }

        public static async Task<bool> Upload(SchedulerStorage storage, string userName, string studioName, string fileName, bool includeCustomerDetails)
        {
            // The storage's appointments feed the exporter; userName and studioName become
            // calendar metadata rather than request fields.
            var exporter = new ZalnoRoiCalendarExporter(storage)
            {
                ProductIdentifier = "-//RENSATIX//RENSATIX Desktop//EN",
                CalendarName = studioName,
                CalendarDescription = "RENSATIX Desktop Cloud Calendar",
                IncludeCustomerDetails = includeCustomerDetails,
                ResourceName = userName
            };

            using (var icsStream = new MemoryStream())
            {
                exporter.Export(icsStream); // Export .ics in-memory
                // Rewinds the stream after export, since CopyTo reads from the current position
                // and would otherwise copy nothing.
                icsStream.Position = 0;

                // leaveOpen keeps compressedStream usable after the GZipStream is disposed;
                // disposing it at the end of the using statement flushes the final compressed
                // block before the length is read.
                using (var compressedStream = new MemoryStream())
                {
                    // Now compress 'icsStream'
                    using (var gzipStream = new GZipStream(compressedStream, CompressionMode.Compress, leaveOpen: true))
                        icsStream.CopyTo(gzipStream);

                    var dataToSend = new MultipartFormDataContent();
                    // Rewinds to the start so StreamContent sends the whole compressed payload.
                    compressedStream.Position = 0;
                    var fileContent = new StreamContent(compressedStream);
                    // Marks only this part as gzip, so the server must decompress the file part
                    // itself; the multipart envelope stays uncompressed.
                    fileContent.Headers.Add("Content-Encoding", "gzip");
                    fileContent.Headers.ContentLength = compressedStream.Length;

                    // The form field is always "file", and the uploaded name gets ".ics" appended,
                    // so passing "studio" sends "studio.ics".
                    dataToSend.Add(fileContent, "file", string.Format("{0}.ics", fileName));

                    var requestMessage = new HttpRequestMessage() { RequestUri = new Uri(BASEURI, "upload"), Method = HttpMethod.Post, Content = dataToSend };

                    using (var client = new HttpClient())
                    {
                        var response = await client.SendAsync(requestMessage);

                        if (response.IsSuccessStatusCode)
                            return true;
                        else
                            throw new CloudCalendarException(string.Format("HTTP Response Code while uploading Cloud Calendar for user {0} at {1} did not indicate success. Reason: {2} {3}", userName, studioName, (int)response.StatusCode, response.ReasonPhrase));
                    }
                }

            }
        }

        public static async Task<bool> Delete(string id)
        {
            // Uses HTTP DELETE with the id in the query string and no body.
            var requestMessage = new HttpRequestMessage() { RequestUri = new Uri(BASEURI, "delete" + "?id=" + id), Method = HttpMethod.Delete };

            using (var client = new HttpClient())
            {
                var response = await client.SendAsync(requestMessage);

                if (response.IsSuccessStatusCode)
                    return true;
                else
                    throw new CloudCalendarException(string.Format("HTTP Response Code while deleting Cloud Calendar {0} did not indicate success. Reason: {1} {2}", id, (int)response.StatusCode, response.ReasonPhrase));
            }
        }
    }

    /// <summary>
    /// Thrown by each CloudCalendar method for a non-success status; the protected constructor lets
    /// it be rebuilt by serialization.
    /// </summary>
    [Serializable]
    public class CloudCalendarException : Exception
    {
        public CloudCalendarException() { }
        public CloudCalendarException(string message) : base(message) { }
        public CloudCalendarException(string message, Exception inner) : base(message, inner) { }
        protected CloudCalendarException
        (
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// Subscribes to its own base-class events at construction, so every export through this
    /// instance gets the extra text and properties.
    /// </summary>
    public class ZalnoRoiCalendarExporter : iCalendarExporter
    {
        public string CalendarName { get; set; }
        public string CalendarDescription { get; set; }
        public string ResourceName { get; set; }
        public bool IncludeCustomerDetails { get; set; }

        public ZalnoRoiCalendarExporter(SchedulerStorageBase storage)
            : base(storage)
        {
            CalendarStructureCreated += ZalnoRoICalendarExporter_CalendarStructureCreated;
            AppointmentExporting += ZalnoRoICalendarExporter_AppointmentExporting;
        }

        void ZalnoRoICalendarExporter_AppointmentExporting(object sender, AppointmentExportingEventArgs e)
        {
            iCalendarAppointmentExportingEventArgs aee = e as iCalendarAppointmentExportingEventArgs;

            string detailsString = null;
            // Each custom field is cast directly; QuotedAmount is unboxed to decimal, so every
            // appointment must carry a decimal there.
            string customerFirstName = (string)e.Appointment.CustomFields["CustomerFirstName"];
            string customerLastName = (string)e.Appointment.CustomFields["CustomerLastName"];
            decimal quotedAmount = (decimal)e.Appointment.CustomFields["QuotedAmount"];

            // A last name is only used after a first name; a last name alone adds nothing.
            if (!string.IsNullOrEmpty(customerFirstName))
            {
                detailsString += customerFirstName;
                if (!string.IsNullOrEmpty(customerLastName))
                    detailsString += " " + customerLastName;
            }

            // Include Customer Details
            if (IncludeCustomerDetails)
            {
                string customerEmail = (string)e.Appointment.CustomFields["CustomerEmail"];
                string customerHomePhone = (string)e.Appointment.CustomFields["CustomerHomePhone"];
                string customerMobilePhone = (string)e.Appointment.CustomFields["CustomerMobilePhone"];

                // Contact lines are added only when a name was found, so details without a name
                // are dropped. For example, name "A B", email "e" and mobile "m" give "A B", then
                // "e", then "Mobile: m", each on its own line.
                if (!string.IsNullOrEmpty(detailsString))
                {
                    if (!string.IsNullOrEmpty(customerEmail))
                        detailsString += Environment.NewLine + customerEmail;
                    if (!string.IsNullOrEmpty(customerMobilePhone))
                        detailsString += Environment.NewLine + string.Format(@"Mobile: {0}", customerMobilePhone);
                    if (!string.IsNullOrEmpty(customerHomePhone))
                        detailsString += Environment.NewLine + string.Format(@"Home: {0}", customerHomePhone);
                }
            }

            // "c" formats with the current culture's currency, and the line is added even when no
            // name was written.
            if (quotedAmount > decimal.Zero)
                detailsString += Environment.NewLine + string.Format(@"Quoted Amount: {0:c}", quotedAmount);

            // Two line breaks separate the added block from an existing description; with no
            // existing description the block starts at the beginning.
            if (!string.IsNullOrEmpty(detailsString) && !string.IsNullOrEmpty(e.Appointment.Description))
                detailsString = Environment.NewLine + Environment.NewLine + detailsString;

            // Appends to the event's description rather than replacing the appointment text.
            aee.VEvent.Description.Value += detailsString;
        }

        /// <summary>
        /// Runs once the calendar structure exists and writes all four properties into the first
        /// calendar only.
        /// </summary>
        private void ZalnoRoICalendarExporter_CalendarStructureCreated(object sender, iCalendarStructureCreatedEventArgs e)
        {
            // X-WR-CALNAME and X-WR-CALDESC are non-standard properties that calendar clients show
            // as the subscribed calendar's name and description.
            TextProperty customCalendarName = new TextProperty("X-WR-CALNAME", CalendarName);
            e.Calendars[0].CustomProperties.Add(customCalendarName);
            TextProperty customCalendarDescription = new TextProperty("X-WR-CALDESC", CalendarDescription);
            e.Calendars[0].CustomProperties.Add(customCalendarDescription);
            // Google specific properties (to force 15 minute refresh interval in subscribed calendars
            TextProperty publishedTTLProperty = new TextProperty("X-PUBLISHED-TTL", "PT15M");
            e.Calendars[0].CustomProperties.Add(publishedTTLProperty);
            // The VALUE=DURATION parameter is written as part of the property name string, and
            // PT15M is an ISO 8601 duration of 15 minutes, matching X-PUBLISHED-TTL.
            TextProperty refreshInterval = new TextProperty("REFRESH-INTERVAL;VALUE=DURATION", "PT15M");
            e.Calendars[0].CustomProperties.Add(refreshInterval);
        }
    }
}
