/*
 * Warns the user in message boxes when a Service record's employee or service type is set, in root
 * detail views of Service. The warning says either that the employee is not linked to that service
 * type, so no commission is set, or that the employee's license for it has expired or expires
 * within 60 days. OnActivated subscribes a handler to the view's object space. The handler reads
 * both values from the view's current object. It looks up the Employee–ServiceType link to decide
 * which message to show.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.FileAttachments.Win;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Templates.Bars;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Managers;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using Settings = ZalnoRo.ExpressApp.Module.Win.Properties.Settings;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class ServiceTypeEmployeeCheckViewController : ViewController<DetailView>
    {
        public ServiceTypeEmployeeCheckViewController()
        {
            // Limits activation to detail views of Service; the class's generic argument already
            // restricts it to DetailView.
            TargetObjectType = typeof(Service);
            // Root only, so a Service shown nested inside another record's detail view gets no
            // warnings.
            TargetViewNesting = Nesting.Root;
            
        }



        protected override void OnActivated()
        {
            base.OnActivated();
            // ObjectChanged fires for every property change on any object in this object space, so
            // the handler filters by property name.
            View.ObjectSpace.ObjectChanged += this.ObjectSpace_ObjectChanged;

        }

        private void ObjectSpace_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            if (e.Object != null)
            {
                // Only a change to Employee or ServiceType starts a check.
                if (e.PropertyName == nameof(Service.Employee) || e.PropertyName == nameof(Service.ServiceType))
                {
                    // Clearing either property yields a null NewValue and produces no message.
                    if (e.NewValue != null)
                    {
                        // Reads both values from the view's current object, so the check needs
                        // both properties set, whichever one just changed.
                        var service = (Service)View.CurrentObject;
                        if (service != null && service.ServiceType != null && service.Employee != null)
                        {

                            // Evaluates the criteria against the employee in memory: true when any
                            // entry in Employee.ServiceTypes points to a ServiceType with the
                            // selected Oid. The result is a nullable bool.
                            var result = View.ObjectSpace.IsObjectFitForCriteria(typeof(Employee), service.Employee,
                                CriteriaOperator.Parse(
                                    $"{nameof(Employee.ServiceTypes)}[{nameof(EmployeeServiceType.ServiceType)}.Oid = ?]",
                                    service.ServiceType.Oid));
                            // A null result falls to the else branch, the same as false, and shows
                            // the "not assigned" message.
                            if (result != null && result == true)
                            {
                                //The employee is allows to perfrom this service. Let's make sure their license is up to date
                                var licenseCheck = View.ObjectSpace.FindObject<EmployeeServiceType>(
                                    new GroupOperator(GroupOperatorType.And, new BinaryOperator(nameof(EmployeeServiceType.Employee),service.Employee), new BinaryOperator(nameof(EmployeeServiceType.ServiceType) , service.ServiceType) ));
                                // If no link object is found, no license message is shown.
                                if (licenseCheck != null)
                                {
                                    DateTime licenseExpDate = licenseCheck.LicenseExpirationDate;
                                    // DateTime.MinValue means no expiration date was entered, so
                                    // the license is not checked.
                                    if (licenseExpDate > DateTime.MinValue)
                                    {
                                        // A license that expires today counts as expired. For
                                        // example, an expiration 3 days before today gives
                                        // Subtract(...).Days = -3, and Math.Abs turns that into
                                        // "expired 3 days ago".
                                        if (licenseExpDate <= DateTime.Today)
                                        {
                                            //license has expired
                                            var diff = Math.Abs(licenseExpDate.Date.Subtract(DateTime.Today).Days);
                                            
                                            var msg =
                                                $"{service.Employee.FirstName}'s license expired {diff} days ago on {licenseExpDate.ToShortDateString()}. They should not be performing any services at this time.\r\n" +
                                                $"If they've renewed their license please update the expiration date in their employee record.";
                                            // Warning severity, shown as a message box.
                                            this.Application.ShowMessage("License Expiration Warning", msg,
                                                InformationType.Warning, 2000, WinMessageType.MessageBox,
                                                InformationPosition.Bottom);
                                        }
                                        else if (licenseExpDate > DateTime.Today)
                                        {
                                            // Whole days left; both sides are dates without a time
                                            // of day. An expiration 30 days out gives diff = 30.
                                            var diff = licenseExpDate.Date.Subtract(DateTime.Today).Days;
                                            if (diff <= 60)
                                            {
                                                // Inside 60 days, the reminder appears only on
                                                // multiples of 10 days (60, 50, … 10) and every day
                                                // below 10. For example, diff = 45 gives no message,
                                                // diff = 30 shows one, and diff = 7 shows one.
                                                if ((diff >= 10 && diff % 10 == 0) || diff < 10)
                                                {
                                                    var msg =
                                                        $"{service.Employee.FirstName}'s license will expire in {diff} days on {licenseExpDate.ToShortDateString()}. They will need to renew their license to perform services after this time.\r\n" +
                                                        $"If they've renewed their license please update the expiration date in their employee record.";
                                                    this.Application.ShowMessage("License Expiration Warning", msg,
                                                        InformationType.Info, 2000, WinMessageType.MessageBox,
                                                        InformationPosition.Bottom);
                                                }
                                            }
                                        }

                                        return;
                                    }
                                }
                            }
                            else
                            {
                                // The employee is not linked to this service type. The message
                                // tells the user that no commission will be set and how to add the
                                // link to the employee.
                                string msg = $"You have selected {service.Employee.FirstName} to perform this {service.ServiceType.Name} service. However, {service.Employee.FirstName} is not assigned to the {service.ServiceType.Name} service type.\r\n" +
                                             $"No commission will be set for this service.\r\n\r\n" +
                                             $"If {service.Employee.FirstName} is allowed to perform the {service.ServiceType.Name} service type, you can prevent this message by assigning it to their account.\r\n\r\n" +
                                             $"See the training videos or documentation for more help on assigning Service Types to Employees.";

                                this.Application.ShowMessage($"{service.Employee.FirstName} not assigned to {service.ServiceType.Name}",
                                    msg, InformationType.Info, 2000, WinMessageType.MessageBox,
                                    InformationPosition.Bottom);
                            }
                            



                        }
                    }
                }
            }
        }
    }
}
