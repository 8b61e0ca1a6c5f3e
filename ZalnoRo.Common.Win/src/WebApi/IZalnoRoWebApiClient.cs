/*
 * Declares the web API's two POST calls as a Refit interface, and every request carries the
 * x-api-version 1.0 header from the interface attribute.
 */
using System.Threading.Tasks;
using Refit;

namespace ZalnoRo.Common.Win.WebApi
{
    [Headers("x-api-version: 1.0")]
    public interface IZalnoRoWebApiClient
    {
        [Post("/resetpassword")]
        Task<string> ResetAdminPassword(ResetAdminPasswordModel model, [Header("Authorization")] string accessToken);

        [Post("/errorreports")]
        Task<bool> SendErrorReport(ErrorReportModel model);
    }
}
