using System;

namespace Activation
{
    /// <summary>
    /// Pairs a signing outcome with the validated document, present only on success.
    /// </summary>
    internal sealed class SigningResult2
    {
        /// <summary>
        /// Type of valid result.
        /// </summary>
        /// <param name="validationResult">Validated document.</param>
        public SigningResult2(DocumentValidation validationResult)
        {
            // This constructor always marks the result as Valid.
            ValidationResult = validationResult;
            ESigningResult = SigningResult.Valid;
        }

        /// <summary>
        /// Type of invalid result.
        /// </summary>
        /// <param name="signingResult">Signing result.</param>
        public SigningResult2(SigningResult signingResult)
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
