/*
 * Reads a swiped or scanned driver's licence through a modal form and turns the card data into a
 * Customer record. In a list view, a separate object space is opened. The customer with the same
 * licence number and state is either updated (with prompts before names or address change) or
 * created, then shown in a modal detail view. Committing that object space raises NewObjectCreated
 * with the customer kept in the customer field. In a detail view, the current customer is
 * overwritten in the view's own object space, with a confirmation for saved records. The three
 * record helpers share one mapping from the card's sex code to Gender.
 */
using System;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.XtraEditors;
using RENSATIX.Identification.AAMVA;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Win.Forms;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class CustomerScanIdentificationViewController : ViewController
    {
        SimpleAction scanAction;
        /// <summary>
        /// Holds the customer from the most recent list-view scan so the Committed handler can pass
        /// it on; each list-view scan overwrites it.
        /// </summary>
        private Customer customer;
        /// <summary>
        /// Raised when the object space opened for a list-view scan is committed, carrying that
        /// scan's customer whether it was found or newly created.
        /// </summary>
        public event EventHandler<ObjectManipulatingEventArgs> NewObjectCreated;

        public CustomerScanIdentificationViewController()
        {
            TargetObjectType = typeof(Customer);
            // TargetViewType Any makes the action available in both list and detail views; Execute
            // handles each kind separately.
            scanAction = new SimpleAction(this, "ScanIdentification", PredefinedCategory.Edit)
            {
                Shortcut = "Control+Alt+S",
                ImageName = "ScanIdentification",
                Caption = "Scan/Swipe ID",
                TargetViewType = ViewType.Any
            };
            scanAction.Execute += scanAction_Execute;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // The action is hidden unless the current user may create Customer objects, even
            // though a detail-view scan only edits the current record.
            scanAction.Active.SetItemValue("Security", SecuritySystem.IsGranted(new DevExpress.ExpressApp.Security.PermissionRequest(View.ObjectSpace, typeof(Customer), SecurityOperations.Create, null)));
        }


        private void scanAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            RENSATIX.Identification.AAMVA.AAMVAData aamvaData = null;

            using (DriversLicenseSwipeForm dlSwipeForm = new DriversLicenseSwipeForm())
            {
                try
                {
                    dlSwipeForm.ShowDialog();
                    // A null result means the dialog closed without usable data, so nothing
                    // further happens.
                    if (dlSwipeForm.AAMVAData == null)
                    {
                        return;
                    }
                    aamvaData = dlSwipeForm.AAMVAData;
                }
                catch (AAMVAFormatException aamvaEx)
                {
                    // A malformed card is reported to the user; aamvaData stays null, so the
                    // method returns after the using block.
                    XtraMessageBox.Show(aamvaEx.Message);
                }
                catch (AAMVAReadException readEx)
                {
                    // An unreadable card is handled the same way: the message is shown and the
                    // method returns below.
                    XtraMessageBox.Show(readEx.Message);
                }
            }

            if (aamvaData == null)
            {
                return;
            }

            // DateTime.MinValue stands for a card without an expiration date; an expired ID only
            // produces a warning and the scan continues.
            if (aamvaData.ExpirationDate > DateTime.MinValue && aamvaData.ExpirationDate < DateTime.Now)
            {
                XtraMessageBox.Show(string.Format("WARNING: This ID expired on {0:d}.", aamvaData.ExpirationDate), "ID Expired", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            // The comparison is on the exact type, so only a plain ListView or DetailView takes
            // one of the branches, and any other view does nothing.
            if (View.GetType() == typeof(DevExpress.ExpressApp.ListView))
            {
                // The separate object space keeps the found or created customer apart from the
                // list's own space until the modal detail view commits it.
                IObjectSpace objectSpaceInternal = Application.CreateObjectSpace(typeof(Customer));
                objectSpaceInternal.Committed += objectSpaceInternal_Committed;

                // Customers are matched on licence number and issuing state together, so the same
                // number from two states gives two different customers.
                Customer customer = objectSpaceInternal.FindObject<Customer>(new GroupOperator(GroupOperatorType.And,
                                                                                               new BinaryOperator("IdentificationNumber", aamvaData.DLNumber),
                                                                                               new BinaryOperator("IdentificationState", aamvaData.State)));

                if (customer != null)
                {
                    UpdateExistingCustomerRecord(objectSpaceInternal, aamvaData, customer);
                }

                if (customer == null)
                {
                    customer = CreateCustomerRecord(objectSpaceInternal, aamvaData, customer);
                }
                this.customer = customer;
                // The detail view opens modally with a DialogController, so the user accepts or
                // cancels the changes made by the update or creation.
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpaceInternal, customer, true);
                e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                e.ShowViewParameters.Context = TemplateContext.View;
                e.ShowViewParameters.CreateAllControllers = true;
                e.ShowViewParameters.Controllers.Add(Application.CreateController<DialogController>());
                
            }
            else if (View.GetType() == typeof(DetailView))
            {
                #region Update Existing Customer Record
                Customer customer = View.CurrentObject as Customer;
                if (customer != null)
                {
                    if (customer.IsDefaultCustomer)
                    {
                        // The default customer record is never replaced with card data.
                        throw new REV23DesktopInvalidOperationException("Cannot overwrite Default Customer info. Create a new customer record.");
                    }

                    // A new, unsaved record is filled in without asking; an existing one needs the
                    // user's Yes first.
                    if (!View.ObjectSpace.IsNewObject(customer))
                    {
                        if (XtraMessageBox.Show("Are you sure you want to overwrite all customer data with the identification data?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                            == System.Windows.Forms.DialogResult.No)
                        {
                            return;
                        }
                    }
                    // The changes are made in the view's own object space, so they are saved with
                    // the rest of the detail view.
                    OverwriteCustomerRecord(View.ObjectSpace, aamvaData, customer);
                }
                #endregion
            }
        }
        void objectSpaceInternal_Committed(object sender, EventArgs e)
        {
            // The event carries the customer field, which is the customer from the most recent
            // list-view scan.
            if (NewObjectCreated != null)
            {
                NewObjectCreated(this, new ObjectManipulatingEventArgs(customer));
            }
        }
        /// <summary>
        /// Replaces every name, identification, birthday, gender and address field with card data,
        /// title-casing names, street and city while state and postal code are copied as read.
        /// </summary>
        private static void OverwriteCustomerRecord(IObjectSpace os, AAMVAData aamvaData, Customer customer)
        {
            customer.FirstName = aamvaData.FirstName.ToTitleCase();
            customer.MiddleName = aamvaData.MiddleName.ToTitleCase();
            customer.LastName = aamvaData.LastName.ToTitleCase();
            customer.IdentificationNumber = aamvaData.DLNumber;
            customer.IdentificationState = aamvaData.State;
            customer.IdentificationType = IdentificationType.DriversLicense;
            customer.Birthday = aamvaData.BirthDate;
            // Sex codes map as follows: '2' or 'F' gives Female, '1' or 'M' gives Male, and any
            // other value gives Unspecified.
            switch (aamvaData.Sex)
            {
                case '2':
                case 'F':
                    customer.Gender = Gender.Female;
                    break;
                case '1':
                case 'M':
                    customer.Gender = Gender.Male;
                    break;
                default:
                    customer.Gender = Gender.Unspecified;
                    break;
            }
            customer.Street = aamvaData.Address.ToTitleCase();
            customer.City = aamvaData.City.ToTitleCase();
            customer.StateProvince = aamvaData.State;
            customer.ZipPostal = aamvaData.PostalCode;
        }
        /// <summary>
        /// Builds a new Customer in the given object space with the same field mapping as
        /// OverwriteCustomerRecord and returns it; the customer argument is replaced by the new
        /// object.
        /// </summary>
        private static Customer CreateCustomerRecord(IObjectSpace os, AAMVAData aamvaData, Customer customer)
        {
            customer = os.CreateObject<Customer>();
            customer.FirstName = aamvaData.FirstName.ToTitleCase();
            customer.MiddleName = aamvaData.MiddleName.ToTitleCase();
            customer.LastName = aamvaData.LastName.ToTitleCase();
            customer.IdentificationNumber = aamvaData.DLNumber;
            customer.IdentificationState = aamvaData.State;
            customer.IdentificationType = IdentificationType.DriversLicense;
            customer.Birthday = aamvaData.BirthDate;
            switch (aamvaData.Sex)
            {
                case '2':
                case 'F':
                    customer.Gender = Gender.Female;
                    break;
                case '1':
                case 'M':
                    customer.Gender = Gender.Male;
                    break;
                default:
                    customer.Gender = Gender.Unspecified;
                    break;
            }
            customer.Street = aamvaData.Address.ToTitleCase();
            customer.City = aamvaData.City.ToTitleCase();
            customer.StateProvince = aamvaData.State;
            customer.ZipPostal = aamvaData.PostalCode;
            return customer;
        }

        /// <summary>
        /// Merges card data into an existing customer, asking before changing the name or address
        /// and filling gender and identification only where they are empty.
        /// </summary>
        private static void UpdateExistingCustomerRecord(IObjectSpace objectSpaceInternal, AAMVAData aamvaData, Customer customer)
        {
            // A customer without a location link gets one to the current location, created in the
            // same object space so it is saved together with the customer.
            if (customer.LocationContext == null)
            {
                LocationCustomer locationContext = objectSpaceInternal.CreateObject<LocationCustomer>();
                locationContext.Customer = customer;
                locationContext.Location = objectSpaceInternal.GetObjectByKey<Location>(Security.ZalnoRoSecuritySystem.CurrentLocationId);
            }


            // Only the last name is compared, ignoring case; on Yes only LastName is replaced,
            // though the prompt shows all three names.
            if (string.Compare(customer.LastName, aamvaData.LastName, true) != 0)
            {
                // Replace collapses the double space left by an empty middle name, so "Ann  Lee"
                // becomes "Ann Lee".
                if (XtraMessageBox.Show(string.Format("The name {3} {4} {5} does not match the name on file. Would you like to update it?\n\nOn file: {0} {1} {2}\n\nOn card: {3} {4} {5}",
                                                        customer.FirstName, customer.MiddleName, customer.LastName, aamvaData.FirstName.ToTitleCase(), aamvaData.MiddleName.ToTitleCase(), aamvaData.LastName.ToTitleCase()).Replace("  ", " "),
                                                        "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    customer.LastName = aamvaData.LastName.ToTitleCase();
                }
            }

            // The comparison ignores case, so a title-cased stored street matches the card's
            // upper-case text; any one of the four fields differing triggers the prompt, and Yes
            // replaces all four.
            if (string.Compare(customer.Street, aamvaData.Address, true) != 0
                || string.Compare(customer.City, aamvaData.City, true) != 0
                || string.Compare(customer.StateProvince, aamvaData.State, true) != 0
                || string.Compare(customer.ZipPostal, aamvaData.PostalCode, true) != 0)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Format("The address for {0} does not match the address on file. Would you like to update it?\n\n", customer.FullName));
                sb.AppendLine(string.Format("On file: \n {0} {1} {2} {3}\n", customer.Street, customer.City, customer.StateProvince, customer.ZipPostal));
                sb.AppendLine(string.Format("On card: \n {0} {1} {2} {3}", aamvaData.Address.ToTitleCase(), aamvaData.City.ToTitleCase(), aamvaData.State, aamvaData.PostalCode));

                if (XtraMessageBox.Show(sb.ToString(), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    customer.Street = aamvaData.Address.ToTitleCase();
                    customer.City = aamvaData.City.ToTitleCase();
                    customer.StateProvince = aamvaData.State;
                    customer.ZipPostal = aamvaData.PostalCode;
                }
            }

            // Gender is taken from the card only when none is recorded, so an existing value is
            // kept.
            if (customer.Gender == Gender.Unspecified)
            {
                switch (aamvaData.Sex)
                {
                    case '2':
                    case 'F':
                        customer.Gender = Gender.Female;
                        break;
                    case '1':
                    case 'M':
                        customer.Gender = Gender.Male;
                        break;
                    default:
                        customer.Gender = Gender.Unspecified;
                        break;
                }
            }

            // If either identification field is empty, number, state and type are all replaced
            // together from the card.
            if (string.IsNullOrEmpty(customer.IdentificationNumber) || string.IsNullOrEmpty(customer.IdentificationState))
            {
                customer.IdentificationNumber = aamvaData.DLNumber;
                customer.IdentificationState = aamvaData.State;
                customer.IdentificationType = IdentificationType.DriversLicense;
            }
        }



    }
}
