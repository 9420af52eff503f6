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
        /// Creates the device's keys and returns the public key in encoded form.
        /// </summary>
        EncodedPayload CreateKeyMaterial();
        void DeleteKeys();
        byte[] ComputeMac(string data);
        Task<PayloadEncoder> CreateSignerAsync();
    }
}
