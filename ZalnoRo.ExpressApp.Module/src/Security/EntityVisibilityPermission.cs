using DevExpress.ExpressApp.Security;

namespace ZalnoRo.ExpressApp.Module.Security;

/// <summary>
/// Lets a role see the records of all users, not only its own. A role adds it when its flag is set.
/// </summary>
public class EntityVisibilityPermission : IOperationPermission
{
    public string Operation => "EntityVisibility";
}

public class EntityVisibilityPermissionRequest : IPermissionRequest
{
    public object GetHashObject() => GetType().FullName;
}

/// <summary>
/// Granted when the user's roles gave a EntityVisibilityPermission.
/// </summary>
public class EntityVisibilityPermissionRequestProcessor : PermissionRequestProcessorBase<EntityVisibilityPermissionRequest>
{
    private readonly PermissionDictionary permissions;

    public EntityVisibilityPermissionRequestProcessor(PermissionDictionary permissions)
    {
        this.permissions = permissions;
    }

    public override bool IsGranted(EntityVisibilityPermissionRequest permissionRequest) => permissions.FindFirst<EntityVisibilityPermission>() != null;
}
