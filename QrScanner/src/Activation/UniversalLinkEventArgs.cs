using QrScanner.Models;
using System;

namespace Activation
{
    /// <summary>
    ///   Provides data for the event that is raised when a universal link is handled by the app.
    /// </summary>
    public sealed class UniversalLinkEventArgs : EventArgs
    {
        /// <summary>
        /// The link is stored as given. BuildUriString makes a new string on each call, so this Uri
        /// is never altered.
        /// </summary>
        private readonly Uri uri;
        private readonly UniversalLinkOrigin origin;

        /// <summary>
        ///   Initializes a new instance of the <see cref="UniversalLinkEventArgs" /> class.
        /// </summary>
        ///
        /// <param name="uri">
        ///   The universal link.
        /// </param>
        /// <param name="origin">
        ///   The origin of the universal link.
        /// </param>
        public UniversalLinkEventArgs( Uri uri, UniversalLinkOrigin origin )
        {
            // There is no null check here. A null uri only fails later, when BuildUriString passes
            // it to UriBuilder.
            this.uri = uri;
            this.origin = origin;
        }

        /// <summary>
        ///   Gets the origin of the universal link.
        /// </summary>
        public UniversalLinkOrigin Origin => origin;

        /// <summary>
        ///   Returns the universal link with its URI scheme changed to the one specified, which
        ///   defaults to <c>https</c>.
        /// </summary>
        ///
        /// <param name="scheme">
        ///   The scheme to use, defaults to <c>https</c>.
        /// </param>
        ///
        /// <returns>
        ///   The absolute URI.
        /// </returns>
        public string BuildUriString( string scheme = "https" ) => new UriBuilder( uri ) { Scheme = scheme }.Uri.AbsoluteUri;
    }
}
