/*
 * Holds the identifier, name parts and verification code for one activation as settable
 * properties.
 */
namespace Activation
{
    internal sealed class ActivationDetails
    {
        public string ActivationId { get; set; }
        public string GivenName { get; set; }
        public string Surname { get; set; }
        public string VerificationCode { get; set; }
    }
}
