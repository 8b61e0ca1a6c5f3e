/*
 * Distinguishes the ways a database connection attempt can fail, from service and server
 * reachability to database state, version and login.
 */
namespace ZalnoRo.Common.Win.Forms
{
    public enum ConnectionIssueType
    {
        ServiceDoesNotExist,
        ServiceNotRunning,
        CannotOpenSqlConnection,
        DatabaseDoesNotExist,
        DatabaseNotOnline,
        DatabaseSuspect,
        CannotOpenSpecifiedDatabase,
        DatabaseVersionMismatch,
        CannotResolveServerName,
        ServerNameNotPingable,
        LoginFailed
    }
}
