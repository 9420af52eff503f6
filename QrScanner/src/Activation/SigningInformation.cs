using System;

namespace Activation
{
    /// <summary>
    /// Pairs a signing outcome with the validated document, present only on success.
    /// </summary>
    internal sealed class SigningInformation
    {
        /// <summary>
        /// Type of valid result.
        /// </summary>
        /// <param name="validationResult">Validated document.</param>
        public SigningInformation(DocumentValidation validationResult)
        {
            // This constructor always marks the result as Valid.
            ValidationResult = validationResult;
            ESigningResult = SigningResult.Valid;
        }

        /// <summary>
        /// Type of invalid result.
        /// </summary>
        /// <param name="signingResult">Signing result.</param>
        public SigningInformation(SigningResult signingResult)
        {
            // ValidationResult stays null here, even if Valid is passed, so check it before use.
            ESigningResult = signingResult;
        }

        /// <summary>
        /// Result of validation.
        /// </summary>
        public DocumentValidation ValidationResult { get; }

        /// <summary>
        /// Result of eSigning.
        /// </summary>
        public SigningResult ESigningResult { get; }
    }
}
