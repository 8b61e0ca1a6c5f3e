/*
 * Defines a permission request with no data and a processor that grants it when the current user
 * holds an administrative role.
 */
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Security;

public class IsAdministratorPermissionRequest : IPermissionRequest
{
    /// <summary>
    /// Every instance returns the same type name, so all requests of this kind count as one.
    /// </summary>
    public object GetHashObject() => GetType().FullName;
}

/// <summary>
/// Granted when one of the current user's roles is administrative.
/// </summary>
public class IsAdministratorPermissionRequestProcessor : PermissionRequestProcessorBase<IsAdministratorPermissionRequest>
{
    private readonly PermissionDictionary permissions;

    public IsAdministratorPermissionRequestProcessor(PermissionDictionary permissions)
    {
        this.permissions = permissions;
    }

    /// <summary>
    /// Returns false when no user is logged on or the user is not an IPermissionPolicyUser.
    /// </summary>
    public override bool IsGranted(IsAdministratorPermissionRequest permissionRequest) =>
        SecuritySystem.CurrentUser is IPermissionPolicyUser user && user.Roles.Any(r => r.IsAdministrative);
}
