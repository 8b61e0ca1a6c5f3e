// Stand-in for DevExpress XtraReports (not served by any registry): the script permission setting;
// reports run their scripts only when it is Unrestricted (see XtraReports/UI/ReportScripts.cs).
namespace DevExpress.XtraReports.Security
{
    public enum ExecutionMode { Deny, Unrestricted }

    public class ScriptPermissionManager
    {
        public ScriptPermissionManager(ExecutionMode executionMode)
        {
            ExecutionMode = executionMode;
        }

        public static ScriptPermissionManager GlobalInstance { get; set; }
        public ExecutionMode ExecutionMode { get; }
    }
}
