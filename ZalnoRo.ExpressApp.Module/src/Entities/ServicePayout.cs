/*
 * Payout record tied to one Service. Assigning the service during editing copies the service's
 * location and employee onto the payout. An obsolete tip-only flag is still stored and defaults to
 * false on new payouts.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    public class ServicePayout : Payout
    {
        public ServicePayout(Session session) : base(session) { }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Writes the field directly, so no change notification is raised for the default.
            fIsTipOnlyPayout = false;
        }

        Service fService;

        [Association("ServicePayout")]
        public Service Service
        {
            get { return fService; }
            set
            {
                SetPropertyValue<Service>("Service", ref fService, value);
                // Copies happen only for non-null services and outside loading or saving, so
                // clearing the service leaves location and employee unchanged.
                if (!IsSaving && !IsLoading)
                {
                    if (value != null)
                    {
                        this.Location = value.Location;
                        this.Employee = value.Employee;
                    }
                }
            }
        }

        bool fIsTipOnlyPayout;
        [Obsolete("Do not use ServicePayout.IsTipOnlyPayout. Tips are now on payments.")]
        public bool IsTipOnlyPayout
        {
            get { return fIsTipOnlyPayout; }
            set { SetPropertyValue<bool>("IsTipOnlyPayout", ref fIsTipOnlyPayout, value); }
        }
    }
}
