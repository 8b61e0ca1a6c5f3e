using System;
using System.Threading.Tasks;
using Refit;
using RENSATIX.Xrms.Common.Models.Licensing;

namespace RENSATIX.Xrms.ApiClient.Licensing
{
    /// <summary>The update API: the newest version of a product variant after the given one, or null.</summary>
    public interface IUpdateClient
    {
        [Get("/updates/productvariants/{productVariantId}")]
        Task<ProductUpdateModel> CheckForUpdateAsync(Guid productVariantId, string currentVersion, [Header("Authorization")] string authorization);
    }
}
