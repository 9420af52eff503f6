using App.Resources;
using Microsoft.Extensions.Configuration;
using System;

namespace Activation
{
    internal static class ServiceEndpoints
    {
        /// <summary>
        ///   The web base URI.
        /// </summary>
        private static readonly Uri webBase = AppConfig.GetConfiguration().GetValue<Uri>( StringTable.GetText92() );

        /// <summary>
        ///   The web fallback URI.
        /// </summary>
        private static readonly Uri webFallback = AppConfig.GetConfiguration().GetValue<Uri>( StringTable.GetText93() );

        /// <summary>
        ///   The API base URI.
        /// </summary>
        private static readonly Uri apiBase = AppConfig.GetConfiguration().GetValue<Uri>( StringTable.GetText94() );

        /// <summary>
        ///   The API fallback URI.
        /// </summary>
        private static readonly Uri apiFallback = AppConfig.GetConfiguration().GetValue<Uri>( StringTable.GetText95() );

        /// <summary>
        ///   Gets the web base URI.
        /// </summary>
        public static Uri WebBaseUri => webBase;

        /// <summary>
        ///   Gets the web fallback URI.
        /// </summary>
        public static Uri WebFallbackUri => webFallback;

        /// <summary>
        ///   Gets the API base URI.
        /// </summary>
        public static Uri ApiBaseUri => apiBase;

        /// <summary>
        ///   Gets the API fallback URI.
        /// </summary>
        public static Uri ApiFallbackUri => apiFallback;

        /// <summary>
        ///   Gets the activation endpoint on the web base URI.
        /// </summary>
        public static Uri WebActivationUri => new Uri( WebBaseUri, StringTable.GetText88() );

        /// <summary>
        ///   Gets the fallback activation endpoint on the web base URI.
        /// </summary>
        public static Uri WebActivationFallbackUri => new Uri( WebBaseUri, StringTable.GetText89() );

        /// <summary>
        ///   Gets the code endpoint on the web base URI.
        /// </summary>
        public static Uri WebCodeUri => new Uri( WebBaseUri, StringTable.GetText90() );

        /// <summary>
        ///   Gets the fallback code endpoint on the web base URI.
        /// </summary>
        public static Uri WebCodeFallbackUri => new Uri( WebBaseUri, StringTable.GetText91() );
    }
}
