/*
 * Collects, authorizes and refunds payments on a Windows desktop by showing dialogs, driving card
 * terminals and building XPO payment records in one shared ObjectSpace. ProcessPayment opens the
 * payment dialog and creates the Payment and any DepositCredit. It raises OnPaymentTypeSelected,
 * then hands off to the gift card, cash, credit card, other or deposit-credit creator, and finally
 * splits any tip among employees. Credit card flows first call GetBoltTerminal to pick a device,
 * then run an AuthActivity, or look up an earlier transaction through InquireTransaction. Refund
 * picks a strategy from the original payment type's behavior and refund type, and records a
 * PaymentRefundHistoryItem when it reaches its end. The objects these methods create are only
 * added to ObjectSpace; committing them is left to the caller.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using RENSATIX.CardConnect.Activities;
using RENSATIX.CardConnect.Bolt;
using RENSATIX.CardConnect.CardPointe;
using RENSATIX.CardConnect.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.Common.Win.Forms.Invoices;
using ZalnoRo.CreditCard;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Payments;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Services;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using ZalnoRo.ExpressApp.Module.Win.Properties;
using ZalnoRo.Common.Win.Forms.Printing;
using ZalnoRo.Common.Win.Managers;
using System.Threading.Tasks;
using AuthorizationResponseStatus = RENSATIX.CardConnect.AuthorizationResponseStatus;

namespace ZalnoRo.ExpressApp.Module.Win.Services
{
    /// <summary>
    /// Windows Forms implementation of PaymentServiceBase. Every object it creates goes into the
    /// ObjectSpace passed to the constructor, and the caller decides whether to commit or roll it
    /// back.
    /// </summary>
    public class PaymentServiceWin : PaymentServiceBase
    {
        /// <summary>
        /// Control whose parent form owns the wait form shown while a terminal activity runs.
        /// </summary>
        private Control owner;
        /// <summary>
        /// XAF view handed to P2PEDeviceServiceWin when terminals must be fetched because none are
        /// configured.
        /// </summary>
        private DevExpress.ExpressApp.View view;

        /// <summary>
        /// Stores the owner control and the view. Both are used later by the terminal flows, so
        /// they should not be null when a card payment or a card-read refund can occur.
        /// </summary>
        public PaymentServiceWin(XafApplication application, IObjectSpace objectSpace, DevExpress.ExpressApp.View view, Control owner)
            : base(application, objectSpace)
        {
            this.owner = owner;
            this.view = view;
        }

        /// <summary>
        /// Runs the interactive payment flow and returns null when the user cancels or when no
        /// PaymentTypeSelected handler sets Handled. Otherwise it returns the result of the chosen
        /// payment method, with Payment and NewDepositCredit filled in on success. T picks the
        /// payment class to create, and DepositPayment also creates a starting DepositCredit.
        /// </summary>
        public override async Task<ProcessPaymentResult> ProcessPayment<T>(ProcessPaymentRequest request)
        {
            // The available deposit total shown in the form is the sum of AvailableBalance over
            // the DepositCredit objects matching AvailableDepositsCriteria. When no criteria is
            // given, zero is passed and no deposit lookup happens.
            var paymentForm = new ZalnoRo.Common.Win.Forms.NewPaymentForm(ObjectSpace, request.Amount,
                request.AvailableDepositsCriteria != null ? Convert.ToDecimal(ObjectSpace.Evaluate(typeof(DepositCredit),
                CriteriaOperator.Parse("Sum(AvailableBalance)"), request.AvailableDepositsCriteria)) : new decimal(),
                request.AvailableDepositsCriteria);

            // Disposing the form at the end of this block means all of its values must be read
            // before the block exits, and every path below does so.
            using (paymentForm)
            {
                paymentForm.StartPosition = FormStartPosition.CenterScreen;

                // The deposit section of the form is shown only when the requested payment type is
                // exactly DepositPayment, not a subclass.
                paymentForm.ShowDeposit = typeof(T) == typeof(DepositPayment);
                paymentForm.ShowPaymentDetails = Settings.Default.ShowPaymentDetails;
                paymentForm.RequireDepositSignature = request.RequireDepositSignature;
                paymentForm.Employee = request.Employee;

                if (!string.IsNullOrEmpty(request.Title))
                {
                    paymentForm.SetDescription(request.Title, request.Description);
                }

                // Only an OK result continues. Closing or canceling the form falls through to the
                // final return null.
                if (paymentForm.ShowDialog() == DialogResult.OK)
                {
                    // The user's choice to show payment details is saved to settings, so the form
                    // opens the same way next time.
                    Settings.Default.ShowPaymentDetails = paymentForm.ShowPaymentDetails;
                    Settings.Default.Save();

                    Payment newPayment = null;

                    // A Payment is created only when no deposits were selected. When deposit
                    // credits are applied instead, newPayment stays null and later steps must
                    // tolerate that. The cast requires T to be a Payment type.
                    if (paymentForm.SelectedDeposits.Count() == 0)
                    {
                        newPayment = (Payment)ObjectSpace.CreateObject<T>();
                        newPayment.Amount = paymentForm.Amount;
                        newPayment.Memo = paymentForm.Memo;
                        newPayment.Reference = paymentForm.Reference;
                    }

                    DepositCredit newDeposit = null;

                    // For a deposit payment, a DepositCredit is created whose starting balance
                    // equals the entered amount. It is tied to the new payment, the employee
                    // picked in the form and the request's customer, each loaded into this
                    // ObjectSpace.
                    if (typeof(T) == typeof(DepositPayment))
                    {
                        newDeposit = (DepositCredit)ObjectSpace.CreateObject<DepositCredit>();
                        newDeposit.SetStartingBalance(paymentForm.Amount);
                        // The cast is of a possibly null reference, so with deposits selected the
                        // credit's Payment is simply null.
                        newDeposit.Payment = (DepositPayment)newPayment;
                        newDeposit.Employee = ObjectSpace.GetObject<Entities.Employee>(paymentForm.Employee);
                        newDeposit.Customer = ObjectSpace.GetObject<Customer>(request.Customer);
                        newDeposit.Memo = paymentForm.Memo;
                    }

                    // The event args carry the new deposit and the form's signature requirement to
                    // the handlers. A handler sets Handled to let processing continue and can
                    // return signature data.
                    var paymentTypeSelectedEventArgs = new PaymentTypeSelectedEventArgs()
                    {
                        Deposit = newDeposit,
                        RequireDepositSignature = paymentForm.RequireDepositSignature
                    };

                    OnPaymentTypeSelected(paymentTypeSelectedEventArgs);

                    // Without a handler that sets Handled, the method returns null before any
                    // payment method runs. Objects already created in ObjectSpace stay there for
                    // the caller to discard.
                    if (!paymentTypeSelectedEventArgs.Handled)
                    {
                        return null;
                    }

                    // Signature data and image captured by the handler are copied onto the new
                    // deposit.
                    if (paymentTypeSelectedEventArgs.RequireDepositSignature)
                    {
                        newDeposit.CustomerSignatureData = paymentTypeSelectedEventArgs.DepositSignatureData;
                        newDeposit.CustomerSignatureImage = paymentTypeSelectedEventArgs.DepositSignatureImage;
                    }

                    ProcessPaymentResult result = null;

                    // Dispatches on the method chosen in the form. An unlisted value leaves result
                    // null, and the method then returns null.
                    switch (paymentForm.PaymentMethod)
                    {
                        case ZalnoRo.Common.Win.Forms.PaymentMethod.Giftcard:
                            // Auto-adjusting the amount down to the gift card balance is allowed
                            // only when no deposit is being created. For example, a 50.00 deposit
                            // paid with a card holding 30.00 fails instead of becoming a 30.00
                            // deposit.
                            result = CreateGiftCardPayment(newPayment, newDeposit == null);
                            break;
                        case ZalnoRo.Common.Win.Forms.PaymentMethod.Cash:
                            result = CreateCashPayment(newPayment);
                            break;
                        case ZalnoRo.Common.Win.Forms.PaymentMethod.CreditCard:
                            // Tip prompts, guidelines and per-employee contributions from the
                            // request go to the terminal. The awaited result may be null when no
                            // terminal is chosen or the activity throws.
                            result = await CreateCreditCardPayment(newPayment, request.PromptForTip, request.ShowTipGuidelines, request.EmployeeContributions);
                            break;
                        case ZalnoRo.Common.Win.Forms.PaymentMethod.Other:
                            result = CreateOtherPayment(newPayment, paymentForm.OtherPaymentType);
                            break;
                        case ZalnoRo.Common.Win.Forms.PaymentMethod.CustomerDepositCredit:
                            // Applies the selected deposit credits to the form's amount.
                            // newPayment is null on this path, so the tip logic below is skipped.
                            result = ApplyDepositCredits(paymentForm.SelectedDeposits, paymentForm.Amount);
                            break;
                    }

                    // Tip distribution, linking the payment and deposit, and opening the cash
                    // drawer happen only on success. A failed result is returned as-is.
                    if (result != null && result.Success)
                    {
                        // Tip splitting runs only when the payment ended with a positive tip. For
                        // a credit card this is the tip the terminal reported.
                        if (newPayment?.Tip > 0)
                        {
                            TimeClockService timeClockService = new TimeClockService(Application, this.ObjectSpace);
                            // Co-workers are collected only when the location has a positive
                            // tip-share percent and the request allows sharing. Otherwise
                            // employeesWorking is null, and the whole tip goes to the tipped
                            // employee.
                            IList<Employee> employeesWorking = newPayment.Location.TipSharePercent > 0 && request.AllowTipShare ?
                                timeClockService.GetClockedInTipShareUsers(newPayment.Location) : null;

                            // When the terminal returned a per-employee tip split, each employee's
                            // tip is shared separately. Otherwise the whole payment tip is treated
                            // as belonging to the request's employee.
                            if (result.EmployeeTips != null)
                            {
                                foreach (var item in result.EmployeeTips)
                                {
                                    // location_split is the share of this employee's tip set aside
                                    // for co-workers, computed from the location's
                                    // TipSharePercent.
                                    decimal location_split = item.Amount * (newPayment.Location.TipSharePercent / 100);
                                    decimal employee_paid = 0;
                                    // The tipped employee is removed from the clocked-in list, so
                                    // no one receives a share of their own tip.
                                    var otherEmployees = employeesWorking?.Where(x => x.Oid != item.Employee.Oid).ToList();

                                    if (otherEmployees?.Count > 0)
                                    {
                                        // The share is divided evenly and rounded to cents. For
                                        // example, a location_split of 2.00 over three co-workers
                                        // gives 0.67 each.
                                        var contributions = Math.Round(location_split / otherEmployees.Count, 2);

                                        // A share that rounds below one cent is not distributed,
                                        // and the tipped employee keeps the whole amount. For
                                        // example, a split of 0.01 over three co-workers rounds to
                                        // 0.00.
                                        if (contributions >= 0.01M)
                                        {
                                            foreach (var employee in otherEmployees)
                                            {
                                                // Each co-worker gets a PaymentTip marked as a
                                                // tip-share distribution, and employee_paid keeps
                                                // the running total handed out.
                                                var myContribution = ObjectSpace.CreateObject<PaymentTip>();
                                                myContribution.Employee = employee;
                                                myContribution.TipShareDistribution = true;
                                                myContribution.Amount = contributions;
                                                employee_paid += contributions;
                                                newPayment.Tips.Add(myContribution);
                                            }
                                        }
                                    }

                                    var payment_employee = ObjectSpace.CreateObject<PaymentTip>();
                                    payment_employee.Employee = ObjectSpace.GetObject(item.Employee);
                                    // The tipped employee gets the remainder, which absorbs
                                    // rounding. With a 10.00 tip and three shares of 0.67,
                                    // employee_paid is 2.01 and this record is 7.99.
                                    payment_employee.Amount = item.Amount - employee_paid;
                                    newPayment.Tips.Add(payment_employee);
                                }
                            }
                            else
                            {
                                // Same split as above, applied to the payment's whole tip and
                                // anchored on the request's employee.
                                var location_split = newPayment.Tip * (newPayment.Location.TipSharePercent / 100);
                                decimal employee_paid = 0;
                                var otherEmployees = employeesWorking?.Where(x => x.Oid != request.Employee.Oid).ToList();

                                if (otherEmployees?.Count > 0)
                                {
                                    var contributions = Math.Round(location_split / otherEmployees.Count, 2);

                                    if (contributions >= 0.01M)
                                    {
                                        foreach (var employee in otherEmployees)
                                        {
                                            var myContribution = ObjectSpace.CreateObject<PaymentTip>();
                                            myContribution.Employee = employee;
                                            myContribution.Amount = contributions;
                                            employee_paid += contributions;
                                            newPayment.Tips.Add(myContribution);
                                        }
                                    }
                                }

                                var payment_employee = ObjectSpace.CreateObject<PaymentTip>();
                                payment_employee.Employee = ObjectSpace.GetObject(request.Employee);
                                // The remainder goes to the request's employee, so the PaymentTip
                                // records always add up to newPayment.Tip.
                                payment_employee.Amount = newPayment.Tip - employee_paid;
                                newPayment.Tips.Add(payment_employee);
                            }
                        }

                        // Whatever Payment the chosen method put on the result is replaced here by
                        // newPayment, which is null for deposit-credit applications.
                        result.NewDepositCredit = newDeposit;
                        result.Payment = newPayment;

                        try
                        {
                            // The drawer opens only for a real payment whose type asks for it, and
                            // only when cash drawer use is enabled in settings. Errors are
                            // swallowed, so a drawer or printer problem never turns a successful
                            // payment into a failure.
                            if (newPayment != null && newPayment.PaymentType.OpenCashDrawer && Settings.Default.UseCashDrawer)
                            {
                                CashDrawerManager.OpenCashDrawer(CashDrawerSettings.CashDrawerPrinterName, CashDrawerSettings.CashDrawerCode);
                            }
                        }
                        catch { }
                    }

                    return result;
                }

                return null;
            }
        }

        /// <summary>
        /// Asks the user for a terminal and a read method, and returns a BoltTerminal for the
        /// chosen device. It returns null when the user cancels, when no P2PEDevice has the chosen
        /// HSN, or after showing the message of any other exception.
        /// </summary>
        public async override Task<BoltTerminal> GetBoltTerminal()
        {
            ReadCardMethod readCardMethod = ReadCardMethod.EmvSwipe;
            string hsn = null;

            try
            {
                // The form is seeded with the last HSN used and with the current location's id,
                // converted to a Guid through its string form.
                using (var form = new Common.Win.Forms.P2PEDeviceReadCardMethodForm(ObjectSpace, Settings.Default.DefaultHSN, new Guid(ZalnoRoSecuritySystem.CurrentLocationId.ToString())))
                {
                    form.StartPosition = FormStartPosition.CenterScreen;

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // Maps the form's read-method enum to the library's ReadCardMethod.
                        // EmvSwipe stays the default if the form returns a value not listed here.
                        switch (form.P2PEDeviceReadCardMethod)
                        {
                            case Common.Win.Forms.P2PEDeviceReadCardMethod.EmvSwipe:
                                readCardMethod = ReadCardMethod.EmvSwipe;
                                break;
                            case Common.Win.Forms.P2PEDeviceReadCardMethod.Manual:
                                readCardMethod = ReadCardMethod.Manual;
                                break;
                            case Common.Win.Forms.P2PEDeviceReadCardMethod.Inquire:
                                readCardMethod = ReadCardMethod.Inquire;
                                break;
                        }

                        hsn = form.HSN;

                        // The chosen HSN becomes the default offered the next time this form
                        // opens.
                        Settings.Default.DefaultHSN = form.HSN;
                        Settings.Default.Save();
                    }
                    else
                    {
                        return null;
                    }
                }

                ObjectSpace.FindObject<P2PEDevice>(new BinaryOperator(nameof(P2PEDevice.HSN), hsn));
                // The device record is matched by HSN alone. Its MerchantID, Beep and DisplayText
                // settings configure the terminal returned below.
                var p2peDevice = ObjectSpace.FindObject<P2PEDevice>(new BinaryOperator(nameof(P2PEDevice.HSN), hsn));

                if (p2peDevice == null)
                {
                    return null;
                }

                return new BoltTerminal(p2peDevice.MerchantID, p2peDevice.HSN, p2peDevice.Beep, p2peDevice.DisplayText, readCardMethod);
            }
            catch (NoP2PEDevicesFoundException)
            {
                // When the form reports that no devices exist, terminals are fetched in a separate
                // ObjectSpace. Any returned count above zero makes the whole selection start
                // again.
                var p2peDeviceService = new P2PEDeviceServiceWin(Application, Application.CreateObjectSpace(typeof(P2PEDevice)), view);
                var count = await p2peDeviceService.GetTerminals();

                if (count > 0)
                {
                    Application.ShowMessage("CardConnect", $"You are now ready to use {count} P2PE device(s).", InformationType.Success);
                    // The recursive call shows the selection form again, now with the newly
                    // fetched devices. If that call also finds none, this path runs once more.
                    return await GetBoltTerminal();
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Every other failure is reported as a CardConnect error message, and null tells
                // callers to abort.
                Application.ShowMessage("CardConnect", ex.Message, InformationType.Error);
                return null;
            }
        }

        /// <summary>
        /// Assigns the payment type chosen in the form and always succeeds. The payment amount is
        /// left unchanged, and the result's Amount is not set.
        /// </summary>
        public ProcessPaymentResult CreateOtherPayment(Payment payment, PaymentType paymentType)
        {
            payment.PaymentType = paymentType;

            return new ProcessPaymentResult(true)
            {
                Payment = payment
            };
        }

        /// <summary>
        /// Reads a gift card by magnetic swipe or manual entry, checks it, and records a
        /// FundsRemoved history item against it. Cancel paths return null and validation failures
        /// return an unsuccessful result. An unaccepted payment type or a credit-card type throws
        /// to the caller, because those checks run outside the try block.
        /// </summary>
        public ProcessPaymentResult CreateGiftCardPayment(Payment payment, bool allowAutoAdjustAmount = true)
        {
            GiftCard giftCard = null;
            PaymentCard paymentCard = null;
            var cardNumber = string.Empty;

            // Prompt user for their gift card swipe method
            using (var form = new GiftCardReadCardMethodForm())
            {
                // If the method form is not confirmed, paymentCard stays null and the catch-all
                // check below returns null.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Gift card magstripe swipe flow
                    if (form.GiftCardReadCardMethod == GiftCardReadCardMethod.Swipe)
                    {
                        using (var gsf = new MagstripePaymentCardSwipeForm())
                        {
                            // The swipe form's Card is null when nothing was read, and that is
                            // treated as a cancel.
                            gsf.ShowDialog();
                            paymentCard = gsf.Card;

                            if (paymentCard == null)
                            {
                                return null;
                            }

                            cardNumber = paymentCard.PrimaryAccountNumber;
                        }
                    }
                    // All other flows are manual entry
                    else
                    {
                        cardNumber = XtraInputBox.Show("Enter the gift card number", "Manual gift card entry", string.Empty);

                        // Only an empty string counts as no entry. Any other text becomes the
                        // card's account number without further checks here.
                        if (cardNumber != string.Empty)
                        {
                            paymentCard = new PaymentCard();
                            paymentCard.PrimaryAccountNumber = cardNumber;
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
            }

            // Catch all
            if (paymentCard == null)
            {
                return null;
            }

            // A card whose Type comes back as None is rejected with a message rather than null, so
            // the user sees why.
            if (paymentCard.Type == PaymentCardType.None)
            {
                return new ProcessPaymentResult(false)
                {
                    SuccessReason = $"{paymentCard.PrimaryAccountNumber} does not appear to be a valid payment card."
                };
            }

            // The configured PaymentType is matched from the card type within the payment's own
            // session. Null means no type is configured for it, and the method returns null.
            PaymentType paymentType = PaymentType.GetPaymentTypeFromCreditCardType(payment.Session, paymentCard.Type);

            if (paymentType == null)
            {
                return null;
            }

            // Both of these conditions throw rather than return a result, and the exception
            // carries setup guidance to the caller.
            if (!paymentType.AcceptedAsPayment)
            {
                throw new REV23DesktopInvalidOperationException($"{paymentType.Name} is not an accepted payment type. If you accept {paymentType.Name}, please check the \"Accepted as Payment\" option in Payment Type Configuration.");
            }

            if (paymentType.BehaviorType == PaymentTypeBehaviorType.CreditCard)
            {
                throw new REV23DesktopInvalidOperationException("Swiping credit cards with this device is no longer supported. A RENSATIX + CardConnect account is required to process credit cards.");
            }

            cardNumber = paymentCard.PrimaryAccountNumber;

            try
            {
                // Lookup the gift card
                if (!string.IsNullOrEmpty(cardNumber))
                {
                    // Only a non-erased gift card with exactly this number counts as a match.
                    giftCard = ObjectSpace.FindObject<GiftCard>(
                        new GroupOperator(GroupOperatorType.And,
                            new BinaryOperator(nameof(Entities.GiftCard.GiftCardNumber), cardNumber),
                            new BinaryOperator(nameof(Entities.GiftCard.IsErased), false)));

                    if (giftCard == null)
                    {
                        return new ProcessPaymentResult(false) { SuccessReason = "Gift card " + cardNumber + " could not be found." };
                    }

                    if (!giftCard.IsActive)
                    {
                        return new ProcessPaymentResult(false) { SuccessReason = "Gift card " + giftCard.GiftCardNumber + " has not been activated." };
                    }

                    // An ExpirationDate of DateTime.MinValue means no expiry. A card that expires
                    // today is still accepted, because only dates before today fail.
                    if (giftCard.ExpirationDate > DateTime.MinValue && giftCard.ExpirationDate < DateTime.Today)
                    {
                        return new ProcessPaymentResult(false)
                        {
                            SuccessReason = "Gift card " + giftCard.GiftCardNumber + " expired on " + giftCard.ExpirationDate.ToShortDateString() + "."
                        };
                    }

                    // Process the payment and deduct the amount from the gift card balance
                    if (giftCard.AvailableBalance > 0)
                    {
                        // Adjust the amount of the payment if the amount specified is greater than the available balance
                        if (payment.Amount > giftCard.AvailableBalance)
                        {
                            // With auto-adjust, a 50.00 payment against a 30.00 balance is reduced
                            // to 30.00. Without it, the payment fails with a message showing both
                            // amounts.
                            if (allowAutoAdjustAmount)
                            {
                                payment.Amount = giftCard.AvailableBalance;
                            }
                            else
                            {
                                return new ProcessPaymentResult(false)
                                {
                                    SuccessReason = string.Format("Gift card {0} does not have an available balance of {1:c}. Balance remaining is {2:c}.", giftCard.GiftCardNumber, payment.Amount, giftCard.AvailableBalance)
                                };
                            }
                        }

                        payment.PaymentType = paymentType;

                        // The payment is linked to the card through a GiftCardPaymentDetail that
                        // also owns the history item created below.
                        var giftCardPaymentDetail = ObjectSpace.CreateObject<GiftCardPaymentDetail>();
                        giftCardPaymentDetail.GiftCard = giftCard;

                        payment.GiftCardPaymentDetail = giftCardPaymentDetail;

                        // The FundsRemoved history item records the possibly reduced payment
                        // amount, or 0 when Amount is null.
                        var historyItem = ObjectSpace.CreateObject<GiftCardHistoryItem>();
                        historyItem.GiftCard = giftCard;
                        historyItem.HistoryItemType = GiftCardHistoryItemType.FundsRemoved;
                        historyItem.AdjustmentAmount = payment.Amount ?? 0;
                        // For an invoice payment, the history item points at the invoice loaded
                        // into this ObjectSpace. Other payment kinds leave it null.
                        historyItem.CustomerInvoice = payment is InvoicePayment ? ObjectSpace.GetObject<CustomerInvoice>((CustomerInvoice)((InvoicePayment)payment).Invoice) : null;
                        giftCardPaymentDetail.GiftCardHistoryItem = historyItem;

                        // The result does not set Payment; ProcessPayment attaches it after this
                        // returns.
                        return new ProcessPaymentResult(true)
                        {
                            Amount = payment.Amount ?? 0,
                            SuccessReason = string.Format("Gift card {0} transaction approved. Remaining gift card balance is {1}.", giftCard.GiftCardNumber, giftCard.AvailableBalance)
                        };
                    }

                    // A zero or negative available balance ends here without changing the payment.
                    return new ProcessPaymentResult(false) { SuccessReason = "Gift card " + giftCard.GiftCardNumber + " has no available balance." };
                }
                else
                {
                    return new ProcessPaymentResult(false) { SuccessReason = "Generic error." };
                }
            }
            catch (Exception ex)
            {
                // Any exception during lookup or record creation becomes an unsuccessful result
                // carrying the exception message.
                return new ProcessPaymentResult(false) { SuccessReason = ex.Message };
            }
        }

        /// <summary>
        /// Gives the payment the cash PaymentType and succeeds with the payment's amount, or 0 when
        /// it is null.
        /// </summary>
        private ProcessPaymentResult CreateCashPayment(Payment payment)
        {
            // The cash type is located through its BehaviorType. A missing match is a
            // configuration problem and throws with instructions.
            var paymentType = ObjectSpace.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.BehaviorType), "Cash"));

            if (paymentType == null)
            {
                throw new REV23DesktopInvalidOperationException("Cannot find cash payment type. Navigate to Configuration > Payment Types and ensure your Cash payment type has its behavior set to 'Cash'");
            }

            payment.PaymentType = paymentType;

            return new ProcessPaymentResult(true)
            {
                Amount = payment.Amount ?? 0m,
                Payment = payment
            };
        }

        /// <summary>
        /// Authorizes the payment on a terminal and fills a CardConnectPaymentDetail, tip,
        /// surcharge and payment type from the approved response. It returns null on cancel or
        /// exception, and an unsuccessful result on decline or error. An Inquire read method skips
        /// the terminal and records an existing transaction instead.
        /// </summary>
        public async Task<ProcessPaymentResult> CreateCreditCardPayment(Payment payment, bool showTip, bool showTipGuidelines, ICollection<EmployeeContribution> employeeContributions = null)
        {
            try
            {
                // A null terminal means the user canceled or no device matched. The payment is
                // left untouched.
                BoltTerminal boltTerminal = await GetBoltTerminal();

                if (boltTerminal == null)
                {
                    return null;
                }

                // Inquire mode asks for an existing reference number and records that transaction
                // through InquireTransaction instead of charging a card.
                if (boltTerminal.ReadCardMethod == ReadCardMethod.Inquire)
                {
                    string retref = XtraInputBox.Show("Enter the CardPointe reference number", "CardPointe Inquire", string.Empty);

                    if (retref != string.Empty)
                    {
                        // Whitespace and every uppercase R are removed before lookup, so " R123 "
                        // becomes "123".
                        retref = retref.Trim().Replace("R", null);
                        return await InquireTransaction(payment, boltTerminal.MerchantId, retref);
                    }

                    return null;
                }

                // The surcharge label comes from the location's SURCHARGE_NAME custom text,
                // falling back to "Surcharge".
                var surchargeName = payment.Location.GetLocationCustomTextByKeyName("SURCHARGE_NAME", null, "Surcharge");

                // AVS is required only for manual entry. A signature is collected unless the
                // terminal reports IsPP, and receipts print only on Clover terminals. Location
                // percentages are divided by 100, so a surcharge of 3 becomes 0.03 and a tip
                // preset of 18 becomes 0.18.
                var options = new AuthActivityOptions()
                {
                    RequireAVS = boltTerminal.ReadCardMethod == ReadCardMethod.Manual,
                    ShowTipPrompt = showTip,
                    IncludeSignature = !(boltTerminal.IsPP ?? false),
                    ShowTipPromptGuidelines = showTipGuidelines,
                    SurchargePercentage = (double)(double)payment.Location.CreditCardSurcharge / 100,
                    TipPreset1 = (double)(double)payment.Location.CreditCardTipPreset1 / 100,
                    TipPreset2 = (double)(double)payment.Location.CreditCardTipPreset2 / 100,
                    TipPreset3 = (double)(double)payment.Location.CreditCardTipPreset3 / 100,
                    SurchargeName = surchargeName,
                    PrintReceipt = boltTerminal.IsClover ?? false
                };

                // With contributions, tips are split per person. Each employee's contribution
                // falls back to the payment amount, then to 0, and employees are keyed by
                // Employee.Id text.
                if (employeeContributions != null)
                {
                    options.TipSplittingMode = TipSplittingMode.PerPerson;

                    foreach (var item in employeeContributions)
                    {
                        options.AddTipSplit(item.Employee.Id.ToString(), item.Employee.FirstName, item.Contribution ?? payment.Amount ?? 0);
                    }
                }

                // The wait form is parented to the owner's form and closed in finally, so every
                // exit path, including exceptions, removes it.
                SplashScreenManager.ShowForm(owner.FindForm(), typeof(ZalnoRoWaitForm), true, true);
                SplashScreenManager.Default.SetWaitFormCaption($"Waiting for {boltTerminal.HSN}");
                SplashScreenManager.Default.SetWaitFormDescription($"Initializing...");

                // The activity is created for the payment amount, or 0 when the amount is null.
                var authActivity = new AuthActivity(boltTerminal, options, payment.Amount ?? 0);

                // This handler can run off the UI thread, so the question is marshaled onto the
                // open wait form's thread. If no wait form is open, e.Force keeps its default
                // value.
                authActivity.TerminalInUseError += (s, e) =>
                {
                    var waitForm = System.Windows.Forms.Application.OpenForms.OfType<ZalnoRoWaitForm>().FirstOrDefault();

                    waitForm?.Invoke(new Action(() =>
                    {
                        e.Force = XtraMessageBox.Show(waitForm, "Terminal is already in use. Do you want to force the connection?", "Terminal in use", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                    }));
                };

                // Progress text from the activity updates the wait form's description while the
                // terminal works.
                authActivity.LogMessage += (s, e) => SplashScreenManager.Default.SetWaitFormDescription(e.Text);

                // A non-null result is either Completed, Canceled or neither. In the neither case
                // ErrorCode or StatusCode explains the failure.
                var result = await authActivity.Execute();

                if (result != null)
                {
                    if (result.Completed)
                    {
                        if (result is AuthActivityResult)
                        {
                            var activityResult = result as AuthActivityResult;

                            if (activityResult.ResponseStatus == AuthorizationResponseStatus.Approved)
                            {
                                // A zero payment amount lets the terminal's total become the
                                // payment amount.
                                if (payment.Amount == 0)
                                {
                                    payment.Amount = activityResult.TotalAmount;
                                }

                                var paymentDetail = ObjectSpace.CreateObject<CardConnectPaymentDetail>();
                                paymentDetail.RetRef = activityResult.RetRef;
                                paymentDetail.Amount = activityResult.TotalAmount;
                                paymentDetail.AuthCode = activityResult.AuthCode;
                                paymentDetail.BatchID = activityResult.BatchID;
                                paymentDetail.CreditCardName = activityResult.Name;
                                paymentDetail.Expiry = activityResult.Expiry;
                                paymentDetail.MerchID = activityResult.MerchID;
                                paymentDetail.ResponseCode = activityResult.ResponseCode;
                                // The response status enum is stored in its underlying numeric
                                // form, cast to char.
                                paymentDetail.ResponseStatus = (char)(int)activityResult.ResponseStatus;
                                paymentDetail.ResponseText = activityResult.ResponseText;
                                paymentDetail.ResponseProc = activityResult.RespProc;
                                paymentDetail.Signature = activityResult.Signature;
                                paymentDetail.Token = activityResult.Token;
                                paymentDetail.HSN = boltTerminal.HSN;

                                payment.CardConnectPaymentDetail = paymentDetail;
                                payment.Surcharge = activityResult.Surcharge;
                                payment.Tip = activityResult.Tip;
                                // The payment type is derived from the card token, so the recorded
                                // type matches the card brand actually used.
                                payment.PaymentType = PaymentType.GetPaymentTypeFromToken(payment.Session, activityResult.Token);

                                List<EmployeeContributionTip> employeeTips = null;

                                // The terminal's tip split is converted into
                                // EmployeeContributionTip items. Each id is parsed as a Guid and
                                // matched against Employee.Oid, and ProcessPayment uses these to
                                // distribute tips.
                                if (activityResult.TipSplitResult != null)
                                {
                                    employeeTips = new List<EmployeeContributionTip>();

                                    foreach (var item in activityResult.TipSplitResult)
                                    {
                                        employeeTips.Add(new EmployeeContributionTip() { Amount = item.Amount, Employee = ObjectSpace.FindObject<Employee>(new BinaryOperator(nameof(Employee.Oid), new Guid(item.Id))) });
                                    }
                                }

                                return new ProcessPaymentResult(true)
                                {
                                    Amount = activityResult.Amount,
                                    SuccessReason = activityResult.ResponseText,
                                    EmployeeTips = employeeTips
                                };
                            }
                            else
                            {
                                return new ProcessPaymentResult(false)
                                {
                                    SuccessReason = $"{activityResult.ResponseText}{Environment.NewLine}{Common.Win.Constants.CARDCONNECT_SUPPORT_INFO}"
                                };
                            }
                        }

                        // A completed result that is not an AuthActivityResult cannot be
                        // interpreted, so the user is told to check the gateway.
                        return new ProcessPaymentResult(false)
                        {
                            SuccessReason = "Result was null. This shouldn't happen. Check CardPointe to see if the payment actually processed and report to support@rensatix.example with code CC_NULL"
                        };
                    }
                    else if (result.Canceled)
                    {
                        return new ProcessPaymentResult(false)
                        {
                            SuccessReason = "Activity was canceled."
                        };
                    }
                    else
                    {
                        // A device error is described by its status code. Other error codes use
                        // the library's description together with the activity's error message.
                        if (result.ErrorCode != null)
                        {
                            string errorCodeDescription = ResponseHelper.GetBoltErrorDescription(result.ErrorCode.Value).Item2;

                            if (result.ErrorCode == BoltErrorCode.DeviceError)
                            {
                                string responseCodeDescription = ResponseHelper.GetBoltStatusCodeDescription(result.StatusCode);

                                return new ProcessPaymentResult(false)
                                {
                                    SuccessReason = $"{(int)result.StatusCode} {responseCodeDescription}.{Environment.NewLine}{Common.Win.Constants.CARDCONNECT_SUPPORT_INFO}"
                                };
                            }
                            else
                            {
                                return new ProcessPaymentResult(false)
                                {
                                    SuccessReason = $"{errorCodeDescription}.{Environment.NewLine}{result.ErrorMessage}.{Environment.NewLine}{Common.Win.Constants.CARDCONNECT_SUPPORT_INFO}"
                                };
                            }
                        }
                        else
                        {
                            // Without an error code, only the status code description is available
                            // for the message.
                            var responseCodeDescription = ResponseHelper.GetBoltStatusCodeDescription(result.StatusCode);

                            return new ProcessPaymentResult(false)
                            {
                                SuccessReason = $"Activity was not completed.{Environment.NewLine}{responseCodeDescription}.{Environment.NewLine}Check CardPointe. Report to support@rensatix.example{Environment.NewLine}{Common.Win.Constants.CARDCONNECT_SUPPORT_INFO}"
                            };
                        }
                    }
                }
                else
                {
                    return new ProcessPaymentResult(false)
                    {
                        SuccessReason = "Result was null. This shouldn't happen. Check CardPointe to see if the payment actually processed and report to support@rensatix.example with code CC_NULL"
                    };
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown to the user and the method falls through to return null.
                // The wait form is closed here and again in finally.
                SplashScreenManager.CloseForm(false);
                Application.ShowMessage("Error", ex.Message, InformationType.Error);
            }
            finally
            {
                SplashScreenManager.CloseForm(false);
            }

            return null;
        }

        /// <summary>
        /// Records an existing gateway transaction, found by its reference, on the given payment.
        /// The transaction must not already be in the database and must report status 'A'. It
        /// returns an unsuccessful result otherwise, including when no response arrives.
        /// </summary>
        public async Task<ProcessPaymentResult> InquireTransaction(Payment payment, string merchantId, string retref)
        {
            // A detail that already has this RetRef means the transaction is recorded already, so
            // it is refused rather than attached a second time.
            var paymentDetail = ObjectSpace.FindObject<CardConnectPaymentDetail>(new BinaryOperator(nameof(CardConnectPaymentDetail.RetRef), retref));

            if (paymentDetail == null)
            {
                var cardPointe = new CardPointeClient();
                var request = CardPointeInquireRequest.Create(merchantId, retref.Trim());
                // The inquire request is sent with the merchant id of the selected terminal and
                // the trimmed reference.
                var response = await cardPointe.SendRequest<CardPointeInquireRequest, CardPointeInquireResponse>(request);

                if (response != null)
                {
                    if (response.Success)
                    {
                        // Status 'C' with processor "PPS" is the not-found case. Only status 'A'
                        // is recorded, and every other status returns the gateway's response text.
                        if (response.RespStat == 'C' && response.RespProc == "PPS")
                        {
                            // Transaction not found
                            return new ProcessPaymentResult(false) { SuccessReason = "Transaction " + retref + " was not found." };
                        }
                        else if (response.RespStat == 'A')
                        {
                            // The detail copies the gateway's inquire response. HSN is null
                            // because no terminal took part.
                            paymentDetail = ObjectSpace.CreateObject<CardConnectPaymentDetail>();
                            paymentDetail.RetRef = response.Retref;
                            // The amount is parsed with the invariant culture.
                            paymentDetail.Amount = decimal.Parse(response.Amount, CultureInfo.InvariantCulture);
                            paymentDetail.BatchID = response.BatchId;
                            paymentDetail.CreditCardName = response.Name;
                            paymentDetail.MerchID = response.MerchId;
                            paymentDetail.ResponseCode = response.RespCode;
                            paymentDetail.ResponseStatus = response.RespStat;
                            paymentDetail.ResponseText = response.RespText;
                            paymentDetail.ResponseProc = response.RespProc;
                            paymentDetail.Signature = response.Signature;
                            paymentDetail.Token = response.Token;
                            paymentDetail.HSN = null;

                            // Get the amount from CardConnect
                            payment.CardConnectPaymentDetail = paymentDetail;
                            payment.PaymentType = PaymentType.GetPaymentTypeFromToken(payment.Session, response.Token);
                            // The payment amount becomes the captured amount, surcharge included,
                            // before the surcharge is separated out below.
                            payment.Amount = paymentDetail.Amount;

                            // The surcharge is backed out of the total: surcharge = total - total
                            // / (1 + rate), with rate = CreditCardSurcharge / 100. At a rate of
                            // 0.03, a total of 103.00 gives a surcharge of 3.00 and leaves an
                            // amount of 100.00.
                            if (payment.Location.CreditCardSurcharge > 0)
                            {
                                var surcharge = payment.Amount.GetValueOrDefault() - ((payment.Amount.GetValueOrDefault()) / (1 + payment.Location.CreditCardSurcharge / 100));

                                payment.Amount -= surcharge;
                                payment.Surcharge = surcharge;
                            }

                            // Capture times are treated as Eastern time and converted to local
                            // time. A missing CaptureDate falls back to the current local time.
                            var estTZ = TimeZoneInfo.FindSystemTimeZoneById("US Eastern Standard Time");

                            if (!string.IsNullOrEmpty(response.CaptureDate))
                            {
                                // CaptureDate must match yyyyMMddHHmmss exactly, or ParseExact
                                // throws to the caller.
                                payment.DateTime = TimeZoneInfo.ConvertTime(DateTime.ParseExact(response.CaptureDate, "yyyyMMddHHmmss", CultureInfo.CurrentUICulture), estTZ, TimeZoneInfo.Local);
                            }
                            else
                            {
                                payment.DateTime = DateTime.Now;
                            }

                            return new ProcessPaymentResult(true)
                            {
                                Amount = paymentDetail.Amount,
                                SuccessReason = paymentDetail.ResponseText
                            };
                        }
                        else
                        {
                            return new ProcessPaymentResult(false) { SuccessReason = response.RespText };
                        }
                    }
                    else
                    {
                        // A response that is not successful is reported with the gateway's
                        // response text.
                        return new ProcessPaymentResult(false) { SuccessReason = response.RespText };
                    }
                }

                // Reached only when the response is null, so the status code part of the message
                // is empty.
                return new ProcessPaymentResult(false)
                {
                    SuccessReason = $"Activity was not completed.{Environment.NewLine}{response?.StatusCode}.{Environment.NewLine}Check CardPointe. Report to support@rensatix.example"
                };
            }
            else
            {
                return new ProcessPaymentResult(false) { SuccessReason = retref + " already exists in the database" };
            }
        }

        /// <summary>
        /// Refunds a payment in the way its PaymentType dictates: a card refund, a card read plus a
        /// negative authorization, a manual entry, a gift card credit, cash, or an in-store credit.
        /// The card-read path returns early without a history item. Every path that reaches the end
        /// records a PaymentRefundHistoryItem and reports success.
        /// </summary>
        public override async Task<RefundPaymentResult> Refund(Payment originalPayment, decimal requestedRefundAmount, Customer customer, bool createRefundDepositCredit)
        {
            // refundAmount is the amount every branch actually uses. When it is lower than
            // requestedRefundAmount, the memo below says "Partial refund".
            decimal refundAmount = originalPayment.RequestRefundAmount(requestedRefundAmount);
            string refundHistoryText = null;
            Payment refundPayment = null;
            DepositCredit refundDepositCredit = null;
            decimal cashRefundAmount = 0m;
            decimal depositRefundAmount = 0m;

            // Credit card types with the Default refund type go to a card refund, chosen by which
            // detail the original payment carries. All later branches dereference PaymentType
            // without a null check.
            if (
                originalPayment.PaymentType?.BehaviorType == PaymentTypeBehaviorType.CreditCard &&
                originalPayment.PaymentType?.PaymentTypeRefundType == PaymentTypeRefundType.Default)
            {
                // An older detail without a stored card means the card must be read on a terminal.
                // The refund is then sent as a negative-amount authorization against the token
                // from that read.
                if (originalPayment.CreditCardPaymentDetail != null)
                {
                    Application.ShowMessage("Refund Previous Version Transaction", "This payment was processed with a previous version of RENSATIX Desktop, and this credit card number is no longer stored in your database.\r\nTo refund this payment, you will need to use the CardConnect terminal to acquire the number of the card to be refunded.", InformationType.Success);

                    try
                    {
                        // Without a terminal, the exception below is caught, shown as a Refund
                        // Error, and null is returned.
                        BoltTerminal boltTerminal = await GetBoltTerminal();

                        if (boltTerminal == null)
                        {
                            throw new REV23DesktopException("Cannot refund this card without a token.");
                        }

                        SplashScreenManager.ShowForm(owner.FindForm(), typeof(ZalnoRoWaitForm), true, true);
                        SplashScreenManager.Default.SetWaitFormCaption($"Waiting for {boltTerminal.HSN}");
                        SplashScreenManager.Default.SetWaitFormDescription($"Initializing...");

                        #region Acquire the card of the refund

                        // The terminal only reads the card with its expiry. A signature is
                        // requested only in EmvSwipe mode, and no amount or PIN is shown.
                        var readOptions = new ReadActivityOptions()
                        {
                            IncludeAmountDisplay = false,
                            IncludeExpirationDate = true,
                            IncludePIN = false,
                            IncludeSignature = boltTerminal.ReadCardMethod == ReadCardMethod.EmvSwipe
                        };

                        var readActivity = new ReadActivity(boltTerminal, readOptions, 0);

                        readActivity.TerminalInUseError += (s, e) =>
                        {
                            var waitForm = System.Windows.Forms.Application.OpenForms.OfType<ZalnoRoWaitForm>().FirstOrDefault();

                            waitForm?.Invoke(new Action(() =>
                            {
                                e.Force = XtraMessageBox.Show(waitForm, "Terminal is already in use. Do you want to force the connection?", "Terminal in use", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                            }));
                        };

                        readActivity.LogMessage += (s, e) => SplashScreenManager.Default.SetWaitFormDescription(e.Text);

                        // A null read result throws, and the catch turns it into an error message
                        // and a null return.
                        var result = await readActivity.Execute();

                        if (result == null)
                        {
                            throw new REV23DesktopException("Null");
                        }

                        #region CAPTURE

                        // Swiped/Inserted mode
                        if (result is ReadActivityResult)
                        {
                            var activityResult = result as ReadActivityResult;

                            if (activityResult != null)
                            {
                                // process a financial transaction
                                if (activityResult.Completed)
                                {
                                    var cardPointe = new CardPointeClient();

                                    // The refund is sent as an authorization for the negated
                                    // amount, so a 25.00 refund becomes an authorization of
                                    // -25.00.
                                    var request = CardPointeAuthRequest.Create(boltTerminal.MerchantId, activityResult.Token, activityResult.Expiry, refundAmount * -1, true);

                                    var response = await cardPointe.SendRequest<CardPointeAuthRequest, CardPointeAuthResponse>(request);

                                    if (response.Success && response.AuthorizationResponseStatus == AuthorizationResponseStatus.Approved)
                                    {
                                        // Payment succeeded, save all the info from CardPointe
                                        if (response.AuthorizationResponseStatus == AuthorizationResponseStatus.Approved)
                                        {
                                            // create new payment
                                            refundPayment = originalPayment.CreateRefundPaymentCore(refundAmount);

                                            // The new detail mixes gateway data (RetRef, amount,
                                            // auth and batch) with card data from the read (name,
                                            // expiry and signature).
                                            var paymentDetail = ObjectSpace.CreateObject<CardConnectPaymentDetail>();
                                            paymentDetail.RetRef = response.RetRef;
                                            paymentDetail.Amount = AmountHelper.GetAmountFromAPI(response.Amount);
                                            paymentDetail.AuthCode = response.AuthCode;
                                            paymentDetail.BatchID = response.BatchId;
                                            paymentDetail.CreditCardName = activityResult.Name;
                                            paymentDetail.Expiry = activityResult.Expiry;
                                            paymentDetail.MerchID = response.MerchantId;
                                            paymentDetail.ResponseCode = response.ResponseCode;
                                            paymentDetail.ResponseStatus = response.RespStat;
                                            paymentDetail.ResponseText = response.ResponseText;
                                            paymentDetail.ResponseProc = response.ResponseProcessor;
                                            paymentDetail.Signature = activityResult.Signature;
                                            paymentDetail.Token = response.Token;
                                            paymentDetail.HSN = boltTerminal.HSN;

                                            refundPayment.CardConnectPaymentDetail = paymentDetail;
                                            // The refund's payment type is derived from the new
                                            // token, not copied from the original payment.
                                            refundPayment.PaymentType = PaymentType.GetPaymentTypeFromToken(refundPayment.Session, response.Token);

                                            // The token is parsed only to get the last four digits
                                            // for the refund summary.
                                            TokenizedCardInfo cardInfo = TokenizedCardInfo.ParseToken(refundPayment.CardConnectPaymentDetail.Token);

                                            refundHistoryText = string.Format("Refunded {0:c} back to card xxxx{1}", refundAmount, cardInfo.LastFour);

                                            return new RefundPaymentResult()
                                            {
                                                Success = true,
                                                RefundedAmount = AmountHelper.GetAmountFromAPI(response.Amount),
                                                SuccessReason = response.ResponseText,
                                                RefundSummary = refundHistoryText,
                                                RefundPayment = refundPayment
                                            };
                                        }
                                    }
                                    else if (activityResult.Canceled)
                                    {
                                        // A declined or failed authorization from a canceled read
                                        // reports cancellation. Any other decline falls through to
                                        // the generic "Result was null" failure below.
                                        SplashScreenManager.CloseForm(false);

                                        return new RefundPaymentResult()
                                        {
                                            Success = false,
                                            SuccessReason = "Activity was canceled."
                                        };
                                    }
                                }
                                else if (result.Canceled)
                                {
                                    return new RefundPaymentResult()
                                    {
                                        Success = false,
                                        SuccessReason = "Activity was canceled."
                                    };
                                }
                                else
                                {
                                    // An incomplete, uncanceled read is described by its error
                                    // code or, without one, by its status code.
                                    if (result.ErrorCode != null)
                                    {
                                        string errorCodeDescription = ResponseHelper.GetBoltErrorDescription(result.ErrorCode.Value).Item2;

                                        return new RefundPaymentResult()
                                        {
                                            Success = false,
                                            SuccessReason = $"{errorCodeDescription}.{Environment.NewLine}{result.ErrorMessage}."
                                        };
                                    }
                                    else
                                    {
                                        var responseCodeDescription = ResponseHelper.GetBoltStatusCodeDescription(result.StatusCode);

                                        return new RefundPaymentResult()
                                        {
                                            Success = false,
                                            SuccessReason = $"Activity was not completed.{Environment.NewLine}{responseCodeDescription}.{Environment.NewLine}Check CardPointe. Report to support@rensatix.example"
                                        };
                                    }
                                }
                            }

                            return new RefundPaymentResult()
                            {
                                Success = false,
                                SuccessReason = $"Result was null. This shouldn't happen. Check CardPointe to see if the payment actually refunded and report to support@rensatix.example"
                            };
                        }

                        // A result that is not a ReadActivityResult returns null after closing the
                        // wait form.
                        SplashScreenManager.CloseForm(false);
                        return null;
                        #endregion

                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the card-read refund is shown to the user and returns
                        // null, so no history item is created.
                        SplashScreenManager.CloseForm(false);
                        Application.ShowMessage("Refund Error", ex.Message, InformationType.Error);
                        return null;
                    }
                    finally
                    {
                        SplashScreenManager.CloseForm(false);
                    }
                }
                else if (originalPayment.CardConnectPaymentDetail != null)
                {
                    #region REFUND - NOT NEXT TRANSACTION

                    var cardPointe = new CardPointeClient();
                    // The refund references the original transaction by merchant and RetRef, for
                    // refundAmount only.
                    var request = CardPointeRefundRequest.Create(originalPayment.CardConnectPaymentDetail.MerchID, originalPayment.CardConnectPaymentDetail.RetRef, refundAmount);
                    var response = await cardPointe.SendRequest<CardPointeRefundRequest, CardPointeRefundResponse>(request);

                    if (response != null)
                    {
                        if (response.Success)
                        {
                            if (response.AuthorizationResponseStatus == AuthorizationResponseStatus.Approved)
                            {
                                refundPayment = originalPayment.CreateRefundPaymentCore(refundAmount);

                                var paymentDetail = ObjectSpace.CreateObject<CardConnectPaymentDetail>();
                                paymentDetail.RetRef = response.RetRef;
                                // The detail records the local refundAmount rather than an amount
                                // from the response, and it copies no token from the response.
                                paymentDetail.Amount = refundAmount;
                                paymentDetail.AuthCode = response.AuthCode;
                                paymentDetail.MerchID = response.MerchantId;
                                paymentDetail.ResponseCode = response.ResponseCode;
                                paymentDetail.ResponseText = response.ResponseText;
                                paymentDetail.ResponseProc = response.RespProc;

                                refundPayment.CardConnectPaymentDetail = paymentDetail;
                                // The refund keeps the original payment's type. The summary uses
                                // the last four digits from the original token.
                                refundPayment.PaymentType = originalPayment.PaymentType;

                                TokenizedCardInfo cardInfo = TokenizedCardInfo.ParseToken(originalPayment.CardConnectPaymentDetail.Token);

                                refundHistoryText = string.Format("Refunded {0:c} back to card xxxx{1}", refundAmount, cardInfo.LastFour);
                            }
                            else
                            {
                                // A non-approved status is returned with the original RetRef, so
                                // staff can find the transaction.
                                return new RefundPaymentResult()
                                {
                                    Success = false,
                                    SuccessReason = $"{response.AuthorizationResponseStatus.ToString()}: {response.ResponseText}{Environment.NewLine}Retref: {originalPayment.CardConnectPaymentDetail.RetRef}"
                                };
                            }
                        }
                        else
                        {
                            return new RefundPaymentResult()
                            {
                                Success = false,
                                SuccessReason = response.ResponseText
                            };
                        }
                    }
                    else
                    {
                        // A null response is treated as a failure, and no history item is created.
                        return new RefundPaymentResult()
                        {
                            Success = false,
                            SuccessReason = "Received no response from refund request. Contact RENSATIX support."
                        };
                    }

                    #endregion
                }
                else if (originalPayment.CreditCardPaymentDetail == null && originalPayment.CardConnectPaymentDetail == null)
                {
                    // Manually refund customer credit card payment
                    refundPayment = originalPayment.CreateRefundPaymentCore(refundAmount);
                    // With neither detail present, no gateway call is made. The refund payment is
                    // recorded and the summary tells staff to refund the card by hand.
                    refundPayment.Amount = refundAmount;
                    refundPayment.PaymentType = originalPayment.PaymentType;
                    refundHistoryText = string.Format("Manually refund customer card in the amount of {0:c}.", refundAmount);
                }
            }
            else if (originalPayment.PaymentType.BehaviorType == PaymentTypeBehaviorType.GiftCard && originalPayment.PaymentType.PaymentTypeRefundType == PaymentTypeRefundType.Default)
            {
                #region REFUND GIFT CARD

                // Create refund payment and back gift card history item
                refundPayment = originalPayment.CreateRefundPaymentCore(refundAmount);
                refundPayment.PaymentType = originalPayment.PaymentType;
                refundPayment.Amount = refundAmount;

                // A FundsAdded history item returns the refunded amount to the same gift card the
                // original payment used.
                var giftCardHistoryItem = ObjectSpace.CreateObject<GiftCardHistoryItem>();
                giftCardHistoryItem.HistoryItemType = GiftCardHistoryItemType.FundsAdded;
                giftCardHistoryItem.AdjustmentAmount = refundAmount;
                giftCardHistoryItem.GiftCard = originalPayment.GiftCardPaymentDetail.GiftCard;

                // The new GiftCardPaymentDetail links the refund payment, the card and the history
                // item, just as a gift card payment does.
                var giftCardPaymentDetail = ObjectSpace.CreateObject<GiftCardPaymentDetail>();
                giftCardPaymentDetail.Payment = refundPayment;
                giftCardPaymentDetail.GiftCard = originalPayment.GiftCardPaymentDetail.GiftCard;
                giftCardPaymentDetail.GiftCardHistoryItem = giftCardHistoryItem;

                refundPayment.Amount = refundAmount;
                refundPayment.PaymentType = originalPayment.PaymentType;

                refundHistoryText = string.Format("Refunded {0:c} to gift card {1}.", refundAmount, giftCardPaymentDetail.GiftCard.GiftCardNumber);

                #endregion
            }
            else if ((originalPayment.PaymentType.BehaviorType == PaymentTypeBehaviorType.Cash && originalPayment.PaymentType.PaymentTypeRefundType == PaymentTypeRefundType.Default) || originalPayment.PaymentType.PaymentTypeRefundType == PaymentTypeRefundType.Cash)
            {
                #region REFUND CASH

                // Refunds as cash use the configured cash payment type.
                refundPayment = originalPayment.CreateRefundPaymentCore(refundAmount);
                // Both cash types and any type set to the Cash refund type are refunded as cash, whatever
                // the original payment type was.
                refundPayment.PaymentType = PaymentType.GetCashPaymentType(((XPObjectSpace)ObjectSpace).Session);
                // The summary shows the refund payment's own amount as returned by
                // CreateRefundPaymentCore.
                refundHistoryText = string.Format("Refunded {0:c} cash.", refundPayment.Amount);

                #endregion
            }
            else if (originalPayment.PaymentType.PaymentTypeRefundType == PaymentTypeRefundType.Credit)
            {
                #region REFUND AS IN STORE CREDIT

                // The Credit refund type creates an in-store DepositCredit for the customer
                // instead of a refund payment, so refundPayment stays null.
                refundDepositCredit = ObjectSpace.CreateObject<DepositCredit>();
                refundDepositCredit.SetDepositCreditType(DepositCreditType.Credit);
                refundDepositCredit.Customer = customer;
                refundDepositCredit.SetStartingBalance(refundAmount);
                refundHistoryText = string.Format("Created in-store credit of {0:c} as a refund for {1}.", refundAmount, originalPayment.PaymentType.Name);

                #endregion
            }
            else if (originalPayment.PaymentType.BehaviorType == PaymentTypeBehaviorType.Default && originalPayment.PaymentType.PaymentTypeRefundType == PaymentTypeRefundType.Default)
            {
                #region REFUND AUTHORIZE ONLY

                // Default behavior with Default refund type records a manual refund, and the
                // summary adds the original reference when one exists.
                refundPayment = originalPayment.CreateRefundPaymentCore(refundAmount);
                refundPayment.PaymentType = originalPayment.PaymentType;
                refundHistoryText = string.Format("Manually refund {0:c} to {1}", refundAmount, refundPayment.PaymentType.Name);

                if (!string.IsNullOrEmpty(originalPayment.Reference))
                {
                    refundHistoryText += $"\r\nReference: {originalPayment.Reference}";
                }

                #endregion
            }

            // Every branch that produced a refund payment gets a memo built from the refund type,
            // the amounts, the original type and the original date.
            if (refundPayment != null)
            {
                string refundType = "Refund";

                if (refundAmount < requestedRefundAmount)
                {
                    refundType = "Partial refund";
                }

                // For example, refunding 30.00 of a requested 50.00 gives a memo of the form
                // "Partial refund of 30.00/50.00", then the type name, "on" and the short date,
                // with amounts in the current culture's currency format.
                refundPayment.Memo = string.Format("{0} of {1:c}/{2:c} {3} on {4:d}", refundType, refundAmount, requestedRefundAmount, originalPayment.PaymentType, originalPayment.DateTime);
            }

            // An in-store credit is created here only when no payment or credit was produced
            // above, a customer is given, credit was requested, and the original type is
            // of the Other behavior with the Default refund type.
            if (originalPayment.PaymentType.PaymentTypeRefundType == PaymentTypeRefundType.Default &&
                createRefundDepositCredit &&
                customer != null && refundDepositCredit == null && refundPayment == null && originalPayment.PaymentType.BehaviorType == PaymentTypeBehaviorType.Default)
            {
                // This fallback credit uses the same Credit type and starting balance as the
                // Credit refund branch.
                refundDepositCredit = ObjectSpace.CreateObject<DepositCredit>();
                refundDepositCredit.SetDepositCreditType(DepositCreditType.Credit);
                refundDepositCredit.Customer = customer;
                refundDepositCredit.SetStartingBalance(refundAmount);
                refundHistoryText = string.Format("Created in-store credit of {0:c} as a refund for {1}.", refundAmount, originalPayment.PaymentType.Name);
            }

            // The history item links the original payment to whichever of the refund payment or
            // credit exists. Both may be null when no branch matched.
            var refundHistoryItem = ObjectSpace.CreateObject<PaymentRefundHistoryItem>();
            refundHistoryItem.Payment = originalPayment;
            refundHistoryItem.RefundAmount = refundAmount;
            refundHistoryItem.RefundPayment = refundPayment;
            refundHistoryItem.RefundCredit = refundDepositCredit;

            // Reaching this point always reports success with refundAmount. The cash and deposit
            // refund amounts are returned as zero.
            return new RefundPaymentResult()
            {
                Success = true,
                SuccessReason = refundHistoryText,
                CashRefundAmount = cashRefundAmount,
                DepositCreditRefundAmount = depositRefundAmount,
                HistoryItem = refundHistoryItem,
                RefundedAmount = refundAmount,
                RefundSummary = refundHistoryText,
                RefundPayment = refundPayment,
            };
        }
    }
}
