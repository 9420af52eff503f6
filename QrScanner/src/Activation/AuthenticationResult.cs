/*
 * Names the possible authentication outcomes, with three distinct bad-PIN values.
 */
namespace Activation {
    internal enum AuthenticationResult
    {
        Valid,
        InvalidRequestId,
        DeviceNotFound,
        CertificateInvalid,
        BadPinTryAgain,
        BadPinTryOnce,
        BadPinBlocked
    }
}
