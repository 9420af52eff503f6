using QrScanner.Models;


namespace Activation
{
    /// <summary>
    /// Response object for operation activation/create.
    /// </summary>
    internal sealed class OrganizationVerificationResponse
    {
        /// <summary>
        /// Organization display details shown to the user before activation.
        /// </summary>
        public OrganizationVisualInfo OrganizationVisualInfo { get; set; }

        public string VerificationCode { get; set; }
    }
}
