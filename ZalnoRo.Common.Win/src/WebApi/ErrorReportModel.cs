namespace ZalnoRo.Common.Win.WebApi
{
    /// <summary>
    /// Body of POST /errorreports. No caller fills one in yet.
    /// </summary>
    public class ErrorReportModel
    {
    }
}
