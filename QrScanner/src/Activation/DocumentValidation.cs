/*
 * Records one document validation with organization display data, digests, the UTC validation time
 * and consent requirements.
 */
using System;
using System.Collections.Generic;
using App.Activation;

namespace Activation
{
    internal sealed class DocumentValidation
    {
        public DocumentOrganizationInfo DocumentVisualInfo { get; set; }
        /// <summary>
        /// Each digest is a separate byte array.
        /// </summary>
        public IEnumerable<byte[]> Digests { get; set; }
        public DateTime ValidatedOnUtc { get; set; }
        public bool IsConsentNeeded { get; set; }
        public SharedDataLevel ConsentData { get; set; }
    }
}
