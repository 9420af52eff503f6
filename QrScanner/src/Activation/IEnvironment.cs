using System.Threading.Tasks;
using QrScanner.Models;

namespace Activation {
    /// <summary>
    /// Records how the flow was started, either by a scanned QR code or by an opened link.
    /// </summary>
    internal enum LaunchMode
    {
        QrCode,
        UniversalLink
    }

    public interface ISigningClient
    {
        /// <summary>
        /// Returns the current session payload in encoded form.
        /// </summary>
        EncodedPayload GetSessionInfo();
        void Cancel();
        byte[] GetSignature(string data);
        Task<PayloadEncoder> PollSessionAsync();
    }
}
