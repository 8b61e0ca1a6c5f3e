using DevExpress.ExpressApp.Security;

namespace ZalnoRo.ExpressApp.Module.Security;

/// <summary>
/// Lets a role enter dates in the past. A role adds it when its flag is set.
/// </summary>
public class BackdatePermission : IOperationPermission
{
    public string Operation => "Backdate";
}

public class BackdatePermissionRequest : IPermissionRequest
{
    public object GetHashObject() => GetType().FullName;
}

/// <summary>
/// Granted when the user's roles gave a BackdatePermission.
/// </summary>
public class BackdatePermissionRequestProcessor : PermissionRequestProcessorBase<BackdatePermissionRequest>
{
    private readonly PermissionDictionary permissions;

    public BackdatePermissionRequestProcessor(PermissionDictionary permissions)
    {
        this.permissions = permissions;
    }

    public override bool IsGranted(BackdatePermissionRequest permissionRequest) => permissions.FindFirst<BackdatePermission>() != null;
}
