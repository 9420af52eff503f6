/*
 * Display data for an organization: name, phone number, logo, website, privacy policy and terms
 * links, plus a test-mode flag.
 */
using System;


namespace QrScanner.Models
{
    public class OrganizationVisualInfo
    {
        public string Name { get; set; }
        public Uri LogoUri { get; set; }
        public string PhoneNumber { get; set; }
        public Uri WebsiteUri { get; set; }
        public Uri PrivacyPolicyUri { get; set; }
        public Uri TermsOfServiceUri { get; set; }
        public bool IsInTestMode { get; set; }
    }
}
