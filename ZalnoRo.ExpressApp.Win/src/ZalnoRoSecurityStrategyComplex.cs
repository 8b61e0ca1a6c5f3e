/*
 * Puts a license check in front of the standard complex security check. While the shared license
 * context is inactive, inactive read-only or forced read-only, every Write, Delete or Create
 * request is denied. The logon and change-password parameter objects are exempt, so users can
 * still sign in and change passwords. All other requests go to the base check, and an
 * ObjectDisposedException from it is treated as a denial.
 */
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Win
{
    public class ZalnoRoSecurityStrategyComplex : SecurityStrategyComplex
    {
        public ZalnoRoSecurityStrategyComplex() : base()
        {
        }
        public ZalnoRoSecurityStrategyComplex(System.Type userType, System.Type roleType, AuthenticationBase authentication)
           : base(userType, roleType, authentication, null)
        {
        }

        public override bool IsGranted(IPermissionRequest permissionRequest)
        {

            if (!REV23LicenseContext.Instance.Active || REV23LicenseContext.Instance.InactiveReadOnly || REV23LicenseContext.Instance.ForceReadOnly)
            {
                PermissionRequest pr = (permissionRequest as PermissionRequest);
                // Requests that are not PermissionRequest instances skip the license check and go
                // straight to the base check.
                if (pr != null && pr.ObjectType != typeof(ZalnoRoLogonParameters)
                    && pr.ObjectType != typeof(ChangePasswordParameters))
                {
                    if (pr.Operation == "Write" || pr.Operation == "Delete" || pr.Operation == "Create")
                    {
                        return false;
                    }
                }

            }

            try
            {
                return base.IsGranted(permissionRequest);
            }
            catch (System.ObjectDisposedException){
                return false;
            }
        }
    }
}
