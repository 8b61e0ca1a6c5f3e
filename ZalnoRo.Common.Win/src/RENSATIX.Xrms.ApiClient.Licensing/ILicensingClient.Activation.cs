using System;
using System.Threading.Tasks;
using Refit;
using RENSATIX.Xrms.Common.Models.Licensing;

namespace RENSATIX.Xrms.ApiClient.Licensing
{
    /// <summary>
    /// Activation and validation. Each call answers with the licence key: the machine licence,
    /// encrypted for this machine and product variant.
    /// </summary>
    public partial interface ILicensingClient
    {
        [Post("/licensing/machinelicenses")]
        Task<string> ActivateLicenseAsync([Body] ActivateLicenseModel model, [Header("Authorization")] string authorization);

        [Post("/licensing/machinelicenses/trial")]
        Task<string> ActivateTrialLicenseAsync([Body] ActivateTrialLicenseModel model);

        [Post("/licensing/machinelicenses/{machineLicenseId}/validate")]
        Task<string> ValidateLicenseAsync(Guid machineLicenseId, [Body] ValidateMachineLicenseModel model, [Header("Authorization")] string authorization);

        [Post("/licensing/machinelicenses/{machineLicenseId}/validatetrial")]
        Task<string> ValidateTrialLicenseAsync(Guid machineLicenseId, [Body] ValidateMachineLicenseModel model);
    }
}
