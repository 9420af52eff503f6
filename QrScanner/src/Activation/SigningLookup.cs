using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using QrScanner.Models;
using StringTable = App.Resources.StringTable;

namespace Activation
{
    public static class SigningLookup
    {
        /// <summary>
        /// One client is shared by every call in this class, so requests reuse its connections and
        /// default settings.
        /// </summary>
        private static readonly HttpClient _httpClient = HttpClientFactory.Create(null);

        //////////////////////////////////////////////////////////////
        // Events
        //////////////////////////////////////////////////////////////
        private static event EventHandler<UniversalLinkEventArgs> UniversalLinkInvoked;

        public static void AddUniversalLinkInvokedHandler(EventHandler<UniversalLinkEventArgs> handler)
        {
            UniversalLinkInvoked += handler;
        }

        public static void RemoveUniversalLinkInvokedHandler(EventHandler<UniversalLinkEventArgs> handler)
        {
            UniversalLinkInvoked -= handler;
        }

        /// <summary>
        ///     Sends the device identifier and the token to the organization endpoint of the given address.
        /// </summary>
        /// <returns>
        ///     The parsed response, or <c>null</c> when the server did not answer with status OK.
        /// </returns>
        internal static async Task<OrganizationVerificationResponse> VerifyOrganizationAsync(Uri baseUri, string token)
        {
            var requestUri = new Uri(baseUri, StringTable.GetText311());
            var deviceId = await SecureStorageAccess.GetTokenAsync().ConfigureAwait(false);
            var body = StringTable.GetText287() + deviceId + StringTable.GetText297() + token + StringTable.GetText83();
            var content = new StringContent(body, Encoding.UTF8, StringTable.GetText278());

            HttpResponseMessage response;
            try
            {
                response = await _httpClient.PostAsync(requestUri, content).ConfigureAwait(false);
            }
            catch (Exception ex) when (ExceptionExtensions.IsTransient(ex))
            {
                // Only one retry, and only for exceptions classed as transient; if the second
                // attempt throws, the exception reaches the caller. The retry sends new content,
                // since the first send may have disposed it.
                response = await _httpClient.PostAsync(requestUri, new StringContent(body, Encoding.UTF8, StringTable.GetText278())).ConfigureAwait(false);
            }

            // Any status other than 200, including other 2xx codes, is logged with the base
            // address and yields null instead of a parsed body.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                var logData = new Dictionary<string, string>
                {
                    [StringTable.GetText85()] = baseUri.ToString(),
                    [StringTable.GetText280()] = response.StatusCode.ToString()
                };
                Analytics.TrackEvent(StringTable.GetText312(), logData);
                return null;
            }

            return await response.Content.ReadAsAsync<OrganizationVerificationResponse>().ConfigureAwait(false);
        }

        /// <summary>
        ///     Sends a signed request for the page behind the given URI.
        /// </summary>
        /// <param name="pageUrl">
        ///     The URI whose last segment identifies the request.
        /// </param>
        /// <param name="linkOrigin">
        ///     The origin of the universal link, if the app was opened by one.
        /// </param>
        /// <returns>
        ///     A <see cref="AuthenticationResult"/> value that indicates the outcome of the request.
        /// </returns>
        /// <exception cref="HttpRequestException">
        ///     Thrown when a HTTP error occurs that cannot be providently handled within the method.
        /// </exception>
        internal static async Task<AuthenticationResult> ResolveLinkAsync(Uri pageUrl, UniversalLinkOrigin? linkOrigin, string token, string pin)
        {
            var requestId = pageUrl.Segments.Last();
            // Having an origin is what marks the request as a universal link; without one it
            // counts as a scanned code.
            var launchMode = linkOrigin.HasValue ? LaunchMode.UniversalLink : LaunchMode.QrCode;

            var body = await SignRequestAsync(requestId, token, launchMode, pin).ConfigureAwait(false);

            // Only the path is replaced; scheme, host, port and query are kept from the page
            // address.
            var uriBuilder = new UriBuilder(pageUrl) { Path = StringTable.GetText302() };
            var content = new StringContent(body, Encoding.UTF8, StringTable.GetText278());
            var response = await _httpClient.PostAsync(uriBuilder.Uri, content).ConfigureAwait(false);
            // HandleErrorResponse either maps the status to a result or throws, so nothing below
            // runs after a failed response.
            if (!response.IsSuccessStatusCode)
                return await HandleErrorResponse(pageUrl, response).ConfigureAwait(false);

            // If the request was considered valid, notify listeners.
            if (linkOrigin != null)
            {
                // The callback address reuses the page host but with a path built from the request
                // id.
                var callbackUri = new UriBuilder(pageUrl) { Path = StringTable.GetText303() + requestId }.Uri;
                // The sender is null because the event is static and has no instance to pass.
                UniversalLinkInvoked?.Invoke(null, new UniversalLinkEventArgs(callbackUri, linkOrigin.Value));
            }

            return AuthenticationResult.Valid;
        }

        /// <summary>
        ///     Parses an error response of a request.
        /// </summary>
        /// <param name="requestUri">
        ///     The request URI.
        /// </param>
        /// <param name="response">
        ///     The response to parse.
        /// </param>
        internal static async Task<AuthenticationResult> HandleErrorResponse(Uri requestUri, HttpResponseMessage response)
        {
            // Not Found and Conflict return at once without logging; Bad Request with an unknown
            // code and every other status are logged and then end in the exception below.
            switch (response.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                    var payload = await response.Content.ReadAsAsync<ErrorResponse>();
                    // A missing body or error object leaves the code null, which matches no known
                    // code and falls through to logging.
                    var errorCode = payload?.Error?.Code;
                    if (errorCode == StringTable.GetText304()) return AuthenticationResult.BadPinTryAgain;
                    if (errorCode == StringTable.GetText305()) return AuthenticationResult.BadPinTryOnce;
                    if (errorCode == StringTable.GetText306()) return AuthenticationResult.BadPinBlocked;
                    if (errorCode == StringTable.GetText307()) return AuthenticationResult.InvalidRequestId;
                    var errorLogData = new Dictionary<string, string>
                    {
                        [StringTable.GetText85()] = requestUri.ToString(),
                        [StringTable.GetText86()] = response.StatusCode.ToString(),
                        [StringTable.GetText309()] = payload?.Error?.Code,
                        [StringTable.GetText87()] = payload?.Error?.Message
                    };
                    Analytics.TrackEvent(StringTable.GetText308(), errorLogData);
                    break;
                case HttpStatusCode.NotFound:
                    return AuthenticationResult.DeviceNotFound;
                case HttpStatusCode.Conflict:
                    return AuthenticationResult.CertificateInvalid;
                default:
                    // The raw body is logged because its format is unknown for these statuses.
                    var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var bodyLogData = new Dictionary<string, string>
                    {
                        [StringTable.GetText85()] = requestUri.ToString(),
                        [StringTable.GetText86()] = response.StatusCode.ToString(),
                        [StringTable.GetText310()] = body
                    };
                    Analytics.TrackEvent(StringTable.GetText308(), bodyLogData);
                    break;
            }

            throw new HttpRequestException();
        }

        /// <summary>
        ///     Creates the signed request body.
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="token"></param>
        /// <param name="launchMode"></param>
        /// <param name="nonce"></param>
        /// <returns></returns>
        internal static async Task<string> SignRequestAsync(string requestId, string token, LaunchMode launchMode, string nonce)
        {
            var signingClient = DependencyService.Get<ISigningClient>();

            var requestBody = StringTable.GetText287() + await SecureStorageAccess.GetTokenAsync().ConfigureAwait(false) +
                              StringTable.GetText297() + requestId +
                              StringTable.GetText298() + token +
                              StringTable.GetText299() + launchMode.ToString() +
                              StringTable.GetText300();

            // The MAC part is added only when a nonce is given; ResolveLinkAsync passes its PIN
            // here.
            if (nonce != null)
            {
                requestBody = requestBody + StringTable.GetText292() +
                    Convert.ToBase64String(signingClient.ComputeMac(nonce)) + StringTable.GetText300();
            }

            requestBody = requestBody + StringTable.GetText301();

            // The encoder is disposed once the body is encoded, so each call creates its own.
            using (var encoder = await signingClient.CreateSignerAsync())
            {
                return encoder.EncodeText(requestBody);
            }
        }
    }

    public sealed class ProbeException : Exception
    {
        public ProbeException(string errMsg) : base(errMsg) { }
        public ProbeException(string errMsg, Exception innerException) : base(errMsg, innerException) {}
    }
}
