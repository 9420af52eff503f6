/*
 * Bundles the activation identifier, verification code, public key, password, device description
 * and UTC timestamp into one request.
 */
using System;

namespace Activation
{
    /// <summary>
    /// Request object for operation activation/create
    /// </summary>
    internal sealed class ActivationRequest
    {
        public string ActivationId { get; set; }
        public string VerificationCode { get; set; }
        /// <summary>
        /// Getter-only and constant, so every request reports format 1.
        /// </summary>
        public int PublicKeyFormat { get { return 1; } }
        public Object PublicKey { get; set; }
        public string Password { get; set; }
        public DeviceDescription Device { get; set; }

        public DateTime DateTimeUtc { get; set; }
    }
}
