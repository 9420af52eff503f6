/*
 * Builds a payload encoder that signs with the device's RSA private key, which is read from secure
 * storage as an XML key string. IsSignerAvailable lets callers check that a key is stored before
 * CreateSignerAsync loads it.
 */
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Activation
{
    internal static class SignerFactory
    {
        public static async Task<PayloadEncoder> CreateSignerAsync()
        {
            // ConfigureAwait(false) lets the key parsing and object construction continue off the
            // caller's context.
            var devicePrivateKeyXml = await SecureStorageAccess.GetDevicePrivateKeyAsync().ConfigureAwait(false);

            return new RsaSigner(devicePrivateKeyXml);
        }

        public static Task<bool> IsSignerAvailable()
        {
            return SecureStorageAccess.HasDevicePrivateKeyAsync();
        }

        /// <summary>
        /// Owns the RSA provider and the SHA-256 instance and frees both in Dispose, so callers
        /// must dispose the returned encoder.
        /// </summary>
        private sealed class RsaSigner : PayloadEncoder
        {
            private readonly RSACryptoServiceProvider _rsaProvider;
            private readonly SHA256 _sha256;

            public RsaSigner(string devicePrivateKeyXml)
            {
                _rsaProvider = new RSACryptoServiceProvider();
                _rsaProvider.FromXmlString(devicePrivateKeyXml);
                _sha256 = SHA256.Create();
            }

            /// <summary>
            /// Hashes the body with SHA-256 and signs the digest with the device key, using PKCS#1
            /// v1.5 padding.
            /// </summary>
            protected override byte[] Sign(byte[] bodyToSign)
            {
                return _rsaProvider.SignData(bodyToSign, _sha256);
            }

            public override void Dispose()
            {
                _rsaProvider.Dispose();
                _sha256.Dispose();
            }
        }
    }
}
