/*
 * Runs the whole consent form path against a started application. The test builds a location with
 * auto-export on, a service type whose consent template holds two field placeholders, a customer
 * and a service, commits them, then calls
 * ServiceFormsManager.GenerateConsentFormAndStoreInDatabase. The generated form must be attached
 * to the service as a consent form attachment. It must also be written to the export folder, under
 * a subfolder named after the service type and in a file named last name first.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using Xunit;
using ZalnoRo.Common.Win.Managers;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.Tests.Win;

namespace ZalnoRo.Tests.CommonWin
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so this class does not share the
    /// application with another test at the same time.
    /// </summary>
    [Collection("XafApplication")]
    public class ManagersTests
    {
        [Fact]
        public void ConsentFormIsFilledInStoredAndExportedUnderTheCustomersName()
        {
            // A fresh GUID folder under the temp path keeps this export apart from other runs, and
            // it is deleted at the end of the test.
            var exportPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            using (var program = new TheProgram())
            {
                XafApplication app = program.App;
                IObjectSpace os = app.CreateObjectSpace(typeof(Service));
                var location = os.CreateObject<Location>();
                location.EnableConsentFormAutoExport = true;
                location.ConsentFormAutoExportPath = exportPath;
                location.ConsentFormFileNameGenerationMode = ConsentFormFileNameGenerationMode.LastNameFirst;
                location.ConsentFormAutoExportCreateServiceTypeFolder = true;
                location.ConsentFormAutoExportCreateDateTimeFolder = false;
                var serviceType = os.CreateObject<ServiceType>();
                serviceType.Name = "Tattoo";
                var locationServiceType = os.CreateObject<LocationServiceType>();
                locationServiceType.Location = location;
                locationServiceType.ServiceType = serviceType;
                locationServiceType.ConsentForm = os.CreateObject<Template>();
                locationServiceType.ConsentForm.SnxBytes = Encoding.UTF8.GetBytes("I, { SNTEXT Customer.FullName }, consent to a { SNTEXT ServiceType.Name }.");
                var customer = os.CreateObject<Customer>();
                customer.FirstName = "Ada";
                customer.LastName = "Lovelace";
                var service = os.CreateObject<Service>();
                service.Customer = customer;
                service.ServiceType = serviceType;
                service.Location = location;
                os.CommitChanges();

                ServiceFormsManager.GenerateConsentFormAndStoreInDatabase(null, service, os, false);

                var consentForm = service.Attachments.Single();
                Assert.Equal(ServiceFileAttachmentType.ConsentForm, consentForm.ServiceFileAttachmentType);
                Assert.Equal("I, Ada Lovelace, consent to a Tattoo.", File.ReadAllText(Path.Combine(exportPath, "Tattoo", "Lovelace Ada.pdf")));
            }
            Directory.Delete(exportPath, true);
        }
    }
}
