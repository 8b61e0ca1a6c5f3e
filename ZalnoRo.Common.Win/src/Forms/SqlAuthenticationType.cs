/*
 * Selects Windows or SQL login for the database connection.
 */
namespace ZalnoRo.Common.Win.Forms
{
    public enum SqlAuthenticationType
    {
        Windows,
        Sql
    }
}
