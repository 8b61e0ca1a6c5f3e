using DevExpress.ExpressApp.Security;

namespace ZalnoRo.ExpressApp.Module.Security;

/// <summary>
/// Lets a role export list and report data. A role adds it when its flag is set.
/// </summary>
public class ExportPermission : IOperationPermission
{
    public string Operation => "Export";
}

public class ExportPermissionRequest : IPermissionRequest
{
    public object GetHashObject() => GetType().FullName;
}

/// <summary>
/// Granted when the user's roles gave a ExportPermission.
/// </summary>
public class ExportPermissionRequestProcessor : PermissionRequestProcessorBase<ExportPermissionRequest>
{
    private readonly PermissionDictionary permissions;

    public ExportPermissionRequestProcessor(PermissionDictionary permissions)
    {
        this.permissions = permissions;
    }

    public override bool IsGranted(ExportPermissionRequest permissionRequest) => permissions.FindFirst<ExportPermission>() != null;
}
