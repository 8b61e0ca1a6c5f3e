using DevExpress.ExpressApp.Security;

namespace ZalnoRo.ExpressApp.Module.Security;

/// <summary>
/// Lets a role print. A role adds it when its flag is set.
/// </summary>
public class PrintPermission : IOperationPermission
{
    public string Operation => "Print";
}

public class PrintPermissionRequest : IPermissionRequest
{
    public object GetHashObject() => GetType().FullName;
}

/// <summary>
/// Granted when the user's roles gave a PrintPermission.
/// </summary>
public class PrintPermissionRequestProcessor : PermissionRequestProcessorBase<PrintPermissionRequest>
{
    private readonly PermissionDictionary permissions;

    public PrintPermissionRequestProcessor(PermissionDictionary permissions)
    {
        this.permissions = permissions;
    }

    public override bool IsGranted(PrintPermissionRequest permissionRequest) => permissions.FindFirst<PrintPermission>() != null;
}
