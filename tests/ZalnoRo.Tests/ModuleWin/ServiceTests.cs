/*
 * Drives a service's detail view, the service queue, today's dashboard and the consent form list
 * through a Windows application that each test starts afresh. Results are then read back through a
 * new object space. Static builders put a location-priced service type, its consent and aftercare
 * templates, an artist and a customer into the caller's object space; only NewService and
 * NewServiceLike commit. Modal forms are answered by Dialogs handlers, matched by form type, which
 * stay in force for their using block. Their texts, joined with the view strategy's messages by
 * Messages, serve as assertion failure text. Export, Files and Dispose share exportPath.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Xunit;
using ExpressAppWindowsFormsApplication = ZalnoRo.ExpressApp.Win.ExpressAppWindowsFormsApplication;
using ZalnoRo.Tests.Win;
using ListView = DevExpress.ExpressApp.ListView;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using ZalnoRo.Tests.CommonWin;
using ZalnoRo.Tests.Module;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>
	/// A service's consent and aftercare forms (signed without a pad: the pad stand-in refuses),
	/// printed and saved as PDF, its completion, the service queue and the employee and medical
	/// warnings, each through the Windows module's own controllers.
	/// </summary>
	[Collection("XafApplication")]
	public class ServiceTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own program and its
		/// own export folder; Dispose releases both.
		/// </summary>
		readonly TheProgram program = new TheProgram();
		ExpressAppWindowsFormsApplication app { get { return program.App; } }
		/// <summary>
		/// The folder is not created here: the exporter makes it, so Dispose deletes it only when
		/// it exists.
		/// </summary>
		readonly string exportPath = Path.Combine(Path.GetTempPath(), "consent-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			program.Dispose();
			if(Directory.Exists(exportPath)) Directory.Delete(exportPath, true);
		}

		/// <summary>
		/// Used only as an assertion's failure text, so a failed check shows every message and
		/// dialog text seen so far.
		/// </summary>
		string Messages(Dialogs dialogs) => string.Join("; ", app.ShowViewStrategy.Messages.Select(m => m.Message).Concat(dialogs.Texts));

		/// <summary>A service type of the studio with consent and aftercare templates, offered by the artist.</summary>
		internal static ServiceType NewServiceType(IObjectSpace os, string name, Employee artist, decimal amount)
		{
			// Nothing here commits, so the caller decides when to save; the service type is tied
			// to the location that the security system reports as current.
			var location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			var serviceType = os.CreateObject<ServiceType>();
			serviceType.Name = name;
			// Any category will do; First throws if the database holds none.
			serviceType.Category = os.GetObjects<ServiceCategory>().First();
			// A new service type has its row for the studio already.
			var locationServiceType = serviceType.LocationContext;
			locationServiceType.RequiredAge = 18;
			// Location pricing makes this row's Amount the price: the queue test gets 200 and 50
			// back from the two types it builds.
			locationServiceType.DefaultPricingSource = ServicePricingSourceType.Location;
			locationServiceType.Amount = amount;
			locationServiceType.ConsentForm = os.CreateObject<Template>();
			locationServiceType.ConsentForm.Name = name + " consent";
			// The SNTEXT fields are filled from the service, so with NewService's customer this
			// becomes exactly the sentence checked after signing.
			locationServiceType.ConsentForm.SnxBytes = Encoding.UTF8.GetBytes("I, { SNTEXT Customer.FullName }, consent to a { SNTEXT ServiceType.Name }.");
			locationServiceType.AftercareForm = os.CreateObject<Template>();
			locationServiceType.AftercareForm.Name = name + " aftercare";
			locationServiceType.AftercareForm.SnxBytes = Encoding.UTF8.GetBytes("Keep your { SNTEXT ServiceType.Name } clean.");
			// With a null artist, no employee offers the type; the warning test relies on this to
			// get the not assigned message.
			if(artist != null)
			{
				// An offer takes two rows: the employee-to-type link, and that link's entry for
				// the current location.
				var offered = os.CreateObject<EmployeeServiceType>();
				offered.Employee = artist;
				offered.ServiceType = serviceType;
				var here = os.CreateObject<LocationEmployeeServiceType>();
				here.EmployeeServiceType = offered;
				here.Location = location;
			}
			return serviceType;
		}

		internal static Employee NewArtist(IObjectSpace os)
		{
			var artist = os.CreateObject<Employee>();
			artist.UserName = "ink";
			artist.FirstName = "Ink";
			artist.LastName = "Artist";
			return artist;
		}

		internal static Customer NewCustomer(IObjectSpace os, string first, string last, int age)
		{
			var customer = os.CreateObject<Customer>();
			customer.FirstName = first;
			customer.LastName = last;
			// The birthday is one day past, so the age is exactly age: 30 gives thirty years and a
			// day, over the RequiredAge of 18 set above.
			customer.Birthday = DateTime.Today.AddYears(-age).AddDays(-1);
			return customer;
		}

		/// <summary>A saved tattoo service of Ada's, started an hour ago.</summary>
		static Service NewService(IObjectSpace os)
		{
			Employee artist = NewArtist(os);
			var service = os.CreateObject<Service>();
			service.Customer = NewCustomer(os, "Ada", "Lovelace", 30);
			service.Employee = artist;
			// The same artist both performs the service and offers its type.
			service.ServiceType = NewServiceType(os, "Tattoo sleeve", artist, 200m);
			service.StartOn = DateTime.Now.AddHours(-1);
			// Committed so that actions and later object spaces find a saved service.
			os.CommitChanges();
			return service;
		}

		[Fact]
		public void Signing_a_consent_form_without_a_pad_stores_the_filled_in_form_and_offers_to_print_it()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Service));
			Service service = NewService(os);
			// Both options belong to the service's location and are saved before the view opens.
			service.Location.PrintConsentFormAfterSign = true;
			service.Location.SynchronizeServiceStartOnWithSignatureCaptureDateTime = true;
			os.CommitChanges();
			// NewService started the service an hour ago, so a start at or after this mark (one
			// second back) shows that signing reset it.
			DateTime signedAfter = DateTime.Now.AddSeconds(-1);
			Window window = program.Show(app.CreateDetailView(os, service, true));
			// The pad stand-in refuses: the pad's error form shows; the unsigned form is still made,
			// then printed.
			using(var dialogs = new Dialogs())
			{
				TheProgram.Action<SimpleAction>(window, "SignatureCaptureConsentForm").DoExecute();
				// A print dialog text proves the form was printed even though no signature was
				// taken; the pad error must show exactly once.
				Assert.True(dialogs.Texts.Any(t => t.StartsWith("Print")), Messages(dialogs));
				Assert.Single(dialogs.Texts, t => t.StartsWith("Signature Pad Not Connected:"));
			}
			// A new object space reads the committed rows rather than the view's in-memory object.
			var saved = app.CreateObjectSpace(typeof(Service)).GetObject(service);
			var consentForm = saved.Attachments.Single();
			Assert.Equal(ServiceFileAttachmentType.ConsentForm, consentForm.ServiceFileAttachmentType);
			// No image is kept when the pad refused.
			Assert.Null(saved.CustomerSignatureImage);
			// The studio starts a service when its form is signed.
			Assert.True(saved.StartOn >= signedAfter);
			using(var stream = new MemoryStream())
			{
				// The attachment holds the filled-in template, its fields replaced by the
				// customer's full name and the type's name.
				consentForm.FileData.SaveToStream(stream);
				Assert.Equal("I, Ada Lovelace, consent to a Tattoo sleeve.", Encoding.UTF8.GetString(stream.ToArray()));
			}
		}

		[Fact]
		public void Printing_the_consent_and_aftercare_forms_checks_the_service_first()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Service));
			Service service = NewService(os);
			Window window = program.Show(app.CreateDetailView(os, service, true));
			using(var dialogs = new Dialogs())
			{
				// No printer is set in the options: each form goes to the print dialog (closed here).
				TheProgram.Action<SimpleAction>(window, "PrintConsentForm").DoExecute();
				TheProgram.Action<SimpleAction>(window, "PrintAftercareForm").DoExecute();
				// One print dialog per form, two in all.
				Assert.Equal(2, dialogs.Texts.Count(t => t.StartsWith("Print")));
				// A service that fails its save rules is not printed.
				service.Amount = -1m;
				Assert.Throws<DevExpress.Persistent.Validation.ValidationException>(() => TheProgram.Action<SimpleAction>(window, "PrintConsentForm").DoExecute());
				Assert.Equal(2, dialogs.Texts.Count(t => t.StartsWith("Print")));
			}
		}

		[Fact]
		public void Consent_forms_are_saved_as_PDF_the_selected_ones_or_all()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Service));
			Service first = NewService(os);
			var services = new[] { first, NewServiceLike(os, first, "Grace", "Hopper"), NewServiceLike(os, first, "Alan", "Turing") };
			foreach(Service service in services)
				ZalnoRo.Common.Win.Managers.ServiceFormsManager.GenerateConsentFormAndStoreInDatabase(null, service, app.CreateObjectSpace(typeof(Service)), false);

			IObjectSpace listSpace = app.CreateObjectSpace(typeof(ServiceFileAttachment));
			ListView list = app.CreateListView("ServiceFileAttachment_ListView_ConsentForms", new CollectionSource(listSpace, typeof(ServiceFileAttachment)), true);
			Window window = program.Show(list);
			// Sorted by last name, the first two are the second and first services' forms, and the
			// third customer's form is left unselected.
			var forms = listSpace.GetObjects<ServiceFileAttachment>().OrderBy(f => f.Service.Customer.LastName).ToList();
			list.Select(forms[0], forms[1]);
			// LastNameFirstServiceType names each file by last name, first name, then service
			// type, as the next assertion shows.
			Export(window, "SaveSelectedConsentForms", ConsentFormFileNameGenerationMode.LastNameFirstServiceType, 2);
			Assert.Equal(new[] { "Hopper Grace Tattoo sleeve.pdf", "Lovelace Ada Tattoo sleeve.pdf" }, Files());
			Assert.Equal("I, Grace Hopper, consent to a Tattoo sleeve.", File.ReadAllText(Path.Combine(exportPath, "Hopper Grace Tattoo sleeve.pdf")));

			// The folder is emptied so that the second export's count covers only its own files.
			Directory.Delete(exportPath, true);
			// FullName mode gives first and last name only; all three forms are written, though
			// just two are selected.
			Export(window, "SaveAllConsentForms", ConsentFormFileNameGenerationMode.FullName, 3);
			Assert.Equal(new[] { "Ada Lovelace.pdf", "Alan Turing.pdf", "Grace Hopper.pdf" }, Files());
		}

		[Fact]
		public void Completing_a_service_records_its_end_ratings_and_the_stock_it_used()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Service));
			Service service = NewService(os);
			// Ink is used by every sleeve (1.5 each); gloves are counted by hand.
			LocationInventoryItem ink = ModuleJobTests.SavedItem(os, 20m).LocationContext;
			ink.InventoryItem.Name = "Black ink";
			ink.OnHand = 10;
			var used = os.CreateObject<LocationServiceTypeInventoryItem>();
			used.LocationServiceType = service.LocationServiceType;
			used.LocationInventoryItem = ink;
			used.QuantityUsedInService = 1.5;
			// Gloves have no per-service quantity: the 4 typed into the form take 100 down to 96.
			LocationInventoryItem gloves = ModuleJobTests.SavedItem(os, 1m).LocationContext;
			gloves.InventoryItem.Name = "Gloves";
			gloves.OnHand = 100;
			os.CommitChanges();
			DateTime endOn = DateTime.Now;
			Window window = program.Show(app.CreateDetailView(os, service, true));

			// The service has no invoice, so with this option on, completing it raises the Warning
			// form.
			service.Location.DisplayWarningWhenCompletingUnpaidService = true;
			// The generic form handler reads this at each call, so changing it between attempts
			// changes the reply.
			string answer = "No";
			using(var dialogs = new Dialogs(
				(typeof(ServiceCompletionForm), (Action<Form>)(f =>
				{
					var tree = Ui.Field<DevExpress.XtraTreeList.TreeList>(f, "treeListLocationInventoryItems");
					var name = Ui.Field<DevExpress.XtraTreeList.Columns.TreeListColumn>(f, "treeListColumnInventoryItemNameLocation");
					var quantity = Ui.Field<DevExpress.XtraTreeList.Columns.TreeListColumn>(f, "treeListColumnQuantityUsedLocation");
					Ui.Field<DevExpress.XtraEditors.DateEdit>(f, "dateEditEndOn").DateTime = endOn;
					Ui.Field<DevExpress.XtraEditors.RatingControl>(f, "starRatingControlSatisfaction").Rating = 5;
					Ui.Field<DevExpress.XtraEditors.RatingControl>(f, "starRatingControlCustomer").Rating = 4;
					// Item rows sit one level below the tree's top nodes.
					var rows = tree.Nodes.SelectMany(n => n.Nodes).ToList();
					Assert.Equal(1.5, Convert.ToDouble(rows.Single(n => (string)n[name] == "Black ink")[quantity]));
					rows.Single(n => (string)n[name] == "Gloves")[quantity] = 4;
					Ui.Click(f, "Complete Service");
				})),
				(typeof(Form), f => Ui.Click(f, answer))))
			{
				// Not paid yet: answering No to the warning leaves the service as it was.
				service.Status = ServiceStatus.Completed;
				// The setter fell back to the saved NotStarted, so the assignment did not stick.
				Assert.Equal(ServiceStatus.NotStarted, service.Status);
				answer = "Yes";
				service.Status = ServiceStatus.Completed;
				// Two Warning texts, one per attempt, and a completion form only after Yes.
				Assert.True(dialogs.Texts.Count(t => t.StartsWith("Warning")) == 2 && dialogs.Texts.Any(t => t.StartsWith("Complete a Service")), Messages(dialogs));
			}
			// The status, times and stock changes made through the form are saved here.
			os.CommitChanges();

			IObjectSpace savedSpace = app.CreateObjectSpace(typeof(Service));
			var saved = savedSpace.GetObject(service);
			Assert.Equal(ServiceStatus.Completed, saved.Status);
			// Compared to the minute, since the g format shows no seconds.
			Assert.Equal(endOn.ToString("g"), saved.EndOn.ToString("g"));
			Assert.Equal(5, saved.SatisfactionRating);
			Assert.Equal(4, saved.CustomerRating);
			Assert.Equal(8.5, savedSpace.GetObject(ink).OnHand);
			Assert.Equal(96, savedSpace.GetObject(gloves).OnHand);
		}

		[Fact]
		public void Completing_an_invoiced_service_awaiting_payment_asks_nothing_and_cancelling_keeps_its_status()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Service));
			Service service = NewService(os);
			service.Location.DisplayWarningWhenCompletingUnpaidService = true;
			// With an invoice and the WaitingForPayment status, the unpaid warning is not asked.
			service.Invoice = os.CreateObject<CustomerInvoice>();
			service.Invoice.Customer = service.Customer;
			service.Status = ServiceStatus.WaitingForPayment;
			os.CommitChanges();
			program.Show(app.CreateDetailView(os, service, true));
			using(var dialogs = new Dialogs())
			{
				service.Status = ServiceStatus.Completed;
				// Only the completion form appears; Split keeps each text's title, the part before
				// the colon.
				Assert.Equal(new[] { "Complete a Service" }, dialogs.Texts.Select(t => t.Split(':')[0]));
			}
			// No handler completes the form, so the status stays WaitingForPayment and no rating
			// is set.
			Assert.Equal(ServiceStatus.WaitingForPayment, service.Status);
			Assert.Equal(0, service.SatisfactionRating);
		}

		[Fact]
		public void Starting_a_queued_customers_services_creates_them_on_one_sale()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(ServiceQueueItem));
			Employee artist = NewArtist(os);
			var sleeve = NewServiceType(os, "Sleeve", artist, 200m);
			var touchUp = NewServiceType(os, "Touch-up", artist, 50m);
			var item = os.CreateObject<ServiceQueueItem>();
			item.Customer = NewCustomer(os, "Ada", "Lovelace", 30);
			item.ServiceType = sleeve;
			item.Employee = artist;
			// The queue item names one type and lists a second, and the popup offers both.
			item.ServiceTypes.Add(touchUp);
			os.CommitChanges();
			Window window = program.Show(app.CreateDetailView(os, item, true));
			var start = TheProgram.Action<PopupWindowShowAction>(window, "ServiceQueueStartServices");

			// With consent forms to sign and no pad, nothing is started and the popup stays open.
			Window popup = start.ShowPopupWindow();
			var group = (ServiceGroup)popup.View.CurrentObject;
			Assert.Equal(new[] { "Sleeve", "Touch-up" }, group.Services.Select(x => x.ServiceType.Name).OrderBy(n => n));
			Assert.All(group.Services, x => Assert.Equal(1, x.Quantity));
			group.SignConsentForms = true;
			group.AddToInvoice = true;
			// Signing needs the pad, so execution stops and no service is saved.
			using(new Dialogs())
				start.DoExecute(popup);
			Assert.False(popup.IsClosed);
			Assert.Empty(app.CreateObjectSpace(typeof(Service)).GetObjects<Service>());

			group.SignConsentForms = false;
			// Without signing, both services are created on one invoice and the queue item is
			// marked Started.
			start.DoExecute(popup);
			var saved = app.CreateObjectSpace(typeof(Service));
			// Sorted by amount: the sleeve's 200 comes before the touch-up's 50.
			var services = saved.GetObjects<Service>().OrderByDescending(x => x.Amount).ToList();
			Assert.Equal(new[] { 200m, 50m }, services.Select(x => x.Amount));
			Assert.All(services, x => Assert.Equal("Lovelace", x.Customer.LastName));
			Assert.Same(services[0].Invoice, services[1].Invoice);
			Assert.NotNull(services[0].Invoice);
			Assert.Equal(ServiceQueueItemStatus.Started, saved.GetObject(item).Status);
		}

		[Fact]
		public void A_service_group_from_the_dashboard_needs_a_quantity()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Service));
			Employee artist = NewArtist(os);
			NewServiceType(os, "Sleeve", artist, 200m);
			NewServiceType(os, "Touch-up", artist, 50m);
			Customer customer = NewCustomer(os, "Ada", "Lovelace", 30);
			os.CommitChanges();
			// The dashboard has its own object space and the group popup another, so the customer
			// and artist are fetched into popupSpace before being assigned.
			Window window = program.Show(app.CreateDashboardView(app.CreateObjectSpace(), "Today_DashboardView", true));
			var group = TheProgram.Action<PopupWindowShowAction>(window, "TodayServiceGroup");
			Window popup = group.ShowPopupWindow();
			var serviceGroup = (ServiceGroup)popup.View.CurrentObject;
			IObjectSpace popupSpace = popup.View.ObjectSpace;
			serviceGroup.Customer = popupSpace.GetObject(customer);
			serviceGroup.Employee = popupSpace.GetObject(artist);
			serviceGroup.SignConsentForms = false;
			serviceGroup.AddToInvoice = false;
			// Both service types offered at the location are listed.
			Assert.Equal(2, serviceGroup.Services.Count);

			// Every quantity is 0: refused, the popup stays open.
			group.DoExecute(popup);
			Assert.Equal("Quantity Required", app.ShowViewStrategy.Messages.Last().Win.Caption);
			Assert.False(popup.IsClosed);

			// Only the touch-up gets a quantity; the sleeve, left at 0, yields no service, so
			// Single finds just one.
			serviceGroup.Services.Single(x => x.ServiceType.Name == "Touch-up").Quantity = 2;
			group.DoExecute(popup);
			var service = app.CreateObjectSpace(typeof(Service)).GetObjects<Service>().Single();
			Assert.Equal("Touch-up", service.ServiceType.Name);
			Assert.Equal(2, service.Quantity);
			// AddToInvoice was turned off, so no invoice is made.
			Assert.Null(service.Invoice);
		}

		[Fact]
		public void Choosing_an_employee_warns_when_they_lack_the_service_type_or_their_licence_runs_out()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Service));
			Employee artist = NewArtist(os);
			ServiceType sleeve = NewServiceType(os, "Sleeve", artist, 200m);
			ServiceType piercing = NewServiceType(os, "Piercing", null, 40m);
			// This is the artist's only offer, the sleeve's, because the piercing type was built
			// without an artist.
			var licence = artist.ServiceTypes.Single();
			licence.LicenseExpirationDate = DateTime.Today.AddDays(20);
			var service = os.CreateObject<Service>();
			service.Customer = NewCustomer(os, "Ada", "Lovelace", 30);
			service.ServiceType = sleeve;
			Window window = program.Show(app.CreateDetailView(os, service, true));

			// Returns the last message as caption and text, or null when none has been shown.
			string Warning() { var m = app.ShowViewStrategy.Messages.LastOrDefault(); return m == null ? null : m.Win.Caption + ": " + m.Message; }
			service.Employee = artist;
			Assert.StartsWith("License Expiration Warning: Ink's license will expire in 20 days", Warning());
			int count = app.ShowViewStrategy.Messages.Count;
			licence.LicenseExpirationDate = DateTime.Today.AddDays(15);
			// Clearing the type and setting it again reruns the employee check.
			service.ServiceType = null;
			service.ServiceType = sleeve;
			// 15 days left: between the tens, no reminder.
			Assert.Equal(count, app.ShowViewStrategy.Messages.Count);
			licence.LicenseExpirationDate = DateTime.Today.AddDays(-3);
			// The artist has no offer for piercing, so the unassigned warning shows rather than
			// the licence one.
			service.ServiceType = piercing;
			Assert.StartsWith("Ink not assigned to Piercing", Warning());
			service.ServiceType = sleeve;
			Assert.StartsWith("License Expiration Warning: Ink's license expired 3 days ago", Warning());
		}

		[Fact]
		public void Opening_a_service_of_a_customer_with_medical_conditions_warns_of_them_in_order()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Service));
			Service service = NewService(os);
			Customer other = NewCustomer(os, "Grace", "Hopper", 50);
			// The conditions are added as a disease, then two allergies; the warning must list
			// them by type and then name, not in this order.
			foreach(var (type, name) in new[] { (MedicalConditionType.Disease, "Hepatitis"), (MedicalConditionType.Allergy, "Latex"), (MedicalConditionType.Allergy, "Iodine") })
			{
				var condition = os.CreateObject<MedicalCondition>();
				condition.MedicalConditionType = type;
				condition.Name = name;
				service.Customer.MedicalConditions.Add(condition);
			}
			os.CommitChanges();

			program.Show(app.CreateDetailView(os, service, true));
			var warning = app.ShowViewStrategy.Messages.Single();
			Assert.Equal("Medical Conditions Present", warning.Win.Caption);
			// Allergy comes before Disease and Iodine before Latex, each line ending in CRLF.
			Assert.Equal("WARNING: Ada Lovelace has the following medical conditions:\r\n\r\nAllergy: Iodine\r\nAllergy: Latex\r\nDisease: Hepatitis\r\n", warning.Message);
			// A customer without conditions gives no warning.
			service.Customer = other;
			// Still one message: the first one.
			Assert.Single(app.ShowViewStrategy.Messages);
		}

		string[] Files() => Directory.GetFiles(exportPath).Select(Path.GetFileName).OrderBy(n => n).ToArray();

		void Export(Window window, string actionId, ConsentFormFileNameGenerationMode mode, int count)
		{
			var save = TheProgram.Action<PopupWindowShowAction>(window, actionId);
			Window popup = save.ShowPopupWindow();
			var exporter = (ConsentFormExporter)popup.View.CurrentObject;
			exporter.ExportPath = exportPath;
			exporter.CreateServiceTypeFolder = false;
			exporter.CreateDateTimeFolder = false;
			exporter.ConsentFormFileNameGenerationMode = mode;
			using(var dialogs = new Dialogs())
			{
				save.DoExecute(popup);
				Assert.True(dialogs.WaitFor(() => Directory.Exists(exportPath) && Directory.GetFiles(exportPath).Length == count && !Application.OpenForms.OfType<ZalnoRo.Common.Win.Forms.ZalnoRoWaitForm>().Any()), Messages(dialogs));
			}
		}

		static Service NewServiceLike(IObjectSpace os, Service other, string first, string last)
		{
			var service = os.CreateObject<Service>();
			service.Customer = NewCustomer(os, first, last, 40);
			service.Employee = other.Employee;
			service.ServiceType = other.ServiceType;
			service.StartOn = other.StartOn;
			os.CommitChanges();
			return service;
		}
	}
}
