/*
 * Adds the activation and validation calls to the same partial licensing client and implements the
 * update client. Both use one pattern: a static parameter-type array and an argument array are
 * passed to Refit's request builder under the interface method's name. The builder returns a
 * delegate that sends the request on the held HttpClient and yields a task of the method's return
 * type, which each method casts and awaits. Licence activation, licence validation and the update
 * check take an authorization string, while trial activation and trial validation do not.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using RENSATIX.Xrms.ApiClient.Licensing;
using RENSATIX.Xrms.Common.Models.Licensing;
using ZalnoRo.Common.WinRefitInternalGenerated;

namespace Refit.Implementation {
    static partial class GeneratedZalnoRo_Common_Win {
        #region RENSATIX.Xrms.ApiClient.Licensing.ILicensingClient (activation and validation)

        private partial class RENSATIXXrmsApiClientLicensingILicensingClient {
            /// <summary>
            /// This field carries a suffix because the class already has a ______typeParameters
            /// field in its other part; the parts of a partial class share one set of member names.
            /// </summary>
            static readonly Type[] ______typeParametersActivate = new[] { typeof(ActivateLicenseModel), typeof(string) };

            public async Task<string> ActivateLicenseAsync(ActivateLicenseModel model, string authorization)
            {
                object[] ______arguments = { model, authorization };
                return await ((Task<string>)requestBuilder.BuildRestResultFuncForMethod("ActivateLicenseAsync", ______typeParametersActivate)(Client, ______arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Holds the derived type ActivateTrialLicenseModel, not its base, so it must stay in
            /// step with the parameter type the interface declares.
            /// </summary>
            static readonly Type[] ______typeParametersTrial = new[] { typeof(ActivateTrialLicenseModel) };

            public async Task<string> ActivateTrialLicenseAsync(ActivateTrialLicenseModel model)
            {
                object[] ______arguments = { model };
                return await ((Task<string>)requestBuilder.BuildRestResultFuncForMethod("ActivateTrialLicenseAsync", ______typeParametersTrial)(Client, ______arguments)).ConfigureAwait(false);
            }

            static readonly Type[] ______typeParametersValidate = new[] { typeof(Guid), typeof(ValidateMachineLicenseModel), typeof(string) };

            /// <summary>
            /// The id is an argument of its own, separate from the model's MachineLicenseId;
            /// nothing here ties the two values together.
            /// </summary>
            public async Task<string> ValidateLicenseAsync(Guid machineLicenseId, ValidateMachineLicenseModel model, string authorization)
            {
                object[] ______arguments = { machineLicenseId, model, authorization };
                return await ((Task<string>)requestBuilder.BuildRestResultFuncForMethod("ValidateLicenseAsync", ______typeParametersValidate)(Client, ______arguments)).ConfigureAwait(false);
            }

            static readonly Type[] ______typeParametersValidateTrial = new[] { typeof(Guid), typeof(ValidateMachineLicenseModel) };

            public async Task<string> ValidateTrialLicenseAsync(Guid machineLicenseId, ValidateMachineLicenseModel model)
            {
                object[] ______arguments = { machineLicenseId, model };
                return await ((Task<string>)requestBuilder.BuildRestResultFuncForMethod("ValidateTrialLicenseAsync", ______typeParametersValidateTrial)(Client, ______arguments)).ConfigureAwait(false);
            }
        }

        #endregion

        #region RENSATIX.Xrms.ApiClient.Licensing.IUpdateClient

        /// <summary>
        /// The Refit client of IUpdateClient in the generator's form (the generator is off; see
        /// Generated.cs).
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [Obfuscation(Exclude = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class RENSATIXXrmsApiClientLicensingIUpdateClient : IUpdateClient {
            public HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            public RENSATIXXrmsApiClientLicensingIUpdateClient(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// This ______typeParameters belongs to a different class, so its name does not clash
            /// with the licensing client's field.
            /// </summary>
            static readonly Type[] ______typeParameters = new[] { typeof(Guid), typeof(string), typeof(string) };

            public async Task<ProductUpdateModel> CheckForUpdateAsync(Guid productVariantId, string currentVersion, string authorization)
            {
                object[] ______arguments = { productVariantId, currentVersion, authorization };
                return await ((Task<ProductUpdateModel>)requestBuilder.BuildRestResultFuncForMethod("CheckForUpdateAsync", ______typeParameters)(Client, ______arguments)).ConfigureAwait(false);
            }
        }

        #endregion
    }
}
