/*
 * Adds a document description to the organization display fields it inherits.
 */
using QrScanner.Models;

namespace App.Activation
{
    internal sealed class DocumentOrganizationInfo : OrganizationVisualInfo
    {
        public string DocumentDescription { get; set; }
    }
}
