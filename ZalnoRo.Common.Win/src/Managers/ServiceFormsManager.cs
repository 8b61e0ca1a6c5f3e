using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.Snap;
using DevExpress.Snap.Core.API;
using DevExpress.XtraSplashScreen;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.Common.Win.Managers
{
    /// <summary>
    /// A service's consent and aftercare forms: the templates of its location service type, filled
    /// in with the service, stored as the service's consent form attachment, printed and exported.
    /// </summary>
    public static class ServiceFormsManager
    {
        /// <summary>
        /// The guardian's consent form when the customer needs a guardian and one is set up,
        /// otherwise the consent form; null when none is configured.
        /// </summary>
        public static Template GetConsentFormTemplate(Service service)
        {
            var locationServiceType = service.LocationServiceType;
            if (service.RequiresGuardian && locationServiceType?.GuardianConsentForm != null)
                return locationServiceType.GuardianConsentForm;
            return locationServiceType?.ConsentForm;
        }

        /// <summary>
        /// Fills in the consent form and stores it with the service (committing the object space);
        /// with the location's auto export on, it is also exported. Does nothing without a consent
        /// form template.
        /// </summary>
        public static void GenerateConsentFormAndStoreInDatabase(Form owner, Service service, IObjectSpace objectSpace, bool showWaitForm = true, string caption = "Generating consent form", string description = "Please wait...")
        {
            if (showWaitForm)
            {
                SplashScreenManager.ShowForm(owner, typeof(ZalnoRoWaitForm), true, true);
                SplashScreenManager.Default?.SetWaitFormCaption(caption ?? "Generating consent form");
                SplashScreenManager.Default?.SetWaitFormDescription(description ?? "Please wait...");
            }
            try
            {
                service = objectSpace.GetObject(service);
                var template = GetConsentFormTemplate(service);
                if (template == null)
                    return;

                var consentForm = objectSpace.CreateObject<ServiceFileAttachment>();
                consentForm.Service = service;
                consentForm.SetFileAttachmentType(ServiceFileAttachmentType.ConsentForm);
                consentForm.FileData = objectSpace.CreateObject<FileAttachment>();
                using (var generated = MergeTemplate(template, service))
                using (var stream = new MemoryStream())
                {
                    generated.ExportToPdf(stream);
                    stream.Position = 0;
                    consentForm.FileData.LoadFromStream("Consent Form.pdf", stream);
                }
                objectSpace.CommitChanges();

                var location = service.Location;
                if (location != null && location.EnableConsentFormAutoExport)
                {
                    ExportConsentForm(consentForm, location.ConsentFormFileNameGenerationMode, location.ConsentFormFileNameDateTimeFormat, location.ConsentFormAutoExportPath,
                        location.ConsentFormAutoExportCreateServiceTypeFolder, location.ConsentFormAutoExportCreateDateTimeFolder, location.ConsentFormAutoExportPathDateTimeFormat);
                }
            }
            finally
            {
                if (showWaitForm)
                    SplashScreenManager.CloseForm(false);
            }
        }

        public static void PrintConsentForm(Service service, string printerName)
        {
            Print(GetConsentFormTemplate(service), service, printerName);
        }

        public static void PrintAftercareForm(Service service, string printerName)
        {
            Print(service.LocationServiceType?.AftercareForm, service, printerName);
        }

        /// <summary>
        /// Writes the stored consent form to exportPath, in a folder per service type and per date
        /// when asked, under the name the mode gives (an existing file is replaced).
        /// </summary>
        public static void ExportConsentForm(ServiceFileAttachment consentForm, ConsentFormFileNameGenerationMode fileNameGenerationMode, string fileNameDateTimeFormat, string exportPath,
            bool createServiceTypeFolder, bool createDateTimeFolder, string folderDateTimeFormat)
        {
            var service = consentForm.Service;
            var customer = service.Customer;
            var dateTime = consentForm.FileData.DateTime;
            var serviceType = service.ServiceType?.Name;
            var fullName = customer?.FullName;
            var lastNameFirst = string.Join(" ", new[] { customer?.LastName, customer?.FirstName, customer?.MiddleName }.Where(n => !string.IsNullOrEmpty(n)));
            var date = dateTime.ToString(string.IsNullOrEmpty(fileNameDateTimeFormat) ? "yyyy-MM-dd HHmm" : fileNameDateTimeFormat);

            string name;
            switch (fileNameGenerationMode)
            {
                case ConsentFormFileNameGenerationMode.FullName:
                    name = fullName;
                    break;
                case ConsentFormFileNameGenerationMode.LastNameFirst:
                    name = lastNameFirst;
                    break;
                case ConsentFormFileNameGenerationMode.FullNameServiceType:
                    name = $"{fullName} {serviceType}";
                    break;
                case ConsentFormFileNameGenerationMode.LastNameFirstServiceType:
                    name = $"{lastNameFirst} {serviceType}";
                    break;
                case ConsentFormFileNameGenerationMode.DateTimeFullNameServiceType:
                    name = $"{date} {fullName} {serviceType}";
                    break;
                case ConsentFormFileNameGenerationMode.DateTimeLastNameFirstSerivceType:
                    name = $"{date} {lastNameFirst} {serviceType}";
                    break;
                default:
                    name = "Consent Form";
                    break;
            }

            var folder = exportPath;
            if (createServiceTypeFolder && !string.IsNullOrEmpty(serviceType))
                folder = Path.Combine(folder, ToFileName(serviceType));
            if (createDateTimeFolder)
                folder = Path.Combine(folder, ToFileName(dateTime.ToString(string.IsNullOrEmpty(folderDateTimeFormat) ? "yyyy-MM-dd" : folderDateTimeFormat)));
            Directory.CreateDirectory(folder);

            using (var file = File.Create(Path.Combine(folder, ToFileName(name.Trim()) + ".pdf")))
            {
                consentForm.FileData.SaveToStream(file);
            }
        }

        static string ToFileName(string text)
        {
            return string.Join("_", text.Split(Path.GetInvalidFileNameChars()));
        }

        /// <summary>
        /// The template filled in with the service, as the template activity does it: the service is
        /// the one record of the "DataSource" data source, which takes over the template's
        /// calculated fields.
        /// </summary>
        static SnapDocumentServer MergeTemplate(Template template, Service service)
        {
            using (var templateProcessor = new SnapDocumentServer())
            {
                templateProcessor.SnxBytes = template.SnxBytes;
                var calculatedFields = templateProcessor.Document.DataSources.GetCalculatedFields();
                var dataSource = new DataSourceInfo("DataSource", new[] { service });
                templateProcessor.Document.DataSources.Add(dataSource);
                templateProcessor.Options.SnapMailMergeVisualOptions.DataSourceName = dataSource.DataSourceName;
                foreach (CalculatedField calculatedField in calculatedFields)
                {
                    calculatedField.DataSourceName = dataSource.DataSourceName;
                    dataSource.CalculatedFields.Add(calculatedField);
                }
                templateProcessor.Document.Fields.Update();

                var generated = new SnapDocumentServer();
                templateProcessor.SnapMailMerge(generated.Document);
                return generated;
            }
        }

        /// <summary>
        /// Prints the filled-in form on the named printer, or on the one the user picks when no
        /// printer is named. Does nothing without a template.
        /// </summary>
        static void Print(Template template, Service service, string printerName)
        {
            if (template == null)
                return;

            using (var generated = MergeTemplate(template, service))
            {
                var settings = new PrinterSettings();
                if (!string.IsNullOrEmpty(printerName))
                {
                    try
                    {
                        settings.PrinterName = printerName;
                    }
                    catch (NullReferenceException)
                    {
                        // Mono fails on naming a printer it lacks, though it keeps the name: the
                        // printer is refused by name, as .NET refuses it when printing.
                        throw new InvalidPrinterException(settings);
                    }
                }
                else
                {
                    using (var dialog = new PrintDialog { PrinterSettings = settings })
                    {
                        if (dialog.ShowDialog() != DialogResult.OK)
                            return;
                    }
                }

                generated.Print(settings, template.Name);
            }
        }
    }
}
