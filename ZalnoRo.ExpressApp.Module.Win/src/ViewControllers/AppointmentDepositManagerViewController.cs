/*
 * Offers and takes deposits for appointments, and records deposit forfeits when an appointment is
 * cancelled or marked no-show. On activation it subscribes to the view's object space. A commit of
 * a new appointment with no deposits may open a suggestion dialog; if the user accepts, the save
 * is cancelled and TakeDeposit charges the customer through the payment service in a nested object
 * space, then commits back up. A status change to Canceled or NoShow counts live deposits and, if
 * the user confirms, opens a modal DepositCanceler view whose accept handler forfeits the chosen
 * amounts. The ignored and printed flags last for the controller's lifetime.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using RENSATIX.CardConnect.Activities;
using ZalnoRo.Common.Win.Forms.Appointments;
using ZalnoRo.Common.Win.Managers;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Services;
using ZalnoRo.ExpressApp.Module.Win.Services;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
	// For more typical usage scenarios, be sure to check out https://docs.devexpress.com/eXpressAppFramework/DevExpress.ExpressApp.ViewController.
	public partial class AppointmentDepositManagerViewController : ViewController {
		/// <summary>
		/// Set once the user declines or permanently ignores the suggestion; from then on, commits
		/// seen by this controller skip the suggestion, since nothing here clears the flag.
		/// </summary>
		bool ignored = false;
		/// <summary>
		/// Set after a receipt prints; in Print mode it stops any later automatic print, so only
		/// the first deposit taken in this controller's lifetime prints without a prompt.
		/// </summary>
		bool printed = false;

		public AppointmentDepositManagerViewController() {
			InitializeComponent();
		}

		protected override void OnActivated() {
			base.OnActivated();

			// Both handlers are detached in OnDeactivated, so the view's object space stops
			// calling into a deactivated controller.
			View.ObjectSpace.Committing += ObjectSpace_Committing;
			View.ObjectSpace.ObjectChanged += ObjectSpace_ObjectChanged;
		}

		protected override void OnDeactivated() {
			View.ObjectSpace.ObjectChanged -= ObjectSpace_ObjectChanged;
			View.ObjectSpace.Committing -= ObjectSpace_Committing;

			base.OnDeactivated();
		}

		/// <summary>
		/// Acts only on a new appointment that has no deposits yet and whose customer has a
		/// location context. Being async void, anything after a pending await runs once the commit
		/// has already proceeded, so e.Cancel only takes effect when it is set before the first
		/// pending await.
		/// </summary>
		async void ObjectSpace_Committing(object sender, CancelEventArgs e) {
			var appointment = (Appointment)View?.CurrentObject;
			if (appointment != null && ObjectSpace.IsNewObject(appointment) && !ignored) {
				if (appointment != null && appointment.DepositsCredits?.Count == 0 && appointment.Customer?.LocationContext != null) {
					Customer customer = appointment.Customer;
					var showSuggestion = false;
					// Default and Always both start as showing; any other value leaves the
					// suggestion hidden, and Default is then narrowed below.
					switch (customer.LocationContext.DepositSuggestionType) {
						case CustomerDepositSuggestionType.Default:
						case CustomerDepositSuggestionType.Always:
							showSuggestion = true;
							break;
					}
					// Sums the available balance of the deposit-type credits this customer holds
					// with the appointment's employees at the current location; the suggestion
					// shows only when the sum is zero or below, so a deposit with 25 left hides it
					// and one drawn down to 0 shows it.
					if (customer.LocationContext.DepositSuggestionType == CustomerDepositSuggestionType.Default) {
						// Deposit Suggestions should be: 
						// 1. When customer has no deposits
						// 2. Where customer has a deposit, but has a zero balance
						showSuggestion = System.Convert.ToDecimal(ObjectSpace.Evaluate(typeof(DepositCredit), CriteriaOperator.Parse("Sum(AvailableBalance)"),
									new GroupOperator(GroupOperatorType.And,
										new BinaryOperator("Customer.Oid", customer.Oid),
										new InOperator("Employee.Oid", appointment.Employees),
										new BinaryOperator("Location.Oid", ZalnoRoSecuritySystem.CurrentLocationId),
										new BinaryOperator("DepositCreditType", DepositCreditType.Deposit))))
							<= 0M;
					}

					// Starts as the ignore-when-possible result, so closing the dialog without OK
					// falls into the final else and sets ignored.
					DepositSuggestionForm.DepositSuggestionFormResultType result = DepositSuggestionForm.DepositSuggestionFormResultType.IngoreWhenPossible;
					// The prompt appears only when the Take Deposit action is both active and
					// enabled, so the conditions that govern the action also govern the prompt.
					if (showSuggestion && simpleActionTakeDeposit.Enabled && simpleActionTakeDeposit.Active) {
						using (var form = new DepositSuggestionForm()) {
							if (form.ShowDialog() == DialogResult.OK) {
								result = form.DepositSuggestionFormResult;
							}
						}
						if (result == DepositSuggestionForm.DepositSuggestionFormResultType.Accept) {
							// Cancels the current save up front; whether it stays cancelled
							// depends on how TakeDeposit finishes below.
							e.Cancel = true;

							// Fills an empty subject before the deposit flow, because TakeDeposit
							// first validates the appointment against the Save context.
							if (string.IsNullOrEmpty(appointment.Subject)) {
								appointment.Subject = "Untitled Appointment";
							}
							// Passes commit false, so TakeDeposit commits only its nested space
							// and leaves this outer commit to save the appointment.
							var taking = TakeDeposit(appointment, false);
							// A deposit taken at once lets this save go on; one still waiting on the card is
							// saved once taken, as this save has already returned cancelled.
							if (taking.IsCompleted) {
								// When the deposit completes synchronously, the running save is
								// un-cancelled if a deposit was taken; otherwise it stays
								// cancelled.
								e.Cancel = !await taking;
							} else if (await taking) {
								// Issues a fresh commit because the original save already returned
								// cancelled; it re-enters this handler, but DepositsCredits is now
								// not empty, so no suggestion follows.
								View.ObjectSpace.CommitChanges();
							}
						} else if (result == DepositSuggestionForm.DepositSuggestionFormResultType.IngoreAlways) {
							ignored = true;
							// Stores Never on the customer's location context, so once saved,
							// later appointments for this customer skip the suggestion.
							customer.LocationContext.DepositSuggestionType = CustomerDepositSuggestionType.Never;
						} else {
							ignored = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Accept handler of the modal canceler dialog. For each item marked Forfeit it caps the
		/// amount at the deposit's available balance, so asking for 50 against a balance of 30
		/// forfeits 30. It then forfeits that amount on the deposit's copy in this view's object
		/// space.
		/// </summary>
		void dc_Accepting(object sender, DialogControllerAcceptingEventArgs e) {
			var oDepositCanceler = e.AcceptActionArgs.CurrentObject as DepositCanceler;
			if (oDepositCanceler != null) {
				foreach (var depositCancelerItem in oDepositCanceler.Deposits) {
					if (depositCancelerItem.Action == DepositCancelerAction.Forfeit) {
						decimal forfeitAmount = depositCancelerItem.ForfeitAmount;
						if (forfeitAmount > depositCancelerItem.DepositCredit.AvailableBalance) {
							forfeitAmount = depositCancelerItem.DepositCredit.AvailableBalance;
						}
						View.ObjectSpace.GetObject<DepositCredit>(depositCancelerItem.DepositCredit).Forfeit(forfeitAmount);
					}
				}
			}
		}

		/// <summary>
		/// Reacts only when AppointmentServiceStatus changes to Canceled or NoShow on an
		/// appointment that has a customer; other properties and null values pass through.
		/// </summary>
		void ObjectSpace_ObjectChanged(object sender, ObjectChangedEventArgs e) {
			var oAppointment = e.Object as Appointment;
			if (oAppointment != null && e.PropertyName == "AppointmentServiceStatus" && e.NewValue != null) {
				var appointment = oAppointment;
				if (appointment != null && appointment.Customer != null) {
					var status = (AppointmentServiceStatus)e.NewValue;
					if (status == AppointmentServiceStatus.Canceled || status == AppointmentServiceStatus.NoShow) {
						// Live deposits are the customer's deposit-type credits with a positive
						// balance that have no expiry or expire after today.
						var customerCriteria = CriteriaOperator.Parse("Customer.Oid = ? And DepositCreditType = 'Deposit' And AvailableBalance > 0 And (ExpirationDate is null or ExpirationDate > LocalDateTimeToday())", appointment.Customer.Oid);
						// Further limited to credits at one of the appointment's locations or
						// credits redeemable at any location.
						var depositCreditLocationCriteria = new GroupOperator(GroupOperatorType.And,
							customerCriteria,
							new GroupOperator(GroupOperatorType.Or,
								new InOperator("Location", appointment.Locations),
								new BinaryOperator("RedeemableAtAnyLocation", true)));
						var depositsCount = View.ObjectSpace.GetObjectsCount(typeof(DepositCredit), depositCreditLocationCriteria);
						if (depositsCount > 0) {
							if (XtraMessageBox.Show("There are deposits associated with this customer. Has this change caused them to forfeit any of their deposits?", "Cancel Deposits", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
								// The persistent space is added to the non-persistent one so the
								// DepositCanceler can load DepositCredit objects through it.
								var objectSpace = Application.CreateObjectSpace(typeof(DepositCredit));
								var nonPersistentObjectSpace = (NonPersistentObjectSpace)Application.CreateObjectSpace(typeof(DepositCanceler));
								nonPersistentObjectSpace.AdditionalObjectSpaces.Add(objectSpace);

								var depositCanceler = new DepositCanceler(nonPersistentObjectSpace, appointment);

								var showViewParameters = new ShowViewParameters() {
									CreatedView = Application.CreateDetailView(nonPersistentObjectSpace, depositCanceler),
									TargetWindow = TargetWindow.NewModalWindow,
									Context = TemplateContext.PopupWindow,
								};

								DialogController dc = Application.CreateController<DialogController>();
								dc.Accepting += dc_Accepting;
								showViewParameters.Controllers.Add(dc);
								// Shown as a modal popup; Accepting fires only when the user
								// accepts, and the forfeits are made in this view's object space
								// and are saved with it.
								Application.ShowViewStrategy.ShowView(showViewParameters, new ShowViewSource(null, null));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Toolbar path: passes commit true, so TakeDeposit also saves the view's object space
		/// hierarchy.
		/// </summary>
		async void simpleActionTakeDeposit_Execute(object sender, SimpleActionExecuteEventArgs e) {
			await TakeDeposit(e.CurrentObject as Appointment, true);
		}

		/// <summary>
		/// Validates the appointment in the view's space, which throws on failure, then works on a
		/// nested copy so a failed payment leaves the view's objects untouched. Returns true only
		/// when a payment was recorded. A failure shows a flyout and returns false; a null
		/// response, or success without a payment, also returns false.
		/// </summary>
		async System.Threading.Tasks.Task<bool> TakeDeposit(Appointment appointment, bool commit = true) {
			Validator.RuleSet.Validate(View.ObjectSpace, appointment, ContextIdentifier.Save);                
			var os = View.ObjectSpace.CreateNestedObjectSpace();
			appointment = os.GetObject(appointment);
			// A deposit needs exactly one employee; zero or several throw before any payment UI
			// opens.
			if (appointment.Employees.Count != 1) {
				throw new REV23DesktopInvalidOperationException($"A deposit needs a single artist. The selected appointment has {appointment.Employees.Count}.");
			}
			var paymentService = new PaymentServiceWin(Application, os, View, (Control)View.Control);
			// When the payment needs a signed agreement, it is collected against the view's object
			// space; Handled stays false if signing returns null.
			paymentService.PaymentTypeSelected += (object s, PaymentTypeSelectedEventArgs e2) => {
				if (e2.RequireDepositSignature) {
					var depositSuggestionFormService = new DepositServiceWin(Application, View.ObjectSpace, View);
					var depositSignature = depositSuggestionFormService.SignDepositAgreement(e2.Deposit);
					e2.DepositSignatureData = depositSignature?.SignatureData;
					e2.DepositSignatureImage = depositSignature?.SignatureImage;
					e2.Handled = depositSignature != null;
				}
			};

			Employee tipTo = null;
			// Picks who receives the tip: the logged-in employee unless that is a built-in
			// account, the appointment's default employee, or no one for Never.
			switch (appointment.DefaultLocation.DepositCreditCardTipPromptMode) {
				case DepositCreditCardTipPromptMode.CurrentEmployee: {
					var employee = os.GetObjectByKey<Employee>(SecuritySystem.CurrentUserId);
					tipTo = employee.IsBuiltInAccount ? null : employee;
					break;
				}
				case DepositCreditCardTipPromptMode.DepositEmployee:
					tipTo = appointment.DefaultEmployee;
					break;
				case DepositCreditCardTipPromptMode.Never:
					break;
			}
			var employeeContibution = new List<EmployeeContribution>();
			if (tipTo != null) {
				employeeContibution.Add(new EmployeeContribution() { Employee = tipTo, Contribution = null });
			}
			// The amount is the default employee's recommended deposit for the location; tip
			// prompting follows the location's mode, and tip sharing is off.
			ProcessPaymentResult response = await paymentService.ProcessPayment<DepositPayment>(new ProcessPaymentRequest() {
				Customer = appointment.Customer,
				Employee = appointment.DefaultEmployee,
				Amount = appointment.DefaultEmployee.LocationContext.RecommendedDepositAmount,
				RequireDepositSignature = appointment.DefaultLocation.RequireDepositCustomerSignature,
				PromptForTip = appointment.DefaultLocation.DepositCreditCardTipPromptMode != DepositCreditCardTipPromptMode.Never,
				EmployeeContributions = employeeContibution,
				AllowTipShare = false,
			});
			if (response != null) {
				if (response.Success) {
					// The new credit is attached in the nested space. os.CommitChanges pushes it
					// to the view's space, and when commit is true the whole hierarchy is saved to
					// storage.
					appointment.DepositsCredits.Add(response.NewDepositCredit);
					if (response.Payment != null) {
						os.CommitChanges();
						if (commit) {
							ObjectSpaceExtensions.CommitObjectSpaceHierarchy(View.ObjectSpace);
						}

						if (response.NewDepositCredit != null && response.NewDepositCredit.Location != null) {
							bool print = false;
							// Print mode prints without asking only while printed is false, Prompt
							// asks every time, and any other mode never prints.
							if (response.NewDepositCredit.Location.DepositCreditPrinterPromptMode == PrinterPromptMode.Print) {
								print = !printed;
							} else if (response.NewDepositCredit.Location.DepositCreditPrinterPromptMode == PrinterPromptMode.Prompt) {
								print = XtraMessageBox.Show("Print Deposit/Credit Receipt?", System.Windows.Forms.Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
							}
							if (print) {
								PrintManager.PrintDepositCreditReceipt(View.ObjectSpace, response.NewDepositCredit, Module.Win.Properties.Settings.Default.DefaultDepositCreditPrinterName);
								printed = true;
							}
						}
						return true;
					}
				} else {
					Application.ShowMessage("Transaction Failed", response.SuccessReason, InformationType.Error, 2000, WinMessageType.Flyout);
					return false;
				}

			}
			return false;
		}
	}
}
