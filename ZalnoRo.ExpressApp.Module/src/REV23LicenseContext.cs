/*
 * Holds license state for the process in one lazily created instance: subscription details, an
 * active flag, and countdowns that decide read-only mode. Changing Active stamps or clears
 * InactiveStatusChangedOn and raises ActiveStatusChanged before storing the new value, so handlers
 * still read the old Active. Turning ValidationActive on clears both inactive timestamps and
 * refills the operation budget. InactiveReadOnly combines that budget with a one-hour window
 * counted from InactiveStatusAcknowledgedOn.
 */
using System;

namespace ZalnoRo.ExpressApp.Module
{
    public class REV23LicenseContext
    {
        private bool active;
        private const int DEFAULT_OPERATIONS_REMAINING = 10;

        private const int DEFAULT_HOURS_REMAINING = 1;

        /// <summary>
        /// Lazy&lt;T&gt; built with only a factory uses its thread-safe default mode, so the
        /// factory runs once.
        /// </summary>
        public static REV23LicenseContext Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        private bool validationActive = true;

        /// <summary>
        /// A null value turns the budget check in InactiveReadOnly into a false comparison, so
        /// operations never trigger read-only.
        /// </summary>
        public int? OperationsRemaining { get; set; } = DEFAULT_OPERATIONS_REMAINING;

        /// <summary>
        /// Private so that the Lazy factory is the only creator.
        /// </summary>
        private REV23LicenseContext() { }

        public bool IsTrial { get; set; }
        public bool IsSubscription { get; set; }
        public string SubscriptionNumber { get; set; }
        public string SubscriptionStatus { get; set; }
        public bool RequiresValidation { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public DateTime? NextValidationDateTime { get; set; }
        public int LocationCount { get; set; }
        public bool ForceReadOnly { get; set; }
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                var previousValue = active;
                // The event fires only on a real transition; assigning the current value just
                // stores it again.
                if (!value && previousValue)
                {
                    InactiveStatusChangedOn = DateTime.UtcNow;
                    OnActiveStatusChanged(new EventArgs());
                }
                else if (value && !previousValue)
                {
                    InactiveStatusChangedOn = null;
                    OnActiveStatusChanged(new EventArgs());
                }
                active = value;
            }
        }

        public bool ReadOnly { get; set; }

        public bool ValidationActive
        {
            get
            {
                return validationActive;
            }
            set
            {
                if (value)
                {
                    InactiveStatusChangedOn = null;
                    InactiveStatusAcknowledgedOn = null;
                    OperationsRemaining = DEFAULT_OPERATIONS_REMAINING;
                }
                validationActive = value;
            }
        }

        public DateTime? InactiveStatusChangedOn { get; set; }
        public DateTime? InactiveStatusAcknowledgedOn { get; set; }

        public TimeSpan? InactiveTimeRemaining
        {
            get
            {
                // With acknowledgement at 10:00 UTC, a read at 10:20 gives 40 minutes; without
                // acknowledgement MaxValue means time never forces read-only.
                return InactiveStatusAcknowledgedOn.HasValue
                    ? InactiveStatusAcknowledgedOn.Value.AddHours(DEFAULT_HOURS_REMAINING).Subtract(DateTime.UtcNow)
                    : TimeSpan.MaxValue;
            }
        }

        public string InactiveReason
        {
            get
            {
                // The status check comes first, so a non-Active status wins over the expiry
                // message.
                if (IsSubscription && !SubscriptionStatus.Equals("Active", StringComparison.InvariantCultureIgnoreCase))
                {
                    return $"Subscription {SubscriptionNumber} has a status of {SubscriptionStatus}. This generally means your subscription payment was not successful.";
                }
                if (IsSubscription && ExpirationDate.HasValue && ExpirationDate <= DateTime.UtcNow)
                {
                    return $"Prepaid subscription {SubscriptionNumber} expired on {ExpirationDate:d}. Renew your subscription to reactivate.";
                }
                return $"Contact support@vendor.example if you're unsure why your license was disabled.";
            }
        }

        public bool InactiveReadOnly
        {
            get
            {
                // For example, 0 or -1 remaining operations forces read-only whatever the time
                // window says.
                if (OperationsRemaining <= 0)
                    return true;

                // True once the hour after acknowledgement has passed.
                return InactiveTimeRemaining.HasValue ? InactiveTimeRemaining.Value <= TimeSpan.Zero : false;
            }
        }

        public string ValidationMessage { get; set; }

        public event EventHandler ActiveStatusChanged;

        protected void OnActiveStatusChanged(EventArgs e)
        {
            ActiveStatusChanged?.Invoke(this, e);
        }

        private static readonly Lazy<REV23LicenseContext>
            lazy =
            new Lazy<REV23LicenseContext>
                (() => new REV23LicenseContext());
    }
}
