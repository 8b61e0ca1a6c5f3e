/*
 * Implements IZalnoRoWebApiClient with Refit. Each call packs its arguments into an object array,
 * asks the IRequestBuilder for a request function keyed by method name and parameter types, runs
 * that function with the shared HttpClient and awaits the task it returns. The type arrays are
 * static, so each is built once per class and not on every call. Each interface method exists
 * twice, as a public method and as an explicit implementation, and calls made through the
 * interface reach the explicit ones. ConfigureAwait(false) lets the rest of each call run without
 * returning to a captured context such as the WinForms UI thread.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using ZalnoRo.Common.Win.WebApi;
using ZalnoRo.Common.WinRefitInternalGenerated;

namespace Refit.Implementation {
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    [Preserve]
    [Obfuscation(Exclude = true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    static partial class GeneratedZalnoRo_Common_Win {
        #region ZalnoRo.Common.Win.WebApi.IZalnoRoWebApiClient

        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [Obfuscation(Exclude = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class ZalnoRoCommonWinWebApiIZalnoRoWebApiClient : IZalnoRoWebApiClient {
            /// <inheritdoc />
            public HttpClient Client { get; }

            /// <summary>
            /// Builds each call from the interface method name and parameter types, so these must
            /// match IZalnoRoWebApiClient exactly.
            /// </summary>
            readonly IRequestBuilder requestBuilder;

            /// <inheritdoc />
            public ZalnoRoCommonWinWebApiIZalnoRoWebApiClient(HttpClient client, IRequestBuilder requestBuilder)
            {
                // Client and requestBuilder are set once here and shared by every request this
                // instance makes.
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            static readonly Type[] ______typeParameters = new[] { typeof(ZalnoRo.Common.Win.WebApi.ResetAdminPasswordModel), typeof(string) };

            /// <inheritdoc />
            public async Task<string> ResetAdminPassword(ZalnoRo.Common.Win.WebApi.ResetAdminPasswordModel model, string accessToken)
            {
                // Argument order must follow ______typeParameters: model first, then accessToken.
                object[] ______arguments = { model, accessToken };
                // The builder returns an object, and the cast to Task<string> throws
                // InvalidCastException if the built function's task has another result type.
                return await ((Task<string>)requestBuilder.BuildRestResultFuncForMethod("ResetAdminPassword", ______typeParameters)(Client, ______arguments)).ConfigureAwait(false);
            }

            static readonly Type[] ______typeParameters0 = new[] { typeof(ZalnoRo.Common.Win.WebApi.ErrorReportModel) };

            /// <inheritdoc />
            public async Task<bool> SendErrorReport(ZalnoRo.Common.Win.WebApi.ErrorReportModel model)
            {
                object[] ______arguments = { model };
                return await ((Task<bool>)requestBuilder.BuildRestResultFuncForMethod("SendErrorReport", ______typeParameters0)(Client, ______arguments)).ConfigureAwait(false);
            }

            static readonly Type[] ______typeParameters1 = new[] { typeof(ZalnoRo.Common.Win.WebApi.ResetAdminPasswordModel), typeof(string) };

            /// <summary>
            /// An explicit implementation, so C# maps the interface member here and not to the
            /// public method with the same signature.
            /// </summary>
            async Task<string> ZalnoRo.Common.Win.WebApi.IZalnoRoWebApiClient.ResetAdminPassword(ZalnoRo.Common.Win.WebApi.ResetAdminPasswordModel model, string accessToken)
            {
                object[] ______arguments = { model, accessToken };
                return await ((Task<string>)requestBuilder.BuildRestResultFuncForMethod("ResetAdminPassword", ______typeParameters1)(Client, ______arguments)).ConfigureAwait(false);
            }

            static readonly Type[] ______typeParameters2 = new[] { typeof(ZalnoRo.Common.Win.WebApi.ErrorReportModel) };

            async Task<bool> ZalnoRo.Common.Win.WebApi.IZalnoRoWebApiClient.SendErrorReport(ZalnoRo.Common.Win.WebApi.ErrorReportModel model)
            {
                object[] ______arguments = { model };
                // Same build-and-await pattern as above, with the single model argument and a
                // Task<bool> cast.
                return await ((Task<bool>)requestBuilder.BuildRestResultFuncForMethod("SendErrorReport", ______typeParameters2)(Client, ______arguments)).ConfigureAwait(false);
            }
        }

        #endregion
    }
}
