using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using QrScanner.Resources.Languages;
using Xamarin.Essentials;

namespace Activation
{
    /// <summary>
    /// The back-end calls of the activation: the activation code, the activation itself, the
    /// device status, blocking the device.
    /// </summary>
    internal static class QrCodeParser
    {
        private static readonly HttpClient _httpClient = HttpClientFactory.Create(ServiceEndpoints.ApiBaseUri);

        /// <summary>
        /// Ends the activation of a device that can no longer be trusted with its key: the back
        /// end blocks it and the stored data is reset.
        /// </summary>
        public static async Task FinalizeAsync()
        {
            await BlockDeviceAsync().ConfigureAwait(false);
            DeviceService.ResetDevice();
        }

        public static Task<bool> IsConnectedToTheInternet()
        {
            return Task.FromResult(Connectivity.NetworkAccess == NetworkAccess.Internet);
        }

        /// <summary>
        /// Looks up the login request of a link on a device that is not activated, so the back end
        /// knows the code reached such a device; the answer is not needed and a failure is ignored.
        /// </summary>
        public static async Task TryFetchOfflineIdentityInformation(Uri link)
        {
            var body = JsonConvert.SerializeObject(new { RequestId = link.Segments.Last() });
            try
            {
                await _httpClient.PostAsync("organization/verify", new StringContent(body, Encoding.UTF8, "application/json")).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex.IsTransient())
            {
            }
        }

        /// <summary>
        /// Asks whether this app version must be updated and, with a token, whether the back end
        /// still knows this device.
        /// </summary>
        public static async Task<DeviceStatus> FetchStatusAsync(bool hasToken, CancellationToken cancellationToken)
        {
            var requestUri = "status";
            if (hasToken)
                requestUri += "?deviceId=" + Uri.EscapeDataString(await SecureStorageAccess.GetTokenAsync().ConfigureAwait(false));

            var response = await _httpClient.GetAsync(requestUri, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsAsync<DeviceStatus>(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Looks up a scanned activation code. On success the message is the holder's given name;
        /// otherwise the details are null and the message says what failed.
        /// </summary>
        public static async Task<(string Message, ActivationDetails ActivationInfo)> TryFetchActivationInformation(string code)
        {
            try
            {
                var response = await _httpClient.GetAsync("activation/" + code).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    return (GetActivationMessage(response.StatusCode), null);

                var activationInfo = await response.Content.ReadAsAsync<ActivationDetails>().ConfigureAwait(false);
                return (activationInfo.GivenName, activationInfo);
            }
            catch (Exception ex) when (ex.IsTransient())
            {
                // A cancelled request is the client's timeout; any other failure means no answer.
                return (GetActivationMessage(ex is OperationCanceledException ? HttpStatusCode.RequestTimeout : HttpStatusCode.ServiceUnavailable), null);
            }
        }

        /// <summary>
        /// Sends the signed activation request and stores the device token the back end answers.
        /// </summary>
        public static async Task<(string Message, bool Succeeded)> SendActivationAsync(string signedRequest)
        {
            var content = new StringContent(signedRequest, Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync("activation", content).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                return (GetActivationMessage(response.StatusCode), false);

            var identity = await response.Content.ReadAsAsync<DeviceIdentity>().ConfigureAwait(false);
            await SecureStorageAccess.SaveTokenAsync(identity.DeviceId).ConfigureAwait(false);
            return (AppResources.ActivationConfirmationQrCodeSuccess, true);
        }

        /// <summary>
        /// Tells the back end to block this device; the device is reset by the caller whether or
        /// not the back end could be reached.
        /// </summary>
        public static async Task BlockDeviceAsync()
        {
            try
            {
                await UniversalLinkService.PostSignedAsync("device/block", null).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex.IsTransient())
            {
            }
        }

        private static string GetActivationMessage(HttpStatusCode statusCode)
        {
            switch (statusCode)
            {
                case HttpStatusCode.NotFound:
                    return AppResources.ActivationQrCodeNotFound;
                case HttpStatusCode.RequestTimeout:
                    return AppResources.ActivationQrCodeRequestTimeout;
                case HttpStatusCode.InternalServerError:
                    return AppResources.ActivationQrCodeInternalServerError;
                case HttpStatusCode.ServiceUnavailable:
                    return AppResources.ActivationQrCodeServiceUnavailable;
                default:
                    return AppResources.ActivationQrCodeUndefinedError;
            }
        }
    }
}
