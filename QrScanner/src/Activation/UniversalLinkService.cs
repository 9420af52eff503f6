using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using QrScanner.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Activation
{
    /// <summary>
    /// The back-end calls of a signing session: its document, the signature, the cancellation.
    /// </summary>
    internal static class UniversalLinkService
    {
        private static readonly HttpClient _httpClient = HttpClientFactory.Create(ServiceEndpoints.ApiBaseUri);

        /// <summary>
        /// Fetches the document of a signing session, or the reason this device may not sign it.
        /// </summary>
        public static async Task<SigningInformation> GetSigningInformationAsync(Uri link, string sessionId)
        {
            var response = await PostSignedAsync("signing/session", sessionId).ConfigureAwait(false);
            if (response.IsSuccessStatusCode)
                return new SigningInformation(await response.Content.ReadAsAsync<DocumentValidation>().ConfigureAwait(false));

            switch (response.StatusCode)
            {
                case HttpStatusCode.NotFound:
                    return new SigningInformation(SigningResult.DeviceNotFound);
                case HttpStatusCode.Conflict:
                    return new SigningInformation(SigningResult.CertificateInvalid);
                case HttpStatusCode.BadRequest:
                    // The error code names the result, such as SessionCompleted or SignerUnderAge.
                    var payload = await response.Content.ReadAsAsync<ErrorResponse>().ConfigureAwait(false);
                    if (Enum.TryParse(payload?.Error?.Code, out SigningResult result))
                        return new SigningInformation(result);
                    break;
            }

            throw new HttpRequestException(response.StatusCode.ToString());
        }

        /// <summary>
        /// Opens the link in the browser again, so the page that sent it shows the outcome.
        /// </summary>
        public static Task OpenAsync(Uri returnUrl)
        {
            return Browser.OpenAsync(returnUrl, BrowserLaunchMode.External);
        }

        /// <summary>
        /// Sends the document digests signed with the device key together with the PIN. Without a
        /// PIN nothing is signed and the back end only checks that the session can still be signed.
        /// </summary>
        public static async Task<AuthenticationResult> SignAndProgressToNextState(Uri link, DocumentValidation model, UniversalLinkOrigin? origin, string pin)
        {
            var response = await PostSignedAsync("signing/sign", link.Segments.Last(), pin, pin == null ? null : model.Digests).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                return await SigningLookup.HandleErrorResponse(link, response).ConfigureAwait(false);

            return AuthenticationResult.Valid;
        }

        /// <summary>
        /// Tells the back end the user left the session unsigned; a failure to reach it is ignored.
        /// </summary>
        public static async Task SendUserCanceledSigning(Uri link)
        {
            try
            {
                await PostSignedAsync("signing/cancel", link.Segments.Last()).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex.IsTransient())
            {
            }
        }

        /// <summary>
        /// Posts a body signed with the device key, as SigningLookup.SignRequestAsync does, with the
        /// PIN signature and one signature per digest when they are given.
        /// </summary>
        internal static async Task<HttpResponseMessage> PostSignedAsync(string path, string sessionId, string pin = null, IEnumerable<byte[]> digests = null)
        {
            var signingClient = DependencyService.Get<ISigningClient>();
            var deviceId = await SecureStorageAccess.GetTokenAsync().ConfigureAwait(false);
            string body;

            // EncodeAll is lazy, so the digests are signed before the encoder is disposed.
            using (var encoder = await signingClient.CreateSignerAsync().ConfigureAwait(false))
            {
                body = encoder.EncodeText(JsonConvert.SerializeObject(new
                {
                    DeviceId = deviceId,
                    SessionId = sessionId,
                    NonceSignature = pin == null ? null : Convert.ToBase64String(signingClient.ComputeMac(pin)),
                    Signatures = digests == null ? null : encoder.EncodeAll(digests).ToList()
                }));
            }

            return await _httpClient.PostAsync(path, new StringContent(body, Encoding.UTF8, "application/json")).ConfigureAwait(false);
        }
    }
}
