using DevExpress.ExpressApp.Security;

namespace ZalnoRo.ExpressApp.Module.Security;

/// <summary>
/// Lets a role see the calendars of all users. A role adds it when its flag is set.
/// </summary>
public class SchedulerResourceVisibilityPermission : IOperationPermission
{
    public string Operation => "SchedulerResourceVisibility";
}

public class SchedulerResourceVisibilityPermissionRequest : IPermissionRequest
{
    public object GetHashObject() => GetType().FullName;
}

/// <summary>
/// Granted when the user's roles gave a SchedulerResourceVisibilityPermission.
/// </summary>
public class SchedulerResourceVisibilityPermissionRequestProcessor : PermissionRequestProcessorBase<SchedulerResourceVisibilityPermissionRequest>
{
    private readonly PermissionDictionary permissions;

    public SchedulerResourceVisibilityPermissionRequestProcessor(PermissionDictionary permissions)
    {
        this.permissions = permissions;
    }

    public override bool IsGranted(SchedulerResourceVisibilityPermissionRequest permissionRequest) => permissions.FindFirst<SchedulerResourceVisibilityPermission>() != null;
}
