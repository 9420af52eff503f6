/*
 * Signing outcomes: Valid or one of six other named results.
 */
namespace Activation {
    internal enum SigningResult
    {
        Valid,
        InvalidSessionId,
        SessionCompleted,
        DeviceNotFound,
        CertificateInvalid,
        SignerNotRequested,
        SignerUnderAge
    }
}
