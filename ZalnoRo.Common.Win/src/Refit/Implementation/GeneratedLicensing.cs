/*
 * Implements one ILicensingClient call by handing its arguments to Refit's request builder. The
 * builder turns what the interface method declares into an HTTP request on the held HttpClient and
 * deserializes the reply. The class is partial, and its other calls live alongside it. Every call
 * follows the same pattern: a static type array plus an argument array in the same order.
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
        #region RENSATIX.Xrms.ApiClient.Licensing.ILicensingClient

        /// <summary>
        /// The Refit client of ILicensingClient in the generator's form (the generator is off; see
        /// Generated.cs): each call is built by the request builder from the method name and
        /// parameter types.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [Obfuscation(Exclude = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private partial class RENSATIXXrmsApiClientLicensingILicensingClient : ILicensingClient {
            /// <summary>
            /// All requests go out on this client, so its base address and handlers apply to every
            /// call.
            /// </summary>
            public HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            public RENSATIXXrmsApiClientLicensingILicensingClient(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// Identifies the interface method by its parameter types. Order and count must match
            /// both the method signature and the arguments array below; otherwise the lookup fails
            /// or values bind to the wrong parameters.
            /// </summary>
            static readonly Type[] ______typeParameters = new[] { typeof(Guid), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) };

            public async Task<MachineLicenseModel> GetMachineLicenseByHardwareAsync(Guid productId, string machineName, string macAddress, string volumeSerial, string processorId, string authorization)
            {
                object[] ______arguments = { productId, machineName, macAddress, volumeSerial, processorId, authorization };
                // The builder returns an untyped delegate, whose result is cast to the task type
                // of the interface method. ConfigureAwait(false) lets the continuation run without
                // the caller's synchronization context.
                return await ((Task<MachineLicenseModel>)requestBuilder.BuildRestResultFuncForMethod("GetMachineLicenseByHardwareAsync", ______typeParameters)(Client, ______arguments)).ConfigureAwait(false);
            }
        }

        #endregion
    }
}
