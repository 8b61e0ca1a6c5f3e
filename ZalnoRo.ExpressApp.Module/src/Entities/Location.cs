using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using RENSATIX.Desktop.ExpressApp;
using RENSATIX.Desktop.Utils;
using ZalnoRo.ExpressApp.Module.Security;
using System.Collections.Generic;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [NavigationItem]
    [ImageName("BO_Location")]
    [VisibleInReports]
    [DefaultProperty("DisplayName")]
    [ObjectCaptionFormat("{0:DisplayName}")]
    public class Location : ZalnoRoOrganization
    {
        /// <summary>
        /// XPO calls this constructor both when a new location is created and when a stored one is
        /// loaded from the database. For that reason no defaults are set here: anything assigned in
        /// the constructor would overwrite nothing useful on load and would run for every loaded
        /// row, so new-object defaults live in AfterConstruction instead.
        /// </summary>
        public Location(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Runs only for a newly created location, never on load. Most assignments below go through
        /// the property setters, so they raise change notifications. The percentage properties also
        /// convert their arguments to fractions before storing, so the numbers written here are
        /// percentages, not the stored column values.
        /// </summary>
        public override void AfterConstruction()
        {
            // The base initialisation runs first, so the assignments below take precedence over
            // anything the base class sets for the same members.
            base.AfterConstruction();

            // The country defaults to the English name of the machine's current region at creation
            // time.
            Country = RegionInfo.CurrentRegion.EnglishName;
            // Going through the property setter also sets the new options object's Location to
            // this location.
            WorkflowOptions = new WorkflowOptions(Session);
            // New locations start active. IsActive is hidden from list, detail and lookup views,
            // so this default is not offered for editing in those views.
            IsActive = true;

            // Both the appointment scheduler and the walk-in queue are switched on for a new
            // location, and each can be turned off later from its own setting.
            EnableScheduler = true;
            EnableServiceQueue = true;

            // Entity and invoice numbers default to incremental counting. Because the invoice
            // generation type is not DateTime, the Appearance rule on InvoiceNumberDateTimeFormat
            // keeps that format field hidden until the type is changed.
            EntityNumberGenerationType = EntityNumberGenerationType.Incremental;
            InvoiceNumberGenerationType = InvoiceNumberGenerationType.Incremental;
            // The field is assigned directly, so no property change is raised for it.
            fServiceNumberGenerationType = InvoiceNumberGenerationType.Incremental;

            // Both week-start settings come from the current UI culture when the location is
            // created, so they depend on the creating machine.
            FirstDayOfWeek = CultureInfo.CurrentUICulture.DateTimeFormat.FirstDayOfWeek;
            SchedulerFirstDayOfWeek = CultureInfo.CurrentUICulture.DateTimeFormat.FirstDayOfWeek;
            // These scheduler display defaults turn on the off-hours watermark and display
            // pictures, and ask for confirmation before a dragged appointment is dropped.
            ShowAdditionalOffHoursElements = true;
            ShowDisplayPicturesOnScheduler = true;
            ConfirmDragDropAppointment = true;
            // Business-hours filtering starts off, so GetLocationOpenTimeForDate returns midnight
            // and GetLocationCloseTimeForDate returns 23:59:59 for every date until a user enables
            // it.
            UseBusinessHoursFiltering = false;
            // A new location does not require the service provider's signature on consent forms.
            RequireEmployeeSignatureCaptureOnConsentForms = false;

            // The default prefix is one more than the number of locations the session counts. With
            // two locations already stored the new one gets "3". Two locations created before
            // either is saved can get the same prefix.
            BarcodePrefix = ((int)Session.Evaluate<Location>(CriteriaOperator.Parse("Count()"), null) + 1).ToString();

            // Deposit suggestions start enabled for a new location.
            UseDepositSuggestions = true;

            // By default deposits never prompt for a tip, while ordinary card payments prompt only
            // for services.
            DepositCreditCardTipPromptMode = DepositCreditCardTipPromptMode.Never;
            CreditCardTipPromptMode = CreditCardTipPromptMode.ServicesOnly;
            CreditCardShowTipGuidelines = true;
            // Setting the surcharge to 0 goes through the percentage setter, which divides by 100
            // and stores 0 in the CreditCardSurcharge column.
            CreditCardSurcharge = 0;
            // The three presets are passed as percentages and stored as fractions: 18 becomes
            // 0.18, 20 becomes 0.20 and 25 becomes 0.25. Reading them back multiplies by 100
            // again.
            CreditCardTipPreset1 = 18m;
            CreditCardTipPreset2 = 20m;
            CreditCardTipPreset3 = 25m;
            SetServiceEndTimeWhenAddedToInvoice = true;

            // All three printouts covered here, the aftercare instructions, the deposit/credit
            // proof and the sales receipt, default to the Prompt mode.
            AftercarePrinterPromptMode = PrinterPromptMode.Prompt;
            DepositCreditPrinterPromptMode = PrinterPromptMode.Prompt;
            CustomerInvoiceReceiptPrinterPromptMode = PrinterPromptMode.Prompt;

            // Service cash payouts default to the FavorEmployee mode.
            DefaultServiceCashPayoutMode = CashPayoutMode.FavorEmployee;
            ReuseBarcodes = true;

            // Invoice and service numbers default to a pattern of four year digits, two month
            // digits and two day digits with no separators. The pattern is only shown for editing
            // once the matching generation type is DateTime.
            InvoiceNumberDateTimeFormat = "yyyyMMdd";
            ServiceNumberDateTimeFormat = "yyyyMMdd";
            // The Default file-name mode does not contain "DateTime" in its name, so the
            // Appearance rule on ConsentFormFileNameDateTimeFormat keeps that format field hidden
            // for a new location.
            ConsentFormFileNameGenerationMode = ConsentFormFileNameGenerationMode.Default;
            ConsentFormFileNameDateTimeFormat = "yyyyMMdd";
            ConsentFormAutoExportPathDateTimeFormat = "yyyMMdd";

            // Discounts adjust both service payouts and invoice item payouts by Subtotal unless
            // the location is changed later.
            DefaultDiscountPayoutAdjustmentTypeInvoiceItem = DiscountPayoutAdjustmentType.Subtotal;
            DefaultDiscountPayoutAdjustmentTypeService = DiscountPayoutAdjustmentType.Subtotal;

            // Gift cards sold at a new location wait for the invoice to be fully paid before they
            // activate.
            ActivateGiftCardOnInvoicePaid = true;

            // Points default to the Subtotal type. Subtotal differs from both SubtotalMultiple and
            // Custom, so the Appearance rules hide both DefaultPointsSubtotalMultiple and
            // DefaultPointsCustom for a new location.
            DefaultPointsType = PointsType.Subtotal;
            // The threshold is set before the rate. The PointsRequiredToRedeem notification raised
            // by this setter therefore still sees a rate of 0 and yields 0, and only the rate
            // assignment below produces the real count.
            AutoRedeemPointsThreshold = 5.00m;
            // This goes through the percentage setter, so it stores 0.05 in the
            // PointConversionRate column. With the threshold of 5.00 set above, 100 points are
            // required to redeem.
            PointConversionRate = 5.00m;
            // Credits redeemed from points do not expire by default. PointExpirationDays is not
            // assigned here and keeps the int default of 0.
            PointsCreditExpirationDays = 0;

            // When a gift card is bought, the purchaser is the default person who earns points.
            DefaultGiftCardPointApplicationType = GiftCardPointApplicationType.Purchaser;

            // The default receipts are looked up by report name. If no report has that name the
            // property stays null.
            CustomerInvoiceReceipt = Session.FindObject<ReportData>(new BinaryOperator("Name", "Invoice Receipt"));
            // Looked up in the same way as the sales receipt, by exact report name in this
            // location's session.
            DepositCreditReceipt = Session.FindObject<ReportData>(new BinaryOperator("Name", "Deposit Credit Receipt"));

            // By default inventory leaves the on-hand count when the invoice is paid, and refunds
            // use the RefundDepositsLast order.
            CustomerInvoiceItemRemoveOnHandMode = CustomerInvoiceItemRemoveOnHandMode.OnPaid;
            CustomerInvoiceRefundOrder = CustomerInvoiceRefundOrder.RefundDepositsLast;

            // System accounts are linked only in an authenticated session. Each account that
            // exists is added to this location with the Administrator role.
            if (SecuritySystem.IsAuthenticated)
            {
                // A missing account is skipped, so no link is created for it.
                var admin = Session.FindObject<Employee>(new BinaryOperator("UserName", "Administrator"));
                if (admin != null)
                {
                    // The link object is created in the same session as this location and ties the
                    // account to it. The role is added afterwards through the link's Roles
                    // collection, not through the initializer.
                    var locationEmployee = new LocationEmployee(Session)
                    {
                        Employee = admin,
                        Location = this,
                    };

                    // The Administrator role is looked up by name again for each account linked
                    // here, so all three accounts receive the role found by that same query.
                    locationEmployee.Roles.Add(Session.FindObject<ZalnoRoRole>(new BinaryOperator("Name", "Administrator")));
                }

                // The support account is linked in the same way as the administrator account, with
                // its own LocationEmployee object.
                var supportUser = Session.FindObject<Employee>(new BinaryOperator("UserName", "SupportUser"));
                if (supportUser != null)
                {
                    var locationEmployee = new LocationEmployee(Session)
                    {
                        Employee = supportUser,
                        Location = this,
                    };

                    locationEmployee.Roles.Add(Session.FindObject<ZalnoRoRole>(new BinaryOperator("Name", "Administrator")));
                }

                // The workflow service account follows the same pattern and also receives the
                // Administrator role at this location.
                var workflowService = Session.FindObject<Employee>(new BinaryOperator("UserName", "WorkflowService"));
                if (workflowService != null)
                {
                    var locationEmployee = new LocationEmployee(Session)
                    {
                        Employee = workflowService,
                        Location = this,
                    };

                    locationEmployee.Roles.Add(Session.FindObject<ZalnoRoRole>(new BinaryOperator("Name", "Administrator")));
                }

            }
        }

        /// <summary>
        /// This returns the country with the given name, or a new unsaved Country bearing that name
        /// when none is found.
        /// </summary>
        private DevExpress.Persistent.BaseImpl.Country GetCountry(string countryName)
        {
            // The match is an exact comparison on Name within this location's session.
            DevExpress.Persistent.BaseImpl.Country country = Session.FindObject<Country>(new BinaryOperator("Name", countryName));
            if (country == null)
            {
                // The new country is created in this location's session, so whether it is ever
                // stored depends on how that session is later saved.
                country = new DevExpress.Persistent.BaseImpl.Country(Session);
                country.Name = countryName;
            }

            return country;
        }

        /// <summary>
        /// A location can never be deleted. Every delete attempt throws.
        /// </summary>
        protected override void OnDeleting()
        {
            // Throwing here stops the delete before any base OnDeleting logic can run. The
            // exception carries the message text for the caller to handle or show.
            throw new REV23DesktopInvalidOperationException("This location cannot be deleted.");
        }

        /// <summary>
        /// Clearing only runs for user edits, never while the object is loading, so stored hours
        /// survive a reload.
        /// </summary>
        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            // The base call runs first, so the change notification for the toggled property is
            // raised before the day's times are cleared.
            base.OnChanged(propertyName, oldValue, newValue);
            if (!IsLoading)
            {
                // clean all days of the week's open & close times when toggled to off
                if (propertyName.StartsWith("OpenOn"))
                {
                    // Any exception from the cast or from the member writes is swallowed. The flag
                    // change itself has already been stored at that point, so it stays in place
                    // even if a day's times cannot be cleared.
                    try
                    {
                        // Every property in this class whose name starts with "OpenOn" is a bool,
                        // so the unboxing cast matches. A null newValue would throw here and be
                        // caught below.
                        var onOff = (bool)newValue;
                        // The day name comes from the property name. "OpenOnFriday" gives
                        // "Friday", which targets FridayOpen and FridayClose. Renaming any OpenOn,
                        // Open or Close property breaks this pairing.
                        var dayOfWeek = propertyName.Remove(0, "OpenOn".Length);
                        // Only switching a day off clears its times. Switching it back on leaves
                        // both times at DateTime.MinValue until new ones are entered.
                        if (!onOff)
                        {
                            // DateTime.MinValue is the "no time set" marker. The open and close
                            // calculations below treat it as unset.
                            SetMemberValue(dayOfWeek + "Open", DateTime.MinValue);
                            // Both times are cleared together, so GetLocationCloseTimeForDate,
                            // which compares the opening and closing values, sees a matching pair
                            // for that day.
                            SetMemberValue(dayOfWeek + "Close", DateTime.MinValue);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// A single lock object for the whole type, shared by every GetSiteId call on every thread.
        /// </summary>
        private static object SyncRoot = new object();

        /// <summary>
        /// An explicit location wins, then the current security location. Without either the result
        /// is null. A null data layer always throws.
        /// </summary>
        public static string GetSiteId(IDataLayer dataLayer, Location location = null)
        {
            if (dataLayer == null)
            {
                throw new ArgumentNullException("dataLayer");
            }

            // The lock makes concurrent GetSiteId calls take turns through the check of
            // CurrentLocation and the read of CurrentLocationId.
            lock (SyncRoot)
            {
                if (location != null)
                {
                    // The id is the Oid's default string form, 32 hexadecimal digits in
                    // hyphen-separated groups, so the same location always yields the same site
                    // id.
                    return location.Oid.ToString();
                }
                else if (ZalnoRoSecuritySystem.CurrentLocation != null)
                {
                    return ZalnoRoSecuritySystem.CurrentLocationId.ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// The sequence name joins the sequence id and the site id with "@", so each location
        /// counts separately. With no site the name ends in "@", because the format writes null as
        /// empty.
        /// </summary>
        public static int GetNextSiteValue(IDataLayer dataLayer, string sequenceId, Location location = null)
        {
            // This check runs before GetSiteId, which performs the same check again.
            if (dataLayer == null)
            {
                throw new ArgumentNullException("dataLayer");
            }

            // With sequenceId "Invoice" and neither an explicit nor a current location, the name
            // is "Invoice@". Every call in that situation shares one counter, separate from the
            // counters of named locations.
            var sequenceName = String.Format("{0}@{1}", sequenceId, GetSiteId(dataLayer, location));
            // The next value for the composed name comes from EntityNumberSequencer, using the
            // same data layer that was passed in.
            return EntityNumberSequencer.GetNextValue(dataLayer, sequenceName);
        }

        /// <summary>
        /// This loads the location in its own short-lived session. An unknown id returns midnight
        /// of the given date.
        /// </summary>
        public static DateTime GetLocationOpenTimeForDate(IDataLayer dataLayer, Guid locationID, DateTime dateTime)
        {
            if (dataLayer == null)
            {
                throw new ArgumentNullException("dataLayer");
            }

            // The session is disposed when the block ends. Only the DateTime value leaves the
            // block, so nothing tied to the session is used afterwards.
            using (Session session = new Session(dataLayer))
            {
                // GetObjectByKey returns null for an id with no stored location, which leads to
                // the midnight fallback below.
                var location = session.GetObjectByKey<Location>(locationID);
                if (location != null)
                {
                    // The instance method does the real calculation, including the check of
                    // UseBusinessHoursFiltering for that location.
                    return location.GetLocationOpenTimeForDate(dateTime);
                }
            }
            // Reached only when no location has this id.
            return dateTime.Date;
        }

        /// <summary>
        /// An unknown id returns midnight of the given date, not the end of the day as the instance
        /// method does.
        /// </summary>
        public static DateTime GetLocationCloseTimeForDate(IDataLayer dataLayer, Guid locationID, DateTime dateTime)
        {
            if (dataLayer == null)
            {
                throw new ArgumentNullException("dataLayer");
            }

            using (Session session = new Session(dataLayer))
            {
                // The same short-lived session pattern as the open-time helper: the location is
                // read, its close time computed, and the session disposed.
                var location = session.GetObjectByKey<Location>(locationID);
                if (location != null)
                {
                    return location.GetLocationCloseTimeForDate(dateTime);
                }
            }
            return dateTime.Date;
        }

        /// <summary>
        /// Returns the start of the business day for the weekday of the given date. With filtering
        /// on and a stored MondayOpen of 09:15, any Monday gives that Monday at 09:15. A day whose
        /// opening value is MinValue gives midnight instead.
        /// </summary>
        public DateTime GetLocationOpenTimeForDate(DateTime dateTime)
        {
            // Only when filtering is on do the stored hours shift the start of the day. Otherwise
            // the plain date at midnight is returned.
            if (fUseBusinessHoursFiltering)
            {

                // The member name is built from the DayOfWeek enum name, such as "MondayOpen". The
                // business-hours properties must keep these exact names.
                object o = GetMemberValue(string.Format("{0}Open", dateTime.DayOfWeek));
                // MinValue is the starting value, so a null member value is handled the same way
                // as an unset opening time.
                DateTime time = DateTime.MinValue;
                if (o != null)
                {
                    // The member is a DateTime property, so the unboxing cast matches its type.
                    time = (DateTime)o;

                    // MinValue means no opening time, so the day starts at midnight.
                    if (time > DateTime.MinValue)
                    {
                        // Only the hour and minute are taken from the stored value; its date and
                        // seconds are ignored. An opening time of 10:30 on 2 March gives 2 March
                        // 10:30:00.
                        return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, time.Hour, time.Minute, 0);
                    }
                }
                // Reached when the stored opening time is DateTime.MinValue or the member value is
                // null.
                return dateTime.Date;
            }
            else
            {
                return dateTime.Date;
            }
        }

        /// <summary>
        /// Returns the end of the business day for the weekday of the given date. When closing
        /// falls after midnight, the result is on the following date. GetWeeklyHoursForDate uses it
        /// for the end of its window.
        /// </summary>
        public DateTime GetLocationCloseTimeForDate(DateTime dateTime)
        {
            if (fUseBusinessHoursFiltering)
            {

                // The opening time is read as well, to tell whether the closing time falls after
                // midnight.
                object o1 = GetMemberValue(string.Format("{0}Open", dateTime.DayOfWeek));
                // The closing member is read for the same weekday as the opening member, never for
                // the following day, even when the result moves to the next date.
                object o2 = GetMemberValue(string.Format("{0}Close", dateTime.DayOfWeek));
                DateTime time1 = DateTime.MinValue;
                DateTime time2 = DateTime.MinValue;
                // The closing time is only used when an opening value exists. Otherwise the day
                // ends at 23:59:59.
                if (o1 != null)
                {
                    time1 = (DateTime)o1;

                    // A null closing value leaves time2 at MinValue, which falls through to the
                    // 23:59:59 result.
                    if (o2 != null)
                    {
                        time2 = (DateTime)o2;
                    }

                    // An unset closing time falls through to 23:59:59 even when an opening time is
                    // stored.
                    if (time2 > DateTime.MinValue)
                    {
                        // A close earlier than the open means the studio closes after midnight.
                        // Opening at 18:00 and closing at 02:00 on a Friday returns 02:00 on the
                        // Saturday.
                        if (time2 < time1)
                        {
                            return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, time2.Hour, time2.Minute, 0).AddDays(1);
                        }
                        else
                        {
                            // Equal opening and closing values also land here. Opening at 09:00
                            // and closing at 17:00 on a Tuesday gives that Tuesday at 17:00.
                            return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, time2.Hour, time2.Minute, 0);
                        }
                    }

                }
                // With no usable closing time, the day runs to 23:59:59 of the same date.
                return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 23, 59, 59);
            }
            else
            {
                // With business-hours filtering off, a day always spans midnight to 23:59:59.
                return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 23, 59, 59);
            }
        }

        /// <summary>
        /// This yields a seven-day window starting on FirstDayOfWeek and containing the given date.
        /// </summary>
        public void GetWeeklyHoursForDate(DateTime dateTime, out DateTime firstDayInWeek, out DateTime lastDayInWeek, bool useBusinessHours = true)
        {
            // The window starts as the given date through six days later. Both ends then move back
            // together, so they always stay exactly six days apart.
            firstDayInWeek = dateTime.Date;
            lastDayInWeek = dateTime.Date.AddDays(6);
            // The loop walks back at most six days. With Monday as the first day and a Thursday
            // date, the window runs from that Monday to the following Sunday.
            while (firstDayInWeek.DayOfWeek != fFirstDayOfWeek)
            {
                firstDayInWeek = firstDayInWeek.AddDays(-1);
                lastDayInWeek = lastDayInWeek.AddDays(-1);
            }

            // When this is on, the window starts at the first day's opening time and ends at the
            // last day's closing time. The end can fall on the morning after the last day.
            if (useBusinessHours)
            {
                // Opening and closing times are computed for their own days, so the first day's
                // opening and the last day's closing can come from different weekdays' settings. A
                // first day with no opening time starts at midnight.
                firstDayInWeek = GetLocationOpenTimeForDate(firstDayInWeek);
                lastDayInWeek = GetLocationCloseTimeForDate(lastDayInWeek);
            }
        }

        /// <summary>
        /// Lookup order: the location's translation, then the location's own value, then the global
        /// translation, then the global value. If no CustomText has the key, defaultValue is
        /// returned, or an empty string when defaultValue is null or empty.
        /// </summary>
        public string GetLocationCustomTextByKeyName(string keyName, Language language = null, string defaultValue = "")
        {
            // The key must match KeyName exactly. When no CustomText has it, none of the location
            // or translation lookups run, and only defaultValue or the empty string can be
            // returned.
            CustomText customText = Session.FindObject<CustomText>(new BinaryOperator("KeyName", keyName));
            if (customText != null)
            {
                // A location override is the LocationCustomText whose Location and CustomText Oids
                // both match, searched in this location's session.
                LocationCustomText locationCustomText = Session.FindObject<LocationCustomText>(new GroupOperator(GroupOperatorType.And, new BinaryOperator("Location.Oid", Oid), new BinaryOperator("CustomText.Oid", customText.Oid)));
                if (locationCustomText != null)
                {
                    // Once a location override exists, the global text and its translations are
                    // never consulted, even if the override has no translation for the requested
                    // language.
                    if (language != null)
                    {
                        // SingleOrDefault throws if two translations share the same language.
                        LocationCustomTextTranslation locationCustomTextTranslation = locationCustomText.Translations.Where(t => t.Language == language).SingleOrDefault();
                        if (locationCustomTextTranslation != null)
                        {
                            return locationCustomTextTranslation.Value;
                        }
                    }
                    // Returned when no language was given, or when the override has no translation
                    // in that language.
                    return locationCustomText.Value;
                }
                else
                {
                    if (language != null)
                    {
                        // SingleOrDefault throws if two translations share the same language.
                        CustomTextTranslation customTextTranslation = customText.Translations.Where(t => t.Language == language).SingleOrDefault();
                        if (customTextTranslation != null)
                        {
                            return customTextTranslation.Value;
                        }
                    }
                    // Used when no language was given, or when the global text has no translation
                    // for it.
                    return customText.Value;
                }
            }
            else if (!string.IsNullOrEmpty(defaultValue))
            {
                return defaultValue;
            }
            return string.Empty;
        }

        /// <summary>
        /// Stored in a column sized for 128 characters. SetPropertyValue writes the field and
        /// raises a change notification only when the new value differs from the stored one.
        /// </summary>
        [Size(128)]
        public string OwnerName
        {
            get
            {
                return fOwnerName;
            }
            set
            {
                SetPropertyValue("OwnerName", ref fOwnerName, value);
            }
        }

        /// <summary>
        /// Stored as free text in a column sized for 25 characters.
        /// </summary>
        [Size(25)]
        public string EmployerIdentificationNumber
        {
            get
            {
                return fEmployerIdentificationNumber;
            }
            set
            {
                SetPropertyValue("EmployerIdentificationNumber", ref fEmployerIdentificationNumber, value);
            }
        }

        /// <summary>
        /// Free text sized for 128 characters, kept alongside the expiration date and license image
        /// below.
        /// </summary>
        [Size(128)]
        public string LicenseNumber
        {
            get
            {
                return fLicenseNumber;
            }
            set
            {
                SetPropertyValue("LicenseNumber", ref fLicenseNumber, value);
            }
        }

        /// <summary>
        /// Not set on creation, so a new location holds DateTime.MinValue here until a date is
        /// entered.
        /// </summary>
        public DateTime LicenseExpirationDate
        {
            get
            {
                return fLicenseExpirationDate;
            }
            set
            {
                SetPropertyValue("LicenseExpirationDate", ref fLicenseExpirationDate, value);
            }
        }

        /// <summary>
        /// Delayed loading means the image bytes are fetched from the database only when this
        /// property is first read, not when the location itself loads. Size(-1) gives the column
        /// unlimited length, and the value is read and written through the delayed-property helpers
        /// instead of a field.
        /// </summary>
        [ImageEditor]
        [Size(-1)]
        [Delayed(true)]
        public byte[] LicenseImage
        {
            get
            {
                return GetDelayedPropertyValue<byte[]>("LicenseImage");
            }
            set
            {
                SetDelayedPropertyValue<byte[]>("LicenseImage", value);
            }
        }

        /// <summary>
        /// The logo uses the same delayed, unlimited-size storage as the license image, so loading
        /// a location does not read the logo bytes until this property is accessed.
        /// </summary>
        [ImageEditor]
        [Size(-1)]
        [Delayed(true)]
        public byte[] Logo
        {
            get
            {
                return GetDelayedPropertyValue<byte[]>("Logo");
            }
            set
            {
                SetDelayedPropertyValue<byte[]>("Logo", value);
            }
        }

        /// <summary>
        /// Hidden from list, detail and lookup views. AfterConstruction sets it to true for every
        /// new location.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public bool IsActive
        {
            get
            {
                return fIsActive;
            }
            set
            {
                SetPropertyValue("IsActive", ref fIsActive, value);
            }
        }

        /// <summary>
        /// Hidden from every view. It holds the options object created in AfterConstruction, and
        /// its setter keeps that object's Location pointing back here.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public WorkflowOptions WorkflowOptions
        {
            // This keeps a one-to-one back reference. The options object's Location is pointed at
            // this location.
            get
            {
                return fWorkflowOptions;
            }
            set
            {
                // Reassigning the same object returns at once, so no back reference changes and no
                // notification is raised.
                if (fWorkflowOptions == value)
                {
                    return;
                }
                // The previous value is kept so its back reference can be cleared after the field
                // has changed.
                WorkflowOptions prev = fWorkflowOptions;
                fWorkflowOptions = value;
                // While loading, only the field is set, so the back reference is not rewritten and
                // no change is raised.
                if (IsLoading)
                {
                    return;
                }
                // The previous options object is detached only if it still points here. This
                // leaves a reference to another location untouched.
                if (prev != null && prev.Location == this)
                {
                    prev.Location = null;
                }
                if (fWorkflowOptions != null)
                {
                    fWorkflowOptions.Location = this;
                }
                // The change is raised by hand because this setter writes the field directly
                // instead of using SetPropertyValue.
                OnChanged("WorkflowOptions");
            }
        }

        /// <summary>
        /// The lookup offers only in-place reports whose data type is CustomerInvoice.
        /// AfterConstruction preselects the report named "Invoice Receipt" when one exists.
        /// </summary>
        [DataSourceCriteria("DataTypeName = 'ZalnoRo.ExpressApp.Module.Entities.CustomerInvoice' And [IsInplaceReport] = True")]
        [ModelDefault("Caption", "Sales Receipt")]
        [ToolTip("The report used for printing a sales receipt.", "Sales Receipt")]
        public ReportData CustomerInvoiceReceipt
        {
            get
            {
                return fCustomerInvoiceReceipt;
            }
            set
            {
                SetPropertyValue("CustomerInvoiceReceipt", ref fCustomerInvoiceReceipt, value);
            }
        }

        /// <summary>
        /// Limited to in-place reports for DepositCredit. AfterConstruction preselects the report
        /// named "Deposit Credit Receipt" when one exists.
        /// </summary>
        [DataSourceCriteria("DataTypeName = 'ZalnoRo.ExpressApp.Module.Entities.DepositCredit' And [IsInplaceReport] = True")]
        [ModelDefault("Caption", "Deposit/Credit Receipt")]
        [ToolTip("The report used for printing a customer's proof of deposit of credit.", "Deposit/Credit Receipt")]
        public ReportData DepositCreditReceipt
        {
            get
            {
                return fDepositCreditReceipt;
            }
            set
            {
                SetPropertyValue("DepositCreditReceipt", ref fDepositCreditReceipt, value);
            }
        }

        /// <summary>
        /// These three prompt modes share the PrinterPromptMode type, but each is stored in its own
        /// column and edited separately.
        /// </summary>
        [ModelDefault("Caption", "Sales Receipt Printing Prompt")]
        [ToolTip("The action taken when determining whether to print a sales receipt.", "Sales Receipt Printing Prompt")]
        public PrinterPromptMode CustomerInvoiceReceiptPrinterPromptMode
        {
            get
            {
                return fCustomerInvoiceReceiptPrinterPromptMode;
            }
            set
            {
                SetPropertyValue("CustomerInvoiceReceiptPrinterPromptMode", ref fCustomerInvoiceReceiptPrinterPromptMode, value);
            }
        }

        [ModelDefault("Caption", "Deposit/Credit Printing Prompt")]
        [ToolTip("The action taken when determining whether to print a customer's proof of deposit/credit.", "Deposit/Credit Receipt Printing Prompt")]
        public PrinterPromptMode DepositCreditPrinterPromptMode
        {
            get
            {
                return fDepositCreditPrinterPromptMode;
            }
            set
            {
                SetPropertyValue("DepositCreditPrinterPromptMode", ref fDepositCreditPrinterPromptMode, value);
            }
        }

        [ModelDefault("Caption", "Aftercare Printing Prompt")]
        [ToolTip("The action taken when determining whether to print a customer's after care instructions after their invoice has been paid.", "Aftercare Printing Prompt")]
        public PrinterPromptMode AftercarePrinterPromptMode
        {
            get
            {
                return fAftercarePrinterPromptMode;
            }
            set
            {
                SetPropertyValue("AftercarePrinterPromptMode", ref fAftercarePrinterPromptMode, value);
            }
        }

        /// <summary>
        /// Hidden from list views but editable in the detail view. New locations use Incremental.
        /// </summary>
        [VisibleInListView(false)]
        [ToolTip("Entity numbers are optional identifiers for certain objects for example, Customer Number, Employee Number & Vendor Number. Incremental means 1, 2, 3, etc. Custom means you type it in yourself.", "Entity Number Generation Type")]
        public EntityNumberGenerationType EntityNumberGenerationType
        {
            get
            {
                return fEntityNumberGenerationType;
            }
            set
            {
                SetPropertyValue("EntityNumberGenerationType", ref fEntityNumberGenerationType, value);
            }
        }

        /// <summary>
        /// ImmediatePostData commits the choice at once, so the Appearance rule on
        /// InvoiceNumberDateTimeFormat shows or hides that field without the user leaving the
        /// editor.
        /// </summary>
        [VisibleInListView(false)]
        [ImmediatePostData]
        [ToolTip("The format of customer invoice numbers. Incremental means 1, 2, 3, etc. Date/Time means it will have a unique number based on the invoices date & time.", "Invoice Number Generation Type")]
        public InvoiceNumberGenerationType InvoiceNumberGenerationType
        {
            get
            {
                return fInvoiceNumberGenerationType;
            }
            set
            {
                SetPropertyValue("InvoiceNumberGenerationType", ref fInvoiceNumberGenerationType, value);
            }
        }

        /// <summary>
        /// This field is hidden unless invoice numbers are generated as DateTime.
        /// </summary>
        [ModelDefault("Caption", "Invoice Number Date/Time Format")]
        [Appearance("LocationInvoiceNumberDateTimeFormatHiddenWhenNotDateGeneration", Visibility = ViewItemVisibility.Hide, Criteria = "InvoiceNumberGenerationType != 'DateTime'")]
        [ToolTip("The format of the date & time for the invoice number. See our User Guide for more information on how to use these formats.", "Invoice Number Date/Time Format")]
        [Size(25)]
        public string InvoiceNumberDateTimeFormat
        {
            get
            {
                return fInvoiceNumberDateTimeFormat;
            }
            set
            {
                SetPropertyValue("InvoiceNumberDateTimeFormat", ref fInvoiceNumberDateTimeFormat, value);
            }
        }

        /// <summary>
        /// Service numbers share the InvoiceNumberGenerationType enum with invoices but are chosen
        /// separately. ImmediatePostData refreshes the visibility of ServiceNumberDateTimeFormat as
        /// soon as the type changes.
        /// </summary>
        [VisibleInListView(false)]
        [ImmediatePostData]
        [ToolTip("The format of service numbers. Incremental means 1, 2, 3, etc. Date/Time means it will have a unique number based on the Services date & time.", "Service Number Generation Type")]
        public InvoiceNumberGenerationType ServiceNumberGenerationType
        {
            get
            {
                return fServiceNumberGenerationType;
            }
            set
            {
                SetPropertyValue("ServiceNumberGenerationType", ref fServiceNumberGenerationType, value);
            }
        }

        /// <summary>
        /// This field is hidden unless service numbers are generated as DateTime.
        /// </summary>
        [ModelDefault("Caption", "Service Number Date/Time Format")]
        [Appearance("LocationServiceNumberDateTimeFormatHiddenWhenNotDateGeneration", Visibility = ViewItemVisibility.Hide, Criteria = "ServiceNumberGenerationType != 'DateTime'")]
        [ToolTip("The format of the date & time for the service number. See our User Guide for more information on how to use these formats.", "Service Number Date/Time Format")]
        [Size(25)]
        public string ServiceNumberDateTimeFormat
        {
            get
            {
                return fServiceNumberDateTimeFormat;
            }
            set
            {
                SetPropertyValue("ServiceNumberDateTimeFormat", ref fServiceNumberDateTimeFormat, value);
            }
        }

        /// <summary>
        /// The Appearance rule hides this in the detail view whenever LicensedLocationCount() is 1
        /// or less. The stored value is kept either way; only its editor is hidden.
        /// </summary>
        [ModelDefault("Caption", "Add customers created in any of my studios to here")]
        [ToolTip("If checked, any time a customer is added to one of your other studios they will also be added here.", "Add customers created in any of my studios to here.")]
        [Appearance("AuotmaticallyAddCustomersHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public bool AutomaticallyAddCustomers
        {
            get
            {
                return fAutomaticallyAddCustomers;
            }
            set
            {
                SetPropertyValue("AutomaticallyAddCustomers", ref fAutomaticallyAddCustomers, value);
            }
        }

        /// <summary>
        /// Hidden under the same LicensedLocationCount() rule as AutomaticallyAddCustomers, and
        /// starts false because AfterConstruction does not set it.
        /// </summary>
        [ModelDefault("Caption", "Add vendors created in any of my studios to here")]
        [ToolTip("If checked, any time a vendor is added to one of your other studios they will also be added here.", "Add vendors created in any of my studios to here.")]
        [Appearance("AuotmaticallyAddVendorsHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public bool AutomaticallyAddVendors
        {
            get
            {
                return fAutomaticallyAddVendors;
            }
            set
            {
                SetPropertyValue("AutomaticallyAddVendors", ref fAutomaticallyAddVendors, value);
            }
        }

        /// <summary>
        /// Also hidden in the detail view when LicensedLocationCount() is 1 or less. It is not set
        /// on creation, so it starts false.
        /// </summary>
        [ModelDefault("Caption", "Gift Cards are redeemable at any of my studios")]
        [ToolTip("If checked, gift cards created in this studio will be redeemable at all of your studios.", "Gift Cards are redeemable at any of my studios")]
        [Appearance("DefaultGiftCardsRedeemableAtAnyLocationHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public bool DefaultGiftCardsRedeemableAtAnyLocation
        {
            get
            {
                return fDefaultGiftCardsRedeemableAtAnyLocation;
            }
            set
            {
                SetPropertyValue("DefaultGiftCardsRedeemableAtAnyLocation", ref fDefaultGiftCardsRedeemableAtAnyLocation, value);
            }
        }

        /// <summary>
        /// Zero means gift cards never expire.
        /// </summary>
        [ModelDefault("Caption", "Gift Card Expiration Days")]
        [ToolTip("The number of days a gift card is valid after being issued. Set to 0 if your gift cards will never expire.", "Gift Card Expiration Days")]
        public int DefaultGiftCardExpirationDays
        {
            get
            {
                return fDefaultGiftCardExpirationDays;
            }
            // Not set in AfterConstruction, so a new location stores 0 here until a number is
            // entered.
            set
            {
                SetPropertyValue("DefaultGiftCardExpirationDays", ref fDefaultGiftCardExpirationDays, value);
            }
        }

        [DataSourceCriteria("Locations[Location.Oid = '@This.Oid']")]
        [ToolTip("If selected, all services you create will automatically default to this service type.", "Default Service Type")]
        public ServiceType DefaultServiceType
        {
            get
            {
                return fDefaultServiceType;
            }
            set
            {
                SetPropertyValue("DefaultServiceType", ref fDefaultServiceType, value);
            }
        }

        /// <summary>
        /// Unlike DefaultServiceType, this criterion compares Oid directly inside Locations, so it
        /// lists the taxes whose Locations collection contains this location itself.
        /// </summary>
        [ModelDefault("Caption", "Default Sales Tax")]
        [DataSourceCriteria("Locations[Oid = '@This.Oid']")]
        [ToolTip("The default tax rate to use when creating new inventory items.", "Default Sales Tax")]
        public Tax DefaultInventoryItemTax
        {
            get
            {
                return fDefaultInventoryItemTax;
            }
            set
            {
                SetPropertyValue("DefaultInventoryItemTax", ref fDefaultInventoryItemTax, value);
            }
        }

        [ModelDefault("Caption", "Enable Deposit Suggestions")]
        [ToolTip("If checked, when you select a customer for an appointment if they are new or have had recent cancellations or no-call/no-show appointments a warning will appear to suggest that you take a deposit from that customer.", "Enable Deposit Suggestions")]
        public bool UseDepositSuggestions
        {
            get
            {
                return fUseDepositSuggestions;
            }
            set
            {
                SetPropertyValue("UseDepositSuggestions", ref fUseDepositSuggestions, value);
            }
        }

        [ModelDefault("Caption", "Require Service Provider's Signature on Consent Forms")]
        [ToolTip("If checked, signatures captured from the signature pad will also require the service provider's signature.", "Require Service Provider's Signature on Consent Forms")]
        public bool RequireEmployeeSignatureCaptureOnConsentForms
        {
            get
            {
                return fRequireEmployeeSignatureCaptureOnConsentForms;
            }
            set
            {
                SetPropertyValue("RequireEmployeeSignatureCaptureOnConsentForms", ref fRequireEmployeeSignatureCaptureOnConsentForms, value);
            }
        }

        /// <summary>
        /// Not set on creation, so auto close starts off for a new location.
        /// </summary>
        [ModelDefault("Caption", "Enable Signature Capture Auto Close")]
        [ToolTip("If checked, once all signatures have been obtained from the signature pad the signature capture window will auto close after 5 seconds.", "Enable Signature Capture Auto Close")]
        public bool EnableSignatureCaptureAutoClose
        {
            get
            {
                return fEnableSignatureCaptureAutoClose;
            }
            set
            {
                SetPropertyValue("EnableSignatureCaptureAutoClose", ref fEnableSignatureCaptureAutoClose, value);
            }
        }

        /// <summary>
        /// Starts false, so deposits can be taken without a customer signature until this is
        /// checked.
        /// </summary>
        [ModelDefault("Caption", "Require Customer's Signature for Deposits")]
        [ToolTip("If checked, a customer's signature ackowledging deposit's terms will be required when taking a new deposit.", "Require Customer's Signature for Deposits")]
        public bool RequireDepositCustomerSignature
        {
            get
            {
                return fRequireDepositCustomerSignature;
            }
            set
            {
                SetPropertyValue("RequireDepositCustomerSignature", ref fRequireDepositCustomerSignature, value);
            }
        }

        [ModelDefault("Caption", "Set the service start time to the time signature was captured")]
        [ToolTip("If checked, once the signature is captured from the signature pad the service's start time will automatically adjust to be that same time.", "Set the service start time to the time signature was captured")]
        public bool SynchronizeServiceStartOnWithSignatureCaptureDateTime
        {
            get
            {
                return fSynchronizeServiceStartOnWithSignatureCaptureDateTime;
            }
            set
            {
                SetPropertyValue("SynchronizeServiceStartOnWithSignatureCaptureDateTime", ref fSynchronizeServiceStartOnWithSignatureCaptureDateTime, value);
            }
        }

        /// <summary>
        /// ImmediatePostData lets the Appearance rule on ConsentFormFileNameDateTimeFormat react as
        /// soon as the mode changes. Every mode whose name lacks "DateTime" hides that field.
        /// </summary>
        [ImmediatePostData]
        [ToolTip("The format of the file name that is generated when the signed consent form stored in the database or automatically exported.", "Consent Form File Name Generation Mode")]
        public ConsentFormFileNameGenerationMode ConsentFormFileNameGenerationMode
        {
            get
            {
                return fConsentFormFileNameGenerationMode;
            }
            set
            {
                SetPropertyValue("ConsentFormFileNameGenerationMode", ref fConsentFormFileNameGenerationMode, value);
            }
        }

        /// <summary>
        /// Not set on creation, so auto export starts off.
        /// </summary>
        [ModelDefault("Caption", "Auto export consent forms to my hard drive for extra protection")]
        [ToolTip("If checked, when a consent form is generated and saved to the database a copy will also be saved to the file system.", "Auto export consent forms to my hard drive for extra protection")]
        public bool EnableConsentFormAutoExport
        {
            get
            {
                return fEnableConsentFormAutoExport;
            }
            set
            {
                SetPropertyValue("EnableConsentFormAutoExport", ref fEnableConsentFormAutoExport, value);
            }
        }

        /// <summary>
        /// Stored as free text in a column sized for 255 characters.
        /// </summary>
        [ModelDefault("Caption", "Auto Export Path")]
        [ToolTip("The location where consent forms are exported. This location should be an external hard drive and not the system drive.", "Auto Export Path")]
        [Size(255)]
        public string ConsentFormAutoExportPath
        {
            get
            {
                return fConsentFormAutoExportPath;
            }
            set
            {
                SetPropertyValue("ConsentFormAutoExportPath", ref fConsentFormAutoExportPath, value);
            }
        }

        /// <summary>
        /// ImmediatePostData is needed because ConsentFormAutoExportPathDateTimeFormat is hidden by
        /// a rule that reads this flag, and the field should appear as soon as the box is checked.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("Caption", "Create a subfolder containing the service date")]
        [ToolTip("If checked, when consent forms are exported they will be organized into a subfolder labeled by their date.", "Create a subfolder containing the service date")]
        public bool ConsentFormAutoExportCreateDateTimeFolder
        {
            get
            {
                return fConsentFormAutoExportCreateDateTimeFolder;
            }
            set
            {
                SetPropertyValue("ConsentFormAutoExportCreateDateTimeFolder", ref fConsentFormAutoExportCreateDateTimeFolder, value);
            }
        }

        /// <summary>
        /// No other field depends on this flag, so it carries no ImmediatePostData attribute.
        /// </summary>
        [ModelDefault("Caption", "Create a subfolder containing the service type")]
        [ToolTip("If checked, when consent forms are exported they will be organized into a subfolder labeled by their service type.", "Create a subfolder containing the service type")]
        public bool ConsentFormAutoExportCreateServiceTypeFolder
        {
            get
            {
                return fConsentFormAutoExportCreateServiceTypeFolder;
            }
            set
            {
                SetPropertyValue("ConsentFormAutoExportCreateServiceTypeFolder", ref fConsentFormAutoExportCreateServiceTypeFolder, value);
            }
        }

        /// <summary>
        /// This field is hidden unless date subfolders are turned on.
        /// </summary>
        [ModelDefault("Caption", "Subfolder Date/Time Format")]
        [Appearance("ConsentFormAutoExportPathDateTimeFormatHiddenWhenNotDateGeneration", Visibility = ViewItemVisibility.Hide, Criteria = "!ConsentFormAutoExportCreateDateTimeFolder")]
        [ToolTip("The format of the date & time for the path's subfolder. See our User Guide for more information on how to use these formats.", "Subfolder Date/Time Format")]
        [Size(25)]
        public string ConsentFormAutoExportPathDateTimeFormat
        {
            get
            {
                return fConsentFormAutoExportPathDateTimeFormat;
            }
            set
            {
                SetPropertyValue("ConsentFormAutoExportPathDateTimeFormat", ref fConsentFormAutoExportPathDateTimeFormat, value);
            }
        }

        /// <summary>
        /// This field is hidden for every generation mode whose name does not contain "DateTime".
        /// </summary>
        [ModelDefault("Caption", "Consent Form File Name Date/Time Format")]
        [Appearance("ConsentFormFileNameDateTimeFormatHiddenWhenNotDateGeneration", Visibility = ViewItemVisibility.Hide, Criteria = "ConsentFormFileNameGenerationMode Not Like '%DateTime%'")]
        [ToolTip("The format of the date & time for the consent form's file name. See our User Guide for more information on how to use these formats.", "Consent Form File Name Date/Time Format")]
        [Size(25)]
        public string ConsentFormFileNameDateTimeFormat
        {
            get
            {
                return fConsentFormFileNameDateTimeFormat;
            }
            set
            {
                SetPropertyValue("ConsentFormFileNameDateTimeFormat", ref fConsentFormFileNameDateTimeFormat, value);
            }
        }

        /// <summary>
        /// Browsable(false) keeps this rule helper out of the UI. RuleFromBoolProperty blocks a
        /// save whenever it returns false and reports the error against
        /// ConsentFormFileNameDateTimeFormat.
        /// </summary>
        [Browsable(false)]
        [RuleFromBoolProperty(DefaultContexts.Save, CustomMessageTemplate = "The date/time format is invalid. For more information see our User Guide for more information on how to use these formats.", UsedProperties = "ConsentFormFileNameDateTimeFormat")]
        protected bool IsConsentFormFileNameDateTimeFormatValid
        {
            // Both null and empty formats pass, since IndexOfAny on an empty string returns -1.
            get
            {
                // Save is blocked if the format contains characters not allowed in file names. The
                // format text itself ends up in the file name.
                return ConsentFormFileNameDateTimeFormat == null || ConsentFormFileNameDateTimeFormat.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
            }
        }

        /// <summary>
        /// Path characters are checked here rather than file-name characters. On Windows a
        /// separator such as a backslash is therefore accepted in the subfolder format, though the
        /// file-name rule above would reject it.
        /// </summary>
        [Browsable(false)]
        [RuleFromBoolProperty(DefaultContexts.Save, CustomMessageTemplate = "The date format is invalid", UsedProperties = "ConsentFormAutoExportPathDateTimeFormat")]
        protected bool IsConsentFormAutoExportPathDateTimeFormatValid
        {
            get
            {
                // Save is blocked if the format contains characters not allowed in paths. The
                // format text is used to name the export subfolder.
                return ConsentFormAutoExportPathDateTimeFormat == null || ConsentFormAutoExportPathDateTimeFormat.IndexOfAny(Path.GetInvalidPathChars()) < 0;
            }
        }

        /// <summary>
        /// Not set on creation, so automatic printing after signature starts off.
        /// </summary>
        [ModelDefault("Caption", "Automatically print consent form after signature is captured")]
        [ToolTip("If checked, the consent form will automatically print after the signature has been captures.", "Automatically print consent form after signature is captured")]
        public bool PrintConsentFormAfterSign
        {
            get
            {
                return fPrintConsentFormAfterSign;
            }
            set
            {
                SetPropertyValue("PrintConsentFormAfterSign", ref fPrintConsentFormAfterSign, value);
            }
        }

        [ModelDefault("Caption", "Remove inventory from on hand when")]
        [ToolTip("When to remove inventory from your physical on hand count", "Remove inventory from on hand when")]
        public CustomerInvoiceItemRemoveOnHandMode CustomerInvoiceItemRemoveOnHandMode
        {
            get
            {
                return customerInvoiceItemRemoveOnHandMode;
            }
            set
            {
                SetPropertyValue("CustomerInvoiceItemRemoveOnHandMode", ref customerInvoiceItemRemoveOnHandMode, value);
            }
        }

        /// <summary>
        /// Starts true on a new location, and is hidden in the detail view when
        /// LicensedLocationCount() is 1 or less.
        /// </summary>
        [ModelDefault("Caption", "Reuse barcodes from my other studios when available")]
        [ToolTip("If checked, before an inventory item's barcode is automatically generated it will attempt to use the barcode from the same item from another one of your studios.", "Reuse barcodes from my other studios when available")]
        [Appearance("ReuseBarcodesHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public bool ReuseBarcodes
        {
            get
            {
                return fReuseBarcodes;
            }
            set
            {
                SetPropertyValue("ReuseBarcodes", ref fReuseBarcodes, value);
            }
        }

        /// <summary>
        /// A plain string with no Size attribute, so its column uses the default string length.
        /// AfterConstruction fills it with the count-based number.
        /// </summary>
        [ToolTip("An optional number or small block of text that will be placed in front of the automatically generated barcode. This can help you easily identify the product's studio based on it's barcode.", "Barcode Prefix")]
        public string BarcodePrefix
        {
            get
            {
                return fBarcodePrefix;
            }
            set
            {
                SetPropertyValue("BarcodePrefix", ref fBarcodePrefix, value);
            }
        }

        [ModelDefault("Caption", "Default Service Discount Payout Adjustment")]
        [ToolTip("How service commissions are adjusted by default when a discount is applied.", "Default Service Discount Payout Adjustment")]
        public DiscountPayoutAdjustmentType DefaultDiscountPayoutAdjustmentTypeService
        {
            get
            {
                return fDefaultDiscountPayoutAdjustmentTypeService;
            }
            set
            {
                SetPropertyValue("DefaultDiscountPayoutAdjustmentTypeService", ref fDefaultDiscountPayoutAdjustmentTypeService, value);
            }
        }

        [ModelDefault("Caption", "Default Invoice Discount Payout Adjustment")]
        [ToolTip("How invoice item commissions are adjusted by default when a discount is applied.", "Default Invoice Discount Payout Adjustment")]
        public DiscountPayoutAdjustmentType DefaultDiscountPayoutAdjustmentTypeInvoiceItem
        {
            get
            {
                return fDefaultDiscountPayoutAdjustmentTypeInvoiceItem;
            }
            set
            {
                SetPropertyValue("DefaultDiscountPayoutAdjustmentTypeInvoiceItem", ref fDefaultDiscountPayoutAdjustmentTypeInvoiceItem, value);
            }
        }

        [ModelDefault("Caption", "Automatically set service end time when it is added to an invoice")]
        [ToolTip("If checked, when a service is added to an invoice its end time will be automatically set to the current date/time.", "Automatically set service end time when it is added to an invoice")]
        public bool SetServiceEndTimeWhenAddedToInvoice
        {
            get
            {
                return fSetServiceEndTimeWhenAddedToInvoice;
            }
            set
            {
                SetPropertyValue("SetServiceEndTimeWhenAddedToInvoice", ref fSetServiceEndTimeWhenAddedToInvoice, value);
            }
        }

        /// <summary>
        /// Not set on creation, so the unpaid-service warning starts off.
        /// </summary>
        [ModelDefault("Caption", "Show a warning when trying to complete a service before it has been paid for")]
        [ToolTip("If checked, you will see a warning if you attempt to complete a service before it has been marked as paid.", "Show a warning when trying to complete a service before it has been paid for")]
        public bool DisplayWarningWhenCompletingUnpaidService
        {
            get
            {
                return fDisplayWarningWhenCompletingUnpaidService;
            }
            set
            {
                SetPropertyValue("DisplayWarningWhenCompletingUnpaidService", ref fDisplayWarningWhenCompletingUnpaidService, value);
            }
        }

        /// <summary>
        /// ImmediatePostData lets ReferralCreditAmount appear or disappear at once, since that
        /// field is hidden exactly when this mode is None.
        /// </summary>
        [ImmediatePostData]
        [ToolTip("How referral credits are distributed to the referring customer. Per customer meaning when a customer is created that referrer will get a one time credit, or Per Service meaning they will be credited each time one of the customers the referred has a service done.", "Referral Credit Mode")]
        public ReferralCreditModeType ReferralCreditMode
        {
            get
            {
                return fReferralCreditMode;
            }
            set
            {
                SetPropertyValue("ReferralCreditMode", ref fReferralCreditMode, value);
            }
        }

        /// <summary>
        /// The amount is hidden only when the mode is None. It keeps its stored value while hidden
        /// and starts at 0 on a new location.
        /// </summary>
        [ToolTip("The amount you pay referring customers for each referral they send.", "Referral credit amount")]
        [Appearance("LocationReferralCreditAmountHiddenWhenModeIsNone", Visibility = ViewItemVisibility.Hide, Criteria = "ReferralCreditMode = 'None'")]
        public decimal ReferralCreditAmount
        {
            get
            {
                return fReferralCreditAmount;
            }
            set
            {
                SetPropertyValue("ReferralCreditAmount", ref fReferralCreditAmount, value);
            }
        }

        [ToolTip("If checked, inventory items that are created will use automatic ordering by default, meaning when the item goes below the reorder threshold the on order count is automatically set to the reorder quantity.", "Use Automatic Ordering")]
        public bool UseAutomaticOrdering
        {
            get
            {
                return fUseAutomaticOrdering;
            }
            set
            {
                SetPropertyValue("UseAutomaticOrdering", ref fUseAutomaticOrdering, value);
            }
        }

        /// <summary>
        /// Hidden under the LicensedLocationCount() rule like the other cross-studio options, and
        /// starts false.
        /// </summary>
        [ModelDefault("Caption", "Deposits and credits are redeemable at any of my studios")]
        [ToolTip("If checked, deposits and credits created in this studio will be redeemable at all of your studios.", "Deposits and credits are redeemable at any of my studios")]
        [Appearance("DefaultDepositCreditRedeemableAtAnyLocationHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public bool DefaultDepositCreditRedeemableAtAnyLocation
        {
            get
            {
                return fDefaultDepositCreditRedeemableAtAnyLocation;
            }
            set
            {
                SetPropertyValue("DefaultDepositCreditRedeemableAtAnyLocation", ref fDefaultDepositCreditRedeemableAtAnyLocation, value);
            }
        }

        /// <summary>
        /// Zero means deposits and credits never expire.
        /// </summary>
        [ModelDefault("Caption", "Default Deposit/Credit Expiration Days")]
        [ToolTip("The default number of days a deposit/credit is valid for before it expires. Set to 0 if your deposits/credits do not expire.", "Default Deposit/Credit Expiration Days")]
        public int DefaultDepositCreditExpirationDays
        {
            get
            {
                return fDefaultDepositCreditExpirationDays;
            }
            // Not set in AfterConstruction, so new locations start at 0.
            set
            {
                SetPropertyValue("DefaultDepositCreditExpirationDays", ref fDefaultDepositCreditExpirationDays, value);
            }
        }

        [ModelDefault("Caption", "Activate gift cards once the invoice has been fully paid")]
        [ToolTip("If checked, gift cards will not activate until the invoice has been fully paid. Otherwise they're activated upon creation.", "Activate gift cards once the invoice has been fully paid")]
        public bool ActivateGiftCardOnInvoicePaid
        {
            get
            {
                return fActivateGiftCardOnInvoicePaid;
            }
            set
            {
                SetPropertyValue("ActivateGiftCardOnInvoicePaid", ref fActivateGiftCardOnInvoicePaid, value);
            }
        }

        /// <summary>
        /// The points validation rules below run only while this is true, through their
        /// TargetCriteria. It is not set on creation, so points start disabled.
        /// </summary>
        [ToolTip("If checked, customers are rewarded points for their purchases that can be redeemed for credits which can be used to reduce the balance of an invoice.", "Enable Points")]
        public bool EnablePoints
        {
            get
            {
                return fEnablePoints;
            }
            set
            {
                SetPropertyValue("EnablePoints", ref fEnablePoints, value);
            }
        }

        /// <summary>
        /// NonPersistent because the value is stored in fPointConversionRateCore. The display
        /// format and edit mask add a percent sign to the percentage shown.
        /// </summary>
        [NonPersistent]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        [ToolTip("The conversion rate of a point to your local currency. For example: 5.0% is equal to $0.05 USD, so each point equals 5 cents.", "Point Conversion Rate")]
        [ImmediatePostData]
        public decimal PointConversionRate
        {
            // The column holds a fraction, while this property shows and takes a percentage. A
            // stored 0.05 reads back as 5.
            get
            {
                return fPointConversionRateCore * 100;
            }
            set
            {
                // Typing 5 stores 0.05. The RuleRange of 0 to 100 is checked against the
                // percentage, not the stored fraction.
                fPointConversionRateCore = value / 100.00m;

                // Only PointsRequiredToRedeem is notified here, because the field is written
                // directly instead of through SetPropertyValue.
                OnChanged(nameof(PointsRequiredToRedeem));
            }
        }

        /// <summary>
        /// The threshold must be above zero only while points are enabled. With points off, zero or
        /// less can be saved.
        /// </summary>
        [ImmediatePostData]
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThan, 0, TargetCriteria = "EnablePoints = True")]
        [ToolTip("The currency value at which a customer's points are exchanged for a credit in this amount.", "Auto Redeem Points Threshold")]
        public decimal AutoRedeemPointsThreshold
        {
            get
            {
                return fAutoRedeemPointsThreshold;
            }
            set
            {
                SetPropertyValue("AutoRedeemPointsThreshold", ref fAutoRedeemPointsThreshold, value);

                OnChanged(nameof(PointsRequiredToRedeem));
            }
        }

        /// <summary>
        /// Having only a getter, this value is not stored in a column and is recalculated on every
        /// read.
        /// </summary>
        [ToolTip("Based on your current Point Conversion Rate and Auto Redeem Threshold, this is the number of points the customer will require in order to be redeemed for a credit.", "Point Required To Redeem")]
        public double PointsRequiredToRedeem
        {
            // This is computed only and has no backing field. The setters of PointConversionRate
            // and AutoRedeemPointsThreshold raise a change for it so bound editors refresh.
            get
            {
                // The check reads the percentage while the division uses the fraction field. The
                // two are zero or non-zero together, so the guard also protects the divisor.
                if (PointConversionRate > 0 && AutoRedeemPointsThreshold > 0)
                {
                    // Dividing the threshold by the stored fraction gives the point count. A
                    // threshold of 5.00 at a 5% rate (stored as 0.05) needs 100 points. The guard
                    // above prevents division by zero and returns 0 when either value is unset.
                    return (double)(AutoRedeemPointsThreshold / fPointConversionRateCore);
                }
                return 0;
            }
        }

        /// <summary>
        /// Zero means redeemed credits never expire. Negative values are rejected only while points
        /// are enabled.
        /// </summary>
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThanOrEqual, 0, TargetCriteria = "EnablePoints = True")]
        [ToolTip("The number of days credits that were redeemed from points are valid for before they expire. Set to 0 if credits do not expire.", "Point Credit Expiration Days")]
        public int PointsCreditExpirationDays
        {
            get
            {
                return fPointsCreditExpirationDays;
            }
            set
            {
                SetPropertyValue("PointsCreditExpirationDays", ref fPointsCreditExpirationDays, value);
            }
        }

        /// <summary>
        /// Zero means points never expire. Negative values are rejected only while points are
        /// enabled.
        /// </summary>
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThanOrEqual, 0, TargetCriteria = "EnablePoints = True")]
        [ToolTip("The number of days points were earned are valid for before they expire. Set to 0 if points do not expire.", "Point Expiration Days")]
        public int PointExpirationDays
        {
            get
            {
                return fPointExpirationDays;
            }
            set
            {
                SetPropertyValue("PointExpirationDays", ref fPointExpirationDays, value);
            }
        }

        [ModelDefault("Caption", "Points are redeemable at any of my studios")]
        [ToolTip("If checked, points that are earned in this studio are able to be converted to a reward if they meet the threshold in another one of your studios.", "Point are redeemable at any of my studios")]
        [Appearance("DefaultPointsRedeemableAtAnyLocationHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public bool DefaultPointsRedeemableAtAnyLocation
        {
            get
            {
                return fDefaultPointsRedeemableAtAnyLocation;
            }
            set
            {
                SetPropertyValue("DefaultPointsRedeemableAtAnyLocation", ref fDefaultPointsRedeemableAtAnyLocation, value);
            }
        }

        /// <summary>
        /// ImmediatePostData refreshes the visibility of DefaultPointsSubtotalMultiple and
        /// DefaultPointsCustom, each of which is shown only for its own type.
        /// </summary>
        [ImmediatePostData]
        [ToolTip("The default way customers earn points. This can be overridden per service type and inventory item if desired.", "Default Points Type")]
        public PointsType DefaultPointsType
        {
            get
            {
                return fDefaultPointsType;
            }
            set
            {
                SetPropertyValue("DefaultPointsType", ref fDefaultPointsType, value);
            }
        }

        /// <summary>
        /// The multiplier must be at least 1 only when points are enabled and the default type is
        /// SubtotalMultiple. A value of 2 doubles points.
        /// </summary>
        [XafDisplayName("Default Points Subtotal Multiplier")]
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThanOrEqual, 1, TargetCriteria = "DefaultPointsType = 'SubtotalMultiple' and EnablePoints = True")]
        [Appearance("LocationePointsSubtotalMultipleHidden", Visibility = ViewItemVisibility.Hide, Criteria = "DefaultPointsType != 'SubtotalMultiple'")]
        [ToolTip("If Points Type is set to Subtotal Multiple, the points will be the subtotal multiplied by this value. For example, setting this value to 2 would earn double points.", "Default Points Subtotal Multiple")]
        public double DefaultPointsSubtotalMultiple
        {
            get
            {
                return fDefaultPointsSubtotalMultiple;
            }
            set
            {
                SetPropertyValue("DefaultPointsSubtotalMultiple", ref fDefaultPointsSubtotalMultiple, value);
            }
        }

        /// <summary>
        /// The custom amount must be at least 1 only when points are enabled and the default type
        /// is Custom.
        /// </summary>
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThanOrEqual, 1, TargetCriteria = "DefaultPointsType = 'Custom' and EnablePoints = True")]
        [Appearance("LocationPointsCustomHidden", Visibility = ViewItemVisibility.Hide, Criteria = "DefaultPointsType != 'Custom'")]
        [ToolTip("If Points Type is set to Custom, this is the default set number of points each service and item will earn.", "Default Points Custom")]
        public double DefaultPointsCustom
        {
            get
            {
                return fDefaultPointsCustom;
            }
            set
            {
                SetPropertyValue("DefaultPointsCustom", ref fDefaultPointsCustom, value);
            }
        }

        /// <summary>
        /// AfterConstruction sets Purchaser for new locations.
        /// </summary>
        [ToolTip("The default person who earns points when a gift card is purchased. This can be overridden per gift card if desired. If None, gift cards are not eligible for points. If Purchaser, the person buying the gift card earns the points. If Redeemer, the recipient of the gift card will earn the points once they use the gift card.", "Default Gift Card Point Application Type")]
        public GiftCardPointApplicationType DefaultGiftCardPointApplicationType
        {
            get
            {
                return fDefaultGiftCardPointApplicationType;
            }
            set
            {
                SetPropertyValue("DefaultGiftCardPointApplicationType", ref fDefaultGiftCardPointApplicationType, value);
            }
        }

        /// <summary>
        /// Gift card points have their own type, separate from DefaultPointsType, and it controls
        /// the visibility of the two gift card fields below. It is not set on creation.
        /// </summary>
        [ImmediatePostData]
        [ToolTip("The default way customers earn points when purchasing or redeeming a gift card. This can be overridden per gift card if desired.", "Gift Card Points Type")]
        public PointsType GiftCardPointsType
        {
            get
            {
                return fGiftCardPointsType;
            }
            set
            {
                SetPropertyValue("GiftCardPointsType", ref fGiftCardPointsType, value);
            }
        }

        /// <summary>
        /// Shown only when GiftCardPointsType is SubtotalMultiple. It is not set on creation, so it
        /// starts at 0.
        /// </summary>
        [Appearance("GiftCardPointsSubtotalMultipleHidden", Visibility = ViewItemVisibility.Hide, Criteria = "GiftCardPointsType != 'SubtotalMultiple'")]
        [ToolTip("If Gift Card Points Type is set to Subtotal Multiple, the points will be the subtotal multiplied by this value. For example, setting this value to 2 would earn double points on gift cards.", "Gift Card Points Subtotal Multiple")]
        public double GiftCardPointsSubtotalMultiple
        {
            get
            {
                return fGiftCardPointsSubtotalMultiple;
            }
            set
            {
                SetPropertyValue("GiftCardPointsSubtotalMultiple", ref fGiftCardPointsSubtotalMultiple, value);
            }
        }

        /// <summary>
        /// Shown only when GiftCardPointsType is Custom, and it also starts at 0.
        /// </summary>
        [Appearance("GiftCardPointsCustomHidden", Visibility = ViewItemVisibility.Hide, Criteria = "GiftCardPointsType != 'Custom'")]
        [ToolTip("If Gift Card Points Type is set to Custom, this is the default set number of points each gift card will earn.", "Default Gift Card Points Custom")]
        public double GiftCardPointsCustom
        {
            get
            {
                return fGiftCardPointsCustom;
            }
            set
            {
                SetPropertyValue("GiftCardPointsCustom", ref fGiftCardPointsCustom, value);
            }
        }

        /// <summary>
        /// GetWeeklyHoursForDate reads this setting's backing field to find where a week begins.
        /// </summary>
        [ToolTip("Set the first day of the week that is used for reporting.", "First Day Of Week")]
        public DayOfWeek FirstDayOfWeek
        {
            get
            {
                return fFirstDayOfWeek;
            }
            set
            {
                SetPropertyValue("FirstDayOfWeek", ref fFirstDayOfWeek, value);
            }
        }

        /// <summary>
        /// Separate from FirstDayOfWeek, so the scheduler can start its week on a different day
        /// than reports do. Both settings start from the UI culture.
        /// </summary>
        [ToolTip("Set the first day of the week that is visible on the scheduler.", "Scheduler First Day Of Week")]
        public DayOfWeek SchedulerFirstDayOfWeek
        {
            get
            {
                return fSchedulerFirstDayOfWeek;
            }
            set
            {
                SetPropertyValue("SchedulerFirstDayOfWeek", ref fSchedulerFirstDayOfWeek, value);
            }
        }

        [ModelDefault("Caption", "Show display pictures on scheduler")]
        [ToolTip("If checked, the user's display picture will appear by their name in the scheduler.", "Show display pictures on scheduler")]
        public bool ShowDisplayPicturesOnScheduler
        {
            get
            {
                return fShowDisplayPicturesOnScheduler;
            }
            set
            {
                SetPropertyValue("ShowDisplayPicturesOnScheduler", ref fShowDisplayPicturesOnScheduler, value);
            }
        }

        [ModelDefault("Caption", "Show off-hours watermark on scheduler")]
        [ToolTip("If checked, a watermark will appear to better assist in determining hours the studio or employees are not available.", "Show off-hours watermark on scheduler")]
        public bool ShowAdditionalOffHoursElements
        {
            get
            {
                return fShowAdditionalOffHoursElements;
            }
            set
            {
                SetPropertyValue("ShowAdditionalOffHoursElements", ref fShowAdditionalOffHoursElements, value);
            }
        }

        /// <summary>
        /// Controls whether GetLocationOpenTimeForDate and GetLocationCloseTimeForDate use the
        /// stored hours or whole calendar days.
        /// </summary>
        [ModelDefault("Caption", "Use business hours when running reports")]
        [ToolTip("If checked, reports will use your business hours for the submitted start and end date. This is helpful if your studio is open past midnight, otherwise those services would be rolled into the next day.", "Use business hours when running reports")]
        public bool UseBusinessHoursFiltering
        {
            get
            {
                return fUseBusinessHoursFiltering;
            }
            set
            {
                SetPropertyValue("UseBusinessHoursFiltering", ref fUseBusinessHoursFiltering, value);
            }
        }

        /// <summary>
        /// Not set on creation, so it starts false.
        /// </summary>
        [ModelDefault("Caption", "Automatically use the default customer for new sales")]
        [ToolTip("If checked, new sales will automatically set the customer to the default customer.", "Automatically use the default customer for new sales")]
        public bool AutomaticallyUseDefaultCustomer
        {
            get
            {
                return fAutomaticallyUseDefaultCustomer;
            }
            set
            {
                SetPropertyValue("AutomaticallyUseDefaultCustomer", ref fAutomaticallyUseDefaultCustomer, value);
            }
        }

        [ToolTip("Determines how cash is distributed in service cash payouts.", "Default Service Cash Payout Mode")]
        public CashPayoutMode DefaultServiceCashPayoutMode
        {
            get
            {
                return fDefaultServiceCashPayoutMode;
            }
            set
            {
                SetPropertyValue("DefaultServiceCashPayoutMode", ref fDefaultServiceCashPayoutMode, value);
            }
        }

        /// <summary>
        /// Hidden under the LicensedLocationCount() rule with the other cross-studio options, and
        /// starts false.
        /// </summary>
        [ModelDefault("Caption", "New notes are visible to all of my studios by default")]
        [ToolTip("If checked, when a note is created it will automatically be set to be visible to all locations.", "New notes are visible to all locations by default")]
        [Appearance("DefaultNotesVisibleToAllLocationsHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public bool DefaultNotesVisibleToAllLocations
        {
            get
            {
                return fDefaultNotesVisibleToAllLocations;
            }
            set
            {
                SetPropertyValue("DefaultNotesVisibleToAllLocations", ref fDefaultNotesVisibleToAllLocations, value);
            }
        }

        [ModelDefault("Caption", "Show confirmation when dragging and dropping an appointment")]
        [ToolTip("If checked, a confirmation will prompt you if you want to proceed when dragging and dropping an appointment on the scheduler.", "Show confirmation when dragging and dropping an appointment")]
        public bool ConfirmDragDropAppointment
        {
            get
            {
                return fConfirmDragDropAppointment;
            }
            set
            {
                SetPropertyValue("ConfirmDragDropAppointment", ref fConfirmDragDropAppointment, value);
            }
        }

        /// <summary>
        /// The lookup offers only gateways whose IsVisible is true. No default is assigned on
        /// creation, so it starts null.
        /// </summary>
        [ModelDefault("Caption", "Default Mobile Provider")]
        [DataSourceCriteria("IsVisible = True")]
        [ToolTip("The default mobile provider for new customers. Only set this if the majority of your customers are on a particular mobile provider", "Default Mobile Provider")]
        public SmsGateway DefaultSmsGateway
        {
            get
            {
                return fDefaultSmsGateway;
            }
            set
            {
                SetPropertyValue("DefaultSmsGateway", ref fDefaultSmsGateway, value);
            }
        }

        /// <summary>
        /// Stored through fCreditCardSurchargeCore as a fraction. A value of 3.5 stores 0.035 and
        /// reads back as 3.500, since decimal multiplication keeps the scale.
        /// </summary>
        [NonPersistent]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [RuleRange(DefaultContexts.Save, 0, 4)]
        [ToolTip("Additional percentage to charge for credit card transactions. 4% max.", "Credit Card Surcharge")]
        [ImmediatePostData]
        public decimal CreditCardSurcharge
        {
            get
            {
                return fCreditCardSurchargeCore * 100;
            }
            set
            {
                // The surcharge is kept as a fraction. Entering 3 stores 0.03, and the 0 to 4
                // range rule applies to the entered percentage.
                fCreditCardSurchargeCore = value / 100.00m;

                // Unlike PointConversionRate, this setter raises a notification for its own
                // property name.
                OnChanged(nameof(CreditCardSurcharge));
            }
        }

        /// <summary>
        /// Not set on creation, so a new location stores 0 and shows 0%.
        /// </summary>
        [NonPersistent]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        [ToolTip("The percentage of a tip to share between eligible clocked-in users.", "Tip Share Percent")]
        [ImmediatePostData]
        public decimal TipSharePercent
        {
            get
            {
                return fTipSharePercentCore * 100;
            }
            set
            {
                // The tip share is kept as a fraction. Entering 50 stores 0.50.
                fTipSharePercentCore = value / 100.00m;

                // The notification for its own name is raised by hand, since the field is assigned
                // directly.
                OnChanged(nameof(TipSharePercent));
            }
        }

        /// <summary>
        /// New locations start with ServicesOnly, while the deposit setting below starts with
        /// Never.
        /// </summary>
        public CreditCardTipPromptMode CreditCardTipPromptMode
        {
            get
            {
                return fCreditCardTipPromptMode;
            }
            set
            {
                SetPropertyValue("CreditCardTipPromptMode", ref fCreditCardTipPromptMode, value);
            }
        }

        public DepositCreditCardTipPromptMode DepositCreditCardTipPromptMode
        {
            get
            {
                return fDepositCreditCardTipPromptMode;
            }
            set
            {
                SetPropertyValue("DepositCreditCardTipPromptMode", ref fDepositCreditCardTipPromptMode, value);
            }
        }

        [ModelDefault("Caption", "Show recommended tip amounts")]
        [ToolTip("If checked, the terminal will display recommended tip amounts when prompting for the tip on the device.", "Show recommended tip amounts on terminal")]
        public bool CreditCardShowTipGuidelines
        {
            get
            {
                return fCreditCardShowTipGuidelines;
            }
            set
            {
                SetPropertyValue("CreditCardShowTipGuidelines", ref fCreditCardShowTipGuidelines, value);
            }
        }

        /// <summary>
        /// With the default of 18, the column holds 0.18 and this property reads back 18.00.
        /// </summary>
        [NonPersistent]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        [ModelDefault("Caption", "Tip Preset 1")]
        [ToolTip("First preset for recommended tip amount.", "Tip Preset 1")]
        [ImmediatePostData]
        public decimal CreditCardTipPreset1
        {
            get
            {
                return fCreditCardTipPreset1Core * 100;
            }
            set
            {
                // The preset is kept as a fraction. The value passed in is read as a percentage
                // and divided by 100 before storing.
                fCreditCardTipPreset1Core = value / 100.00m;

                OnChanged(nameof(CreditCardTipPreset1));
            }
        }

        /// <summary>
        /// Uses the same fraction-to-percentage conversion as the first preset, and new locations
        /// start at 20.
        /// </summary>
        [NonPersistent]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        [ModelDefault("Caption", "Tip Preset 2")]
        [ToolTip("Second preset for recommended tip amount.", "Tip Preset 2")]
        [ImmediatePostData]
        public decimal CreditCardTipPreset2
        {
            get
            {
                return fCreditCardTipPreset2Core * 100;
            }
            set
            {
                fCreditCardTipPreset2Core = value / 100.00m;

                OnChanged(nameof(CreditCardTipPreset2));
            }
        }

        /// <summary>
        /// The third preset defaults to 25 and is stored as 0.25 in its own column.
        /// </summary>
        [NonPersistent]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        [ModelDefault("Caption", "Tip Preset 3")]
        [ToolTip("Third preset for recommended tip amount.", "Tip Preset 3")]
        [ImmediatePostData]
        public decimal CreditCardTipPreset3
        {
            get
            {
                return fCreditCardTipPreset3Core * 100;
            }
            set
            {
                fCreditCardTipPreset3Core = value / 100.00m;

                OnChanged(nameof(CreditCardTipPreset3));
            }
        }

        [ModelDefault("Caption", "Enable Appointments")]
        [ToolTip("If checked, the appointment scheduler will be available.", "Enable Appointments")]
        public bool EnableScheduler
        {
            get
            {
                return fEnableScheduler;
            }
            set
            {
                SetPropertyValue("EnableScheduler", ref fEnableScheduler, value);
            }
        }

        [ModelDefault("Caption", "Enable Walk-in Queue")]
        [ToolTip("If checked, the walk-in queue will be available in the Today Dashboard and Navigation Bar", "Enable Walk-in Queue")]
        public bool EnableServiceQueue
        {
            get
            {
                return fEnableServiceQueue;
            }
            set
            {
                SetPropertyValue("EnableServiceQueue", ref fEnableServiceQueue, value);
            }
        }

        [ModelDefault("Caption", "Sale Refund Order")]
        [ToolTip("The order in which to ", "Enable Walk-in Queue")]
        public CustomerInvoiceRefundOrder CustomerInvoiceRefundOrder
        {
            get
            {
                return customerInvoiceRefundOrder;
            }
            set
            {
                SetPropertyValue("CustomerInvoiceRefundOrder", ref customerInvoiceRefundOrder, value);
            }
        }

        #region Business Hours

        /// <summary>
        /// Turning a day off clears its opening and closing times through OnChanged.
        /// ImmediatePostData makes the disabled editors update at once.
        /// </summary>
        [ImmediatePostData]
        public bool OpenOnSunday
        {
            get
            {
                return fOpenOnSunday;
            }
            set
            {
                SetPropertyValue("OpenOnSunday", ref fOpenOnSunday, value);
            }
        }

        /// <summary>
        /// The time of day is the only part used; DateTime.MinValue means unset.
        /// </summary>
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationSundayOpenDisabled", Enabled = false, Criteria = "!OpenOnSunday")]
        public DateTime SundayOpen
        {
            get
            {
                return fSundayOpen;
            }
            set
            {
                SetPropertyValue("SundayOpen", ref fSundayOpen, value);
            }
        }

        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationSundayCloseDisabled", Enabled = false, Criteria = "!OpenOnSunday")]
        public DateTime SundayClose
        {
            get
            {
                return fSundayClose;
            }
            set
            {
                SetPropertyValue("SundayClose", ref fSundayClose, value);
            }
        }

        /// <summary>
        /// Like every OpenOn flag, the name must be "OpenOn" followed by the DayOfWeek name for
        /// OnChanged to find MondayOpen and MondayClose.
        /// </summary>
        [ImmediatePostData]
        public bool OpenOnMonday
        {
            get
            {
                return fOpenOnMonday;
            }
            set
            {
                SetPropertyValue("OpenOnMonday", ref fOpenOnMonday, value);
            }
        }

        /// <summary>
        /// Disabled in the editor while OpenOnMonday is false. It is cleared to MinValue when that
        /// flag is turned off.
        /// </summary>
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationMondayOpenDisabled", Enabled = false, Criteria = "!OpenOnMonday")]
        public DateTime MondayOpen
        {
            get
            {
                return fMondayOpen;
            }
            set
            {
                SetPropertyValue("MondayOpen", ref fMondayOpen, value);
            }
        }

        /// <summary>
        /// If set earlier than MondayOpen, the Monday close time resolves to the next morning.
        /// </summary>
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationMondayCloseDisabled", Enabled = false, Criteria = "!OpenOnMonday")]
        public DateTime MondayClose
        {
            get
            {
                return fMondayClose;
            }
            set
            {
                SetPropertyValue("MondayClose", ref fMondayClose, value);
            }
        }

        /// <summary>
        /// ImmediatePostData applies the change at once, so OnChanged clears the Tuesday times and
        /// both editors become disabled together.
        /// </summary>
        [ImmediatePostData]
        public bool OpenOnTuesday
        {
            get
            {
                return fOpenOnTuesday;
            }
            set
            {
                SetPropertyValue("OpenOnTuesday", ref fOpenOnTuesday, value);
            }
        }

        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationTuesdayOpenDisabled", Enabled = false, Criteria = "!OpenOnTuesday")]
        public DateTime TuesdayOpen
        {
            get
            {
                return fTuesdayOpen;
            }
            set
            {
                SetPropertyValue("TuesdayOpen", ref fTuesdayOpen, value);
            }
        }

        /// <summary>
        /// When unset, GetLocationCloseTimeForDate returns 23:59:59 for a Tuesday, with or without
        /// an opening time.
        /// </summary>
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationTuesdayCloseDisabled", Enabled = false, Criteria = "!OpenOnTuesday")]
        public DateTime TuesdayClose
        {
            get
            {
                return fTuesdayClose;
            }
            set
            {
                SetPropertyValue("TuesdayClose", ref fTuesdayClose, value);
            }
        }

        [ImmediatePostData]
        public bool OpenOnWednesday
        {
            get
            {
                return fOpenOnWednesday;
            }
            set
            {
                SetPropertyValue("OpenOnWednesday", ref fOpenOnWednesday, value);
            }
        }

        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationWednesdayOpenDisabled", Enabled = false, Criteria = "!OpenOnWednesday")]
        public DateTime WednesdayOpen
        {
            get
            {
                return fWednesdayOpen;
            }
            set
            {
                SetPropertyValue("WednesdayOpen", ref fWednesdayOpen, value);
            }
        }

        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationWednesdayCloseDisabled", Enabled = false, Criteria = "!OpenOnWednesday")]
        public DateTime WednesdayClose
        {
            get
            {
                return fWednesdayClose;
            }
            set
            {
                SetPropertyValue("WednesdayClose", ref fWednesdayClose, value);
            }
        }

        [ImmediatePostData]
        public bool OpenOnThursday
        {
            get
            {
                return fOpenOnThursday;
            }
            set
            {
                SetPropertyValue("OpenOnThursday", ref fOpenOnThursday, value);
            }
        }

        /// <summary>
        /// GetMemberValue finds this property by the string "ThursdayOpen", built from the
        /// DayOfWeek name.
        /// </summary>
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationThursdayOpenDisabled", Enabled = false, Criteria = "!OpenOnThursday")]
        public DateTime ThursdayOpen
        {
            get
            {
                return fThursdayOpen;
            }
            set
            {
                SetPropertyValue("ThursdayOpen", ref fThursdayOpen, value);
            }
        }

        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationThursdayCloseDisabled", Enabled = false, Criteria = "!OpenOnThursday")]
        public DateTime ThursdayClose
        {
            get
            {
                return fThursdayClose;
            }
            set
            {
                SetPropertyValue("ThursdayClose", ref fThursdayClose, value);
            }
        }

        [ImmediatePostData]
        public bool OpenOnFriday
        {
            get
            {
                return fOpenOnFriday;
            }
            set
            {
                SetPropertyValue("OpenOnFriday", ref fOpenOnFriday, value);
            }
        }

        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationFridayOpenDisabled", Enabled = false, Criteria = "!OpenOnFriday")]
        public DateTime FridayOpen
        {
            get
            {
                return fFridayOpen;
            }
            set
            {
                SetPropertyValue("FridayOpen", ref fFridayOpen, value);
            }
        }

        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationFridayCloseDisabled", Enabled = false, Criteria = "!OpenOnFriday")]
        public DateTime FridayClose
        {
            get
            {
                return fFridayClose;
            }
            set
            {
                SetPropertyValue("FridayClose", ref fFridayClose, value);
            }
        }

        [ImmediatePostData]
        public bool OpenOnSaturday
        {
            get
            {
                return fOpenOnSaturday;
            }
            set
            {
                SetPropertyValue("OpenOnSaturday", ref fOpenOnSaturday, value);
            }
        }

        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationSaturdayOpenDisabled", Enabled = false, Criteria = "!OpenOnSaturday")]
        public DateTime SaturdayOpen
        {
            get
            {
                return fSaturdayOpen;
            }
            set
            {
                SetPropertyValue("SaturdayOpen", ref fSaturdayOpen, value);
            }
        }

        /// <summary>
        /// A value equal to SaturdayOpen counts as a same-day close, giving Saturday at that time.
        /// </summary>
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationSaturdayCloseDisabled", Enabled = false, Criteria = "!OpenOnSaturday")]
        public DateTime SaturdayClose
        {
            get
            {
                return fSaturdayClose;
            }
            set
            {
                SetPropertyValue("SaturdayClose", ref fSaturdayClose, value);
            }
        }

        #endregion

        #region Associations
        /// <summary>
        /// The link collection behind Appointments. It is protected internal and hidden from the
        /// UI, so it is reached through the alias.
        /// </summary>
        [Association]
        [Browsable(false)]
        protected internal IList<LocationAppointment> LocationAppointments
        {
            get { return GetList<LocationAppointment>("LocationAppointments"); }
        }

        /// <summary>
        /// Appointments are reached through the LocationAppointments link objects, not a direct
        /// association.
        /// </summary>
        [ManyToManyAlias("LocationAppointments", "Appointment")]
        [Appearance("LocationAppointmentsHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public IList<Appointment> Appointments
        {
            get { return GetList<Appointment>("Appointments"); }
        }

        /// <summary>
        /// Aggregated means link records are owned by this location and handled with it.
        /// </summary>
        [Association("LocationCustomer")]
        [Aggregated]
        [Appearance("LocationCustomersHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public XPCollection<LocationCustomer> Customers
        {
            // The name passed to GetCollection must equal the property name.
            get
            {
                return GetCollection<LocationCustomer>("Customers");
            }
        }

        /// <summary>
        /// Holds LocationEmployee links, the same type AfterConstruction creates for the system
        /// accounts.
        /// </summary>
        [Association("LocationEmployee")]
        [Aggregated]
        [Appearance("LocationEmployeesHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public XPCollection<LocationEmployee> Employees
        {
            get
            {
                return GetCollection<LocationEmployee>("Employees");
            }
        }

        /// <summary>
        /// Deposits and credits are aggregated here, unlike Services and Payments.
        /// </summary>
        [Association("LocationDepositCredit")]
        [Aggregated]
        [Appearance("LocationDepositsCreditsHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public XPCollection<DepositCredit> DepositsCredits
        {
            get
            {
                return GetCollection<DepositCredit>("DepositsCredits");
            }
        }

        [Association("LocationInventoryItem")]
        [Aggregated]
        [Appearance("LocationInventoryItemsHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public XPCollection<LocationInventoryItem> InventoryItems
        {
            get
            {
                return GetCollection<LocationInventoryItem>("InventoryItems");
            }
        }

        /// <summary>
        /// Not aggregated, so services are not treated as owned parts of the location.
        /// </summary>
        [Association("LocationService")]
        [Appearance("LocationServicesHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public XPCollection<Service> Services
        {
            get
            {
                return GetCollection<Service>("Services");
            }
        }

        [Association("LocationPayment")]
        [Appearance("LocationPaymentsHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public XPCollection<Payment> Payments
        {
            get
            {
                return GetCollection<Payment>("Payments");
            }
        }

        [Association("LocationGiftCard")]
        [Appearance("LocationGiftCardsHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public XPCollection<GiftCard> GiftCards
        {
            get
            {
                return GetCollection<GiftCard>("GiftCards");
            }
        }

        [Association("LocationServiceType")]
        [Appearance("LocationServiceTypesHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public XPCollection<LocationServiceType> ServiceTypes
        {
            get
            {
                return GetCollection<LocationServiceType>("ServiceTypes");
            }
        }

        /// <summary>
        /// The intermediate table takes the association name.
        /// </summary>
        [Association("LocationTax", UseAssociationNameAsIntermediateTableName = true)]
        [Appearance("LocationTaxesHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public XPCollection<Tax> Taxes
        {
            get
            {
                return GetCollection<Tax>("Taxes");
            }
        }

        [Association("LocationVendor")]
        [Aggregated]
        [Appearance("LocationVendorsHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public XPCollection<LocationVendor> Vendors
        {
            get
            {
                return GetCollection<LocationVendor>("Vendors");
            }
        }

        [Association("LocationInvoice")]
        [Appearance("LocationInvoicesHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public XPCollection<Invoice> Invoices
        {
            get
            {
                return GetCollection<Invoice>("Invoices");
            }
        }

        /// <summary>
        /// Templates use a many-to-many table named after the association, as taxes do.
        /// </summary>
        [Association("LocationTemplate", UseAssociationNameAsIntermediateTableName = true)]
        [Appearance("LocationTemplatesHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public XPCollection<Template> Templates
        {
            get
            {
                return GetCollection<Template>("Templates");
            }
        }

        /// <summary>
        /// With no Appearance rule, bulk discount codes are shown whatever the licensed location
        /// count.
        /// </summary>
        [Association("LocationBulkDiscountCode", UseAssociationNameAsIntermediateTableName = true)]
        public XPCollection<BulkDiscountCode> BulkDiscountCodes
        {
            get
            {
                return GetCollection<BulkDiscountCode>("BulkDiscountCodes");
            }
        }

        /// <summary>
        /// Same as BulkDiscountCodes, with its own intermediate table named after its association.
        /// </summary>
        [Association("LocationServiceTypeBulkDiscountCode", UseAssociationNameAsIntermediateTableName = true)]
        public XPCollection<ServiceTypeBulkDiscountCode> ServiceTypeBulkDiscountCodes
        {
            get
            {
                return GetCollection<ServiceTypeBulkDiscountCode>("ServiceTypeBulkDiscountCodes");
            }
        }

        /// <summary>
        /// Aggregated like the customer and vendor links, and always visible.
        /// </summary>
        [Association("LocationWalkout")]
        [Aggregated]
        public XPCollection<Walkout> Walkouts
        {
            get
            {
                return GetCollection<Walkout>("Walkouts");
            }
        }

        #endregion

        /// <summary>
        /// Backing fields for the properties above. The plain fields are persisted through their
        /// public properties, while the Core fields carry Persistent attributes that map them to
        /// columns named after the percentage properties.
        /// </summary>
        private string fOwnerName;
        private string fEmployerIdentificationNumber;
        private string fLicenseNumber;
        private DateTime fLicenseExpirationDate;
        private bool fIsActive;
        /// <summary>
        /// Paired one-to-one with WorkflowOptions.Location through the WorkflowOptions setter.
        /// </summary>
        private WorkflowOptions fWorkflowOptions;
        private ReportData fCustomerInvoiceReceipt;
        private ReportData fDepositCreditReceipt;
        private PrinterPromptMode fCustomerInvoiceReceiptPrinterPromptMode;
        private PrinterPromptMode fDepositCreditPrinterPromptMode;
        private PrinterPromptMode fAftercarePrinterPromptMode;
        private EntityNumberGenerationType fEntityNumberGenerationType;
        private InvoiceNumberGenerationType fInvoiceNumberGenerationType;
        private string fInvoiceNumberDateTimeFormat;
        private InvoiceNumberGenerationType fServiceNumberGenerationType;
        private string fServiceNumberDateTimeFormat;
        private bool fAutomaticallyAddCustomers;
        private bool fAutomaticallyAddVendors;
        private bool fDefaultGiftCardsRedeemableAtAnyLocation;
        private int fDefaultGiftCardExpirationDays;
        private ServiceType fDefaultServiceType;
        private Tax fDefaultInventoryItemTax;
        private bool fUseDepositSuggestions;
        private bool fRequireEmployeeSignatureCaptureOnConsentForms;
        private bool fEnableSignatureCaptureAutoClose;
        private bool fRequireDepositCustomerSignature;
        private bool fSynchronizeServiceStartOnWithSignatureCaptureDateTime;
        private ConsentFormFileNameGenerationMode fConsentFormFileNameGenerationMode;
        private bool fEnableConsentFormAutoExport;
        private string fConsentFormAutoExportPath;
        private bool fConsentFormAutoExportCreateDateTimeFolder;
        private bool fConsentFormAutoExportCreateServiceTypeFolder;
        private string fConsentFormAutoExportPathDateTimeFormat;
        private string fConsentFormFileNameDateTimeFormat;
        private bool fPrintConsentFormAfterSign;
        private CustomerInvoiceItemRemoveOnHandMode customerInvoiceItemRemoveOnHandMode;
        private bool fReuseBarcodes;
        private string fBarcodePrefix;
        private DiscountPayoutAdjustmentType fDefaultDiscountPayoutAdjustmentTypeService;
        private DiscountPayoutAdjustmentType fDefaultDiscountPayoutAdjustmentTypeInvoiceItem;
        private bool fSetServiceEndTimeWhenAddedToInvoice;
        private bool fDisplayWarningWhenCompletingUnpaidService;
        private ReferralCreditModeType fReferralCreditMode;
        private decimal fReferralCreditAmount;
        private bool fUseAutomaticOrdering;
        private bool fDefaultDepositCreditRedeemableAtAnyLocation;
        private int fDefaultDepositCreditExpirationDays;
        private bool fActivateGiftCardOnInvoicePaid;
        private bool fEnablePoints;

        /// <summary>
        /// The field name differs from the column name on purpose. The column keeps the property's
        /// name while the non-persistent property converts between the fraction and the percentage.
        /// </summary>
        [Persistent("PointConversionRate")]
        private decimal fPointConversionRateCore;

        private decimal fAutoRedeemPointsThreshold;
        private int fPointsCreditExpirationDays;
        private int fPointExpirationDays;
        private bool fDefaultPointsRedeemableAtAnyLocation;
        private PointsType fDefaultPointsType;
        private double fDefaultPointsSubtotalMultiple;
        private double fDefaultPointsCustom;
        private GiftCardPointApplicationType fDefaultGiftCardPointApplicationType;
        private PointsType fGiftCardPointsType;
        private double fGiftCardPointsSubtotalMultiple;
        private double fGiftCardPointsCustom;
        /// <summary>
        /// Read directly by GetWeeklyHoursForDate.
        /// </summary>
        private DayOfWeek fFirstDayOfWeek;
        private DayOfWeek fSchedulerFirstDayOfWeek;
        private bool fShowDisplayPicturesOnScheduler;
        private bool fShowAdditionalOffHoursElements;
        /// <summary>
        /// Read directly by both the open-time and close-time methods, bypassing the property.
        /// </summary>
        private bool fUseBusinessHoursFiltering;
        private bool fAutomaticallyUseDefaultCustomer;
        private CashPayoutMode fDefaultServiceCashPayoutMode;
        private bool fDefaultNotesVisibleToAllLocations;
        private bool fConfirmDragDropAppointment;
        private SmsGateway fDefaultSmsGateway;

        /// <summary>
        /// The column keeps the surcharge as a fraction, and CreditCardSurcharge converts it to and
        /// from a percentage.
        /// </summary>
        [Persistent("CreditCardSurcharge")]
        private decimal fCreditCardSurchargeCore;

        /// <summary>
        /// Holds the tip share as a fraction under the TipSharePercent column name.
        /// </summary>
        [Persistent("TipSharePercent")]
        private decimal fTipSharePercentCore;

        private CreditCardTipPromptMode fCreditCardTipPromptMode;
        private DepositCreditCardTipPromptMode fDepositCreditCardTipPromptMode;
        private bool fCreditCardShowTipGuidelines;

        /// <summary>
        /// Each preset field keeps its property's name as the column name, so the column is named
        /// without the Core suffix.
        /// </summary>
        [Persistent("CreditCardTipPreset1")]
        private decimal fCreditCardTipPreset1Core;

        [Persistent("CreditCardTipPreset2")]
        private decimal fCreditCardTipPreset2Core;

        [Persistent("CreditCardTipPreset3")]
        private decimal fCreditCardTipPreset3Core;
        private bool fEnableScheduler;
        private bool fEnableServiceQueue;
        private CustomerInvoiceRefundOrder customerInvoiceRefundOrder;
        /// <summary>
        /// AfterConstruction sets none of the business-hours fields, so they start at false and
        /// DateTime.MinValue and a new location is closed every day with no hours.
        /// </summary>
        private bool fOpenOnSunday;
        private DateTime fSundayOpen;
        private DateTime fSundayClose;
        private bool fOpenOnMonday;
        private DateTime fMondayOpen;
        private DateTime fMondayClose;
        private bool fOpenOnTuesday;
        private DateTime fTuesdayOpen;
        private DateTime fTuesdayClose;
        private bool fOpenOnWednesday;
        private DateTime fWednesdayOpen;
        private DateTime fWednesdayClose;
        private bool fOpenOnThursday;
        private DateTime fThursdayOpen;
        private DateTime fThursdayClose;
        private bool fOpenOnFriday;
        private DateTime fFridayOpen;
        private DateTime fFridayClose;
        private bool fOpenOnSaturday;
        private DateTime fSaturdayOpen;
        private DateTime fSaturdayClose;
    }
}
