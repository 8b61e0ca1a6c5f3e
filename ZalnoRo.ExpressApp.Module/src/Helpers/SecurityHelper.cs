/*
 * Static role checks for the current security user. Administrators pass every role check;
 * otherwise the user must be an Employee whose location context has a role with the given name.
 * The array overload stops at the first name that matches. The built-in admin and support user
 * checks also require administrator rights.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using System;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Helpers
{
    public static class SecurityHelper
    {
        public static bool IsCurrentUserInRole(string roleName)
        {
            // first lets say that if the user is an admin then they ARE in the role
            if (SecuritySystem.IsGranted(new IsAdministratorPermissionRequest()))
            {
                return true;
            }

            var currentUser = SecuritySystem.CurrentUser as Employee;
            
            if(currentUser != null && currentUser.LocationContext != null)
            {
                // Counts the roles of the current location context whose Name equals roleName; for
                // example, one matching role gives 1, so the method returns true.
                var count = int.Parse(currentUser.LocationContext.Evaluate(
                    DevExpress.Data.Filtering.CriteriaOperator.Parse("Roles[Name=?].Count", roleName)).ToString());
                if(count != 0)
                {
                    // user is actually in a role named roleName
                    return true;
                }
            }

            return false;
        }

        public static bool IsCurrentUserInRole(string[] roleNames)
        {
            // An empty array never matches and returns false.
            foreach (var roleName in roleNames)
            {
                if (SecurityHelper.IsCurrentUserInRole(roleName))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsCurrentUserBuiltInAdmin()
        {
            if (SecuritySystem.IsGranted(new IsAdministratorPermissionRequest())
                && (SecuritySystem.CurrentUser as Employee).IsBuiltInAccount
                )
            {
                // built-in user system account is always admin
                return true;
            }

            return false;
        }

        public static bool IsCurrentUserSupportUser()
        {
            if(SecuritySystem.IsGranted(new IsAdministratorPermissionRequest()))
            {
                var user = SecuritySystem.CurrentUser as Employee;
                // Both sides are compared in upper case, so any casing of the support account name
                // matches.
                if(user != null && user.IsBuiltInAccount && user.UserName.ToUpper() == "SUPPORTUSER")
                {
                    return true;
                }
            }

            return false;
        }
    }
}
