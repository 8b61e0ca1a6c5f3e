/*
 * Replaces each window's status-bar messages with the user name, a clocked in or out state and the
 * current location name. On activation it finds the window's WindowTemplateController and handles
 * its status-message event. Each time that event fires, the messages are cleared and rebuilt from
 * a new object space.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using System;
namespace ZalnoRo.ExpressApp.Module.Win.WindowControllers {
    public class StatusMessageWindowController : WindowController {
        private DevExpress.ExpressApp.SystemModule.WindowTemplateController controller;
        public StatusMessageWindowController() {
            base.TargetWindowType = WindowType.Any;
            this.Activated += StatusMessageWindowController_Activated;
        }
        void StatusMessageWindowController_Activated(object sender, EventArgs e) {
            controller = Frame.GetController<DevExpress.ExpressApp.SystemModule.WindowTemplateController>();
            controller.CustomizeWindowStatusMessages += controller_CustomizeWindowStatusMessages;
        }
        void controller_CustomizeWindowStatusMessages(object sender, DevExpress.ExpressApp.SystemModule.CustomizeWindowStatusMessagesEventArgs e) {
            e.StatusMessages.Clear();
            e.StatusMessages.Add(string.Format("User: {0}", SecuritySystem.CurrentUserName));
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(Location));
            Location location = objectSpace.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            // If the current location is not found, both the clock state and the location line are
            // omitted.
            if(location != null) {
                // Selects the user's employee record for the current location through the
                // CurrentLocationId() criteria function and the current user id.
                LocationEmployee locationEmployee = objectSpace.FindObject<LocationEmployee>(new GroupOperator(GroupOperatorType.And, CriteriaOperator.Parse("Location.Oid = CurrentLocationId()"), new BinaryOperator("Employee.Oid", SecuritySystem.CurrentUserId)));
                // The clock state appears only when that record exists and uses time entry; an
                // open clocked-in entry means "Clocked In".
                if(locationEmployee != null && locationEmployee.UseTimeEntry) {
                    if(locationEmployee.CurrentClockedInTimeEntry == null) {
                        e.StatusMessages.Add("Clocked Out");
                    } else {
                        e.StatusMessages.Add("Clocked In");
                    }
                }

                // Ampersands are doubled so they display literally instead of being read as
                // mnemonic markers.
                e.StatusMessages.Add(string.Format("Location: {0}", location.Name?.Replace("&", "&&")));
            }
        }
    }
}
