/*
 * Handles commands on customer lists: label printing, merging duplicates, two CSV exports and
 * opening a signup page. OnActivated gates three of the actions on security checks. For labels,
 * CustomizePopupWindowParams builds a CustomerLabelPrinter detail view whose chosen skip count and
 * report Execute then use to preview a report over the selected customers' locations. Merging
 * first validates that all selected customers share last name and birthday. It then keeps the one
 * created earliest, copies in address and missing details from the others, moves their related
 * records to it, deletes them, and commits once behind a wait form.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Security;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using System.Collections.Generic;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.Layout;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;
using ZalnoRo.Common.Win;
using ZalnoRo.Common.Win.Helpers;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Reports.Standard;
using ZalnoRo.Common.Win.Forms;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
	public partial class CustomerActionsViewController : ViewController
	{
		public CustomerActionsViewController()
: base()
		{
			this.InitializeComponent();
			this.RegisterActions(components);

		}

		protected override void OnActivated()
		{
			base.OnActivated();

			// Each Active key is a separate condition, and the action is shown only while every
			// entry is true; merging needs Write on Customer, while labels need Read plus the
			// print permission.
			popupWindowShowActionPrintCustomerLabels.Active["Security"] = SecuritySystem.IsGranted(new DevExpress.ExpressApp.Security.PermissionRequest(View.ObjectSpace, typeof(Customer), SecurityOperations.Read, null, null));
			popupWindowShowActionPrintCustomerLabels.Active["Print"] = SecuritySystem.IsGranted(new Security.PrintPermissionRequest());

			simpleActionMergeCustomers.Active["Security"] = SecuritySystem.IsGranted(new DevExpress.ExpressApp.Security.PermissionRequest(View.ObjectSpace, typeof(Customer), SecurityOperations.Write, null, null));

			simpleActionExportMailingList.Active["Export"] = SecuritySystem.IsGranted(new Security.ExportPermissionRequest());
		}

		private void popupWindowShowActionPrintCustomerLabels_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
		{
			IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(Customer));
			// The first SkipCount entries are null, so SkipCount 3 puts the first customer's
			// location fourth in the report data source.
			List<LocationCustomer> locations = new List<LocationCustomer>();

			CustomerLabelPrinter labelPrinter = (CustomerLabelPrinter)e.PopupWindow.View.CurrentObject;
			for (int i = 0; i < labelPrinter.SkipCount; i++)
			{
				locations.Add(null);
			}

			// Selected objects are reloaded by key in a separate object space; any without a key
			// or not found there add no entry.
			foreach (object o in View.SelectedObjects)
			{
				object key = objectSpace.GetKeyValue(o);

				if (key != null)
				{
					Customer customer = objectSpace.GetObjectByKey<Customer>(key);
					if (customer != null)
					{
						locations.Add(customer.LocationContext);
					}
				}
			}

			// The report picked in the popup is reloaded into the report provider's own object
			// space before storage loads it.
			var rd = ReportDataProvider.ReportObjectSpaceProvider.CreateObjectSpace(typeof(ReportDataV2)).GetObject<ReportDataV2>(labelPrinter.ReportData);
			using (XtraReport report = ReportDataProvider.ReportsStorage.LoadReport(rd))
			{
				// Parameter prompting is turned off and the stored data source is replaced by the
				// location list built above.
				report.RequestParameters = false;
				report.DataSource = locations;
				report.ShowPreviewDialog();
			}
		}

		private void popupWindowShowActionPrintCustomerLabels_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
		{
			IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(Customer));
			IObjectSpace nonPersistentObjectSpace =
					Application.CreateObjectSpace(typeof(CustomerLabelPrinter));

			((CompositeObjectSpace)nonPersistentObjectSpace).AdditionalObjectSpaces.Add(objectSpace);

			DetailView dv = Application.CreateDetailView(nonPersistentObjectSpace, new CustomerLabelPrinter());
			e.View = dv;
		}

		private void simpleActionMergeCustomers_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			string oldestLastName = null;
			DateTime oldestBirthday = DateTime.MinValue;

			Customer oldestCustomer = null;
			Customer newestCustomer = null;

			foreach (object o in e.SelectedObjects)
			{
				object key = View.ObjectSpace.GetKeyValue(o);
				Customer customer = View.ObjectSpace.GetObjectByKey<Customer>(key);

				if (customer != null)
				{
					// The first customer only sets the baseline; each later one must match it on
					// trimmed, case-insensitive last name and on birthday date. A mismatch throws
					// before the wait form opens and before any object is changed.
					if (!string.IsNullOrEmpty(oldestLastName))
					{
						if (string.Compare(oldestLastName.Trim(), customer.LastName.Trim(), true) != 0)
						{
							throw new REV23DesktopInvalidOperationException("Customer last names are required to match before you can merge them.");
						}
						if (oldestBirthday.Date != customer.Birthday.Date)
						{
							throw new REV23DesktopInvalidOperationException("Customer birthdays are required to match before you can merge them.");
						}
					}

					oldestLastName = customer.LastName;
					oldestBirthday = customer.Birthday;

					// Survivor is the earliest CreatedOn; on a tie the customer met first is kept.
					if (oldestCustomer == null || oldestCustomer.CreatedOn > customer.CreatedOn)
					{
						oldestCustomer = customer;
					}

					// The address source must have both Street and City, so a newer customer
					// without them is passed over. For A (2019, with address), B (2020, no street)
					// and C (2018), A stays the address source.
					if (newestCustomer == null || newestCustomer.CreatedOn < customer.CreatedOn)
					{
						if (!string.IsNullOrEmpty(customer.Street) && !string.IsNullOrEmpty(customer.City))
						{
							newestCustomer = customer;
						}
					}
				}
			}

			if (SplashScreenManager.Default == null)
			{
				SplashScreenManager.ShowForm(((Control)View.Control).FindForm(), typeof(ZalnoRoWaitForm), false, true);
				if (SplashScreenManager.Default != null)
				{
					SplashScreenManager.Default.SetWaitFormDescription("This may take several minutes. Please wait...");
					SplashScreenManager.Default.SetWaitFormDescription("Merging customers...");
				}
			}

			try
			{
			// No copy happens when no customer had an address or the address source is the
			// survivor itself.
			if (newestCustomer != null && oldestCustomer != newestCustomer)
			{
				oldestCustomer.Street = newestCustomer.Street;
				oldestCustomer.City = newestCustomer.City;
				oldestCustomer.StateProvince = newestCustomer.StateProvince;
				oldestCustomer.ZipPostal = newestCustomer.ZipPostal;
				oldestCustomer.Country = newestCustomer.Country;
			}

			foreach (object o in new IterIsolate(e.SelectedObjects))
			{
				object key = View.ObjectSpace.GetKeyValue(o);
				Customer customer = View.ObjectSpace.GetObjectByKey<Customer>(key);

				// Properties are filled in selection order, so the first non-empty value found
				// among the merged customers wins.
				if (customer != null && customer != oldestCustomer)
				{
					FillMissingData(oldestCustomer, customer, "MiddleName");
					FillMissingData(oldestCustomer, customer, "Ethnicity");
					FillMissingData(oldestCustomer, customer, "Gender");
					FillMissingData(oldestCustomer, customer, "Occupation");
					FillMissingData(oldestCustomer, customer, "EmergencyContactName");
					FillMissingData(oldestCustomer, customer, "EmergencyPhoneNumber");
					FillMissingData(oldestCustomer, customer, "IdentificationNumber");
					FillMissingData(oldestCustomer, customer, "IdentificationState");
					FillMissingData(oldestCustomer, customer, "IdentificationImage");
					FillMissingData(oldestCustomer, customer, "IdentificationType");
					FillMissingData(oldestCustomer, customer, "Photo");
					FillMissingData(oldestCustomer, customer, "HomePhoneNumber");
					FillMissingData(oldestCustomer, customer, "MobilePhoneNumber");
					FillMissingData(oldestCustomer, customer, "Photo");
					FillMissingData(oldestCustomer, customer, "SmsGateway");

					SplashScreenManager.Default.SetWaitFormDescription("Merging services...");
					// Setting Customer moves each item off the collection being walked, which is
					// why the loop goes through IterIsolate rather than the collection itself.
					foreach (Service service in new ZalnoRo.Common.Win.IterIsolate(customer.Services))
					{
						service.Customer = oldestCustomer;
					}

					SplashScreenManager.Default.SetWaitFormDescription("Merging invoices...");
					foreach (CustomerInvoice invoice in new ZalnoRo.Common.Win.IterIsolate(customer.Invoices))
					{
						invoice.Customer = oldestCustomer;
					}

					SplashScreenManager.Default.SetWaitFormDescription("Merging deposits/credits...");
					foreach (DepositCredit di in new ZalnoRo.Common.Win.IterIsolate(customer.DepositsCredits))
					{
						di.Customer = oldestCustomer;
					}

					SplashScreenManager.Default.SetWaitFormDescription("Merging points...");
					foreach (PointsHistoryItem phi in new ZalnoRo.Common.Win.IterIsolate(customer.PointsHistory))
					{
						phi.Customer = oldestCustomer;
					}

					// Recalculation runs once per merged customer, after that customer's history
					// items are moved.
					SplashScreenManager.Default.SetWaitFormDescription("Calculating points...");
					// Points are recalculated on the surviving customer, after the history items
					// have been moved to it.
					oldestCustomer.PointsHistoryChanged();

					SplashScreenManager.Default.SetWaitFormDescription("Merging appointments...");
					foreach (Appointment ap in new ZalnoRo.Common.Win.IterIsolate(customer.Appointments))
					{
						ap.Customer = oldestCustomer;
					}

					SplashScreenManager.Default.SetWaitFormDescription("Merging wait list items...");
					// Wait list items are found by a Customer criteria query instead of a
					// collection property.
					foreach (WaitListItem wi in new ZalnoRo.Common.Win.IterIsolate(View.ObjectSpace.GetObjects<WaitListItem>(new BinaryOperator("Customer", customer))))
					{
						wi.Customer = oldestCustomer;
					}

					foreach (LocationCustomer location in new ZalnoRo.Common.Win.IterIsolate(customer.Locations))
					{
						SplashScreenManager.Default.SetWaitFormDescription("Merging locations...");
						// The final true includes uncommitted changes in the search, so locations
						// moved earlier in this merge are found too. If the survivor already has a
						// record for the same Location, only the attachments move to it.
						LocationCustomer existingLocation = View.ObjectSpace.FindObject<LocationCustomer>(new GroupOperator(GroupOperatorType.And,
							new BinaryOperator("Customer", oldestCustomer),
							new BinaryOperator("Location", location.Location)
						), true);

						if (existingLocation == null)
						{
							location.Customer = oldestCustomer;
						}
						else
						{
							foreach (LocationCustomerFileAttachment locationAttachment in new ZalnoRo.Common.Win.IterIsolate(location.Attachments))
							{
								locationAttachment.LocationCustomer = existingLocation;
							}
						}
					}

					SplashScreenManager.Default.SetWaitFormDescription("Deleting customer...");
					// Deletion comes after all references are moved to the survivor.
					customer.Delete();
				}
			}

			SplashScreenManager.Default.SetWaitFormDescription("Saving data...");
			// All changes are committed together, then the view's object space is refreshed to
			// drop the deleted customers from the list.
			View.ObjectSpace.CommitChanges();
			View.ObjectSpace.Refresh();
			}
			finally
			{
				// Runs even when the merge fails, so the wait form is not left open.
				SplashScreenManager.CloseForm(false);
			}
		}

		void FillMissingData(Customer oldestCustomer, Customer customer, string propertyName)
		{
			// A value counts as missing when it is null or its ToString is empty. A survivor
			// MiddleName of "" with another customer's "Lee" becomes "Lee"; a survivor value of
			// "Ann" is kept.
			object oldestValue = oldestCustomer.GetMemberValue(propertyName);
			object customerValue = customer.GetMemberValue(propertyName);

			if (oldestValue == null || string.IsNullOrEmpty(oldestValue.ToString()))
			{
				if (customerValue != null)
				{
					oldestCustomer.SetMemberValue(propertyName, customerValue);
				}
			}
		}

		private void simpleActionExportMailingList_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			using (SaveFileDialog sfd = new SaveFileDialog())
			{
				// Nothing is exported unless the dialog returns OK.
				sfd.FileName = "RENSATIX Email Marketing List.csv";
				sfd.Filter = "Comma Separated Values File|*.csv";

				if (sfd.ShowDialog() == DialogResult.OK)
				{

					using (EmailMarketingListReport report = new EmailMarketingListReport())
					{
						// The reports module prepares the report's data source before the CSV
						// export.
						ReportsModuleV2.FindReportsModule(Application.Modules).ReportsDataSourceHelper.SetupBeforePrint(report);
						report.ExportToCsv(sfd.FileName);
					}
				}
			}
		}

		private void simpleActionEmailMarketingSignup_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			// Opens a fixed signup page in the default browser.
			BrowserHelper.LaunchUrl("http://www.constantcontact.com/index.jsp?pn=YOUR_PARTNER_ID");
		}

		private void simpleActionExportCloudApp_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			using (SaveFileDialog sfd = new SaveFileDialog())
			{
				sfd.FileName = "RENSATIX_CloudApp_Export.csv";
				sfd.Filter = "Comma Separated Values File|*.csv";

				if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					// Built the same way as the mailing list export; a toast then explains which
					// file type to choose on import.
					using (CloudAppExportReport report = new CloudAppExportReport())
					{
						ReportsModuleV2.FindReportsModule(Application.Modules).ReportsDataSourceHelper.SetupBeforePrint(report);
						report.ExportToCsv(sfd.FileName);
					}

					// Mention how to import.
					Application.ShowMessage("CloudApp Export", "Done! When importing into RENSATIX (CloudApp) select the RENSATIX CloudApp file type, NOT RENSATIX Desktop.", InformationType.Info,
							2000, WinMessageType.Toast, InformationPosition.Center);
				}
			}
		}
	}
}
