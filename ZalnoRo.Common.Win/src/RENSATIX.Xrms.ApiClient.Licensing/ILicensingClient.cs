using System;
using System.Threading.Tasks;
using Refit;
using RENSATIX.Xrms.Common.Models.Licensing;

namespace RENSATIX.Xrms.ApiClient.Licensing
{
    /// <summary>
    /// The licensing web API. The authorization value is sent as the raw Authorization header, so
    /// it carries its "Bearer " prefix.
    /// </summary>
    public partial interface ILicensingClient
    {
        /// <summary>
        /// The licence this machine holds for the product under the signed-in account; null when
        /// it holds none.
        /// </summary>
        [Get("/licensing/products/{productId}/machinelicenses/byhardware")]
        Task<MachineLicenseModel> GetMachineLicenseByHardwareAsync(Guid productId, string machineName, string macAddress, string volumeSerial, string processorId, [Header("Authorization")] string authorization);
    }
}
