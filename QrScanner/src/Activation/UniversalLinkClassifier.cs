using App.Resources;
using Microsoft.AppCenter.Analytics;
using Microsoft.Extensions.Configuration;
using QrScanner.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Activation
{
    /// <summary>
    ///   Provides helpers that operate on universal links.
    /// </summary>
    internal static class UniversalLinkClassifier
    {
        /// <summary>
        ///   The host of the web base URI.
        /// </summary>
        private static readonly String[] webHosts = new[]
        {
            ServiceEndpoints.WebBaseUri.Host
        };

        /// <summary>
        ///   The hosts of the web fallback URI and the API base URI.
        /// </summary>
        private static readonly String[] codeHosts = new[]
        {
            ServiceEndpoints.WebFallbackUri.Host,
            ServiceEndpoints.ApiBaseUri.Host
        };

        /// <summary>
        ///   The host of the API fallback URI.
        /// </summary>
        private static readonly String[] apiFallbackHosts = new[]
        {
            ServiceEndpoints.ApiFallbackUri.Host
        };

        /// <summary>
        ///   Parses the specified universal link, returning its stage and embedded reference, if
        ///   any.
        /// </summary>
        ///
        /// <param name="uri">
        ///   A reference to the universal link (URI) to parse.
        /// </param>
        /// <param name="path">
        ///   When the method returns, a <see cref="String" /> containing the URI path segment, if
        ///   available.
        /// </param>
        ///
        /// <returns>
        ///   A <see cref="FlowStage" /> for the universal link.
        /// </returns>
        public static FlowStage Classify( Uri uri, out String path )
        {
            // This check must come first, because Matches reads uri.Host, which throws for
            // relative URIs.
            if ( uri.IsAbsoluteUri )
            {
                // Uri.Scheme is normalized to lower case, so this exact comparison matches only a
                // lowercase constant.
                if ( uri.Scheme == StringTable.GetText96() )
                {
                    // The first branch that matches wins. The two codeHosts prefixes are tried
                    // before webHosts and the fallback hosts, so a host configured in more than
                    // one array takes the earlier stage. Every Matches call rewrites path, so
                    // after a miss it is null.
                    if ( Matches( uri, codeHosts, StringTable.GetText98(), 32, out path ) )
                    {
                        return FlowStage.VerifyingRetry;
                    }
                    else if ( Matches( uri, codeHosts, StringTable.GetText99(), 32, out path ) )
                    {
                        return FlowStage.Verifying;
                    }
                    else if ( Matches( uri, webHosts, StringTable.GetText100(), 43, out path ) )
                    {
                        return FlowStage.InitialRetry;
                    }
                    else if ( Matches( uri, apiFallbackHosts, StringTable.GetText101(), 43, out path ) || Matches( uri, apiFallbackHosts, StringTable.GetText102(), 43, out path ) )
                    {
                        // The second prefix is tried only when the first fails, so path holds the
                        // code from whichever one matched.
                        return FlowStage.Completed;
                    }
                    else if ( String.Equals( uri.AbsoluteUri, StringTable.GetText103(), StringComparison.OrdinalIgnoreCase ) )
                    {
                        // The whole absolute URI is compared, ignoring case, so no code is
                        // extracted. Path keeps the null left by the last failed Matches.
                        return FlowStage.CompletedRetry;
                    }
                }
                else if ( uri.Scheme == StringTable.GetText97() )
                {
                    // This scheme counts as Failed whatever its host or path.
                    path = null;
                    return FlowStage.Failed;
                }
            }

            // Reached for relative URIs, for other schemes, and for known-scheme links that
            // matched no branch.
            path = null;
            return FlowStage.Initial;
        }

        /// <summary>
        ///   Checks whether the specified URI matches the provided criteria.
        /// </summary>
        ///
        /// <param name="uri">
        ///   The URI.
        /// </param>
        /// <param name="hosts">
        ///   An array containing the URI hosts to match.
        /// </param>
        /// <param name="prefix">
        ///   A string object containing URI path to match.
        /// </param>
        /// <param name="length">
        ///   The expected URI segment length (in characters).
        /// </param>
        /// <param name="segment">
        ///   When the method returns, a <see cref="String" /> containing the URI segment, if
        ///   available.
        /// </param>
        ///
        /// <returns>
        ///   True if the URI matches; otherwise, false.
        /// </returns>
        private static Boolean Matches( Uri uri, String[] hosts, String prefix, Int32 length, out String segment )
        {
            // Both sides come from Uri.Host, which is lowercased, so host case does not matter.
            // The path prefix, however, is compared case-sensitively.
            if ( hosts.Contains( uri.Host ) &&
                 uri.AbsolutePath.StartsWith( prefix, StringComparison.Ordinal ) )
            {
                String rest = uri.AbsolutePath.Substring( prefix.Length );

                // The code must be exactly length characters with nothing after it. With a
                // 32-character code, a trailing "/" makes 33 and fails. AbsolutePath excludes the
                // query and fragment, and percent-escapes are rejected by their '%'.
                if ( rest.Length == length && IsAlphanumeric( rest ) )
                {
                    segment = rest;
                    return true;
                }
            }

            segment = null;
            return false;
        }

        /// <summary>
        ///   Checks whether a given string is alphanumeric.
        /// </summary>
        ///
        /// <param name="text">
        ///   The text to check.
        /// </param>
        ///
        /// <returns>
        ///   True it the text is alphanumeric; otherwise, false.
        /// </returns>
        private static Boolean IsAlphanumeric( String text )
        {
            // Only ASCII letters and digits pass, not other Unicode letters. Empty text returns
            // true, so callers must check the length.
            foreach ( Char ch in text )
            {
                // IsInRange uses one unsigned comparison. For '/', '/' - '0' is -1, which wraps to
                // 4294967295 and is greater than 9, so it is out of range.
                if ( !IsInRange( ch, 'a', 'z' ) && // Lowercase a-z
                     !IsInRange( ch, 'A', 'Z' ) && // Uppercase A-Z
                     !IsInRange( ch, '0', '9' ) && // Numerals 0-9
                     ch != '-' && ch != '_' ) // Dash and underscore
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///   Tests whether a character falls within the specified inclusive bounds.
        /// </summary>
        ///
        /// <param name="ch">
        ///   The character to test.
        /// </param>
        /// <param name="min">
        ///   The minimum bound.
        /// </param>
        /// <param name="max">
        ///   The maximum bound.
        /// </param>
        ///
        /// <returns>
        ///   True if the value falls within the specified inclusive bounds; otherwise,
        ///   false.
        /// </returns>
        [MethodImpl( MethodImplOptions.AggressiveInlining )]
        private static Boolean IsInRange( Char ch, Char min, Char max ) => unchecked( (uint)( ch - min ) <= (uint)( max - min ) );

        /// <summary>
        ///   Tracks an event in the AppCenter's Analytics SDK module.
        /// </summary>
        ///
        /// <param name="eventName">
        ///   The event name.
        /// </param>
        /// <param name="stage">
        ///   A <see cref="FlowStage" /> for the universal link.
        /// </param>
        /// <param name="uri">
        ///   A reference to the universal link.
        /// </param>
        ///
        /// <remarks>
        ///   https://docs.microsoft.com/en-us/appcenter/data-diagnostics/custom-events#track-an-event
        /// </remarks>
        public static void TrackOrigin( String eventName, FlowStage stage, Uri uri ) => Analytics.TrackEvent( eventName, new Dictionary<string, string>
        {
            { StringTable.GetText85(), uri.ToString() },
            { StringTable.GetText104(), stage.ToString() }
        } );
    }
}
