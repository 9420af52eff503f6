/*
 * Wraps Xamarin.Essentials SecureStorage for a token, a device private key and a primary value,
 * each stored under a key name that the nested StorageKeys class reads once from StringTable.
 * Public methods go through the private GetValueAsync and SetValueAsync helpers.
 * GetRequiredValueAsync turns a missing value into an exception, while the Has checks treat null
 * or empty as absent. MigrateLegacyKeyAsync copies a token from an older key to the current token
 * key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using App.Resources;
using Xamarin.Essentials;

namespace Activation
{
    internal static class SecureStorageAccess
    {
        public static async Task MigrateLegacyKeyAsync()
        {
            var legacyKey = StringTable.GetText334();
            var token = await SecureStorage.GetAsync(legacyKey);
            // A null result means nothing is stored under the legacy key, so there is nothing to
            // migrate.
            if (token != null)
            {
                // The new key is written before the legacy entry is removed, so if this write
                // throws, the token is still kept under the old key.
                await SecureStorage.SetAsync(StorageKeys.GetTokenKey(), token);
                SecureStorage.Remove(legacyKey);
            }
        }

        public static void ClearAllValues()
        {
            // This clears every entry in the app's secure storage, not only the three keys used
            // here.
            SecureStorage.RemoveAll();
        }

        public static Task SaveTokenAsync(string value)
        {
            return SetValueAsync(StorageKeys.GetTokenKey(), value);
        }

        public static async Task<bool> HasTokenAsync()
        {
            var result = await GetValueAsync(StorageKeys.GetTokenKey()).ConfigureAwait(false);
            // An empty string counts as absent here, but GetTokenAsync would still return it,
            // because it rejects only null.
            return !string.IsNullOrEmpty(result);
        }

        public static Task<string> GetTokenAsync()
        {
            return GetRequiredValueAsync(StorageKeys.GetTokenKey());
        }

        /// <summary>
        /// Unlike the token and device private key getters, this returns null when nothing is stored instead
        /// of throwing.
        /// </summary>
        public static Task<string> GetPrimaryValueAsync()
        {
            return GetValueAsync(StorageKeys.GetPrimaryKey());
        }

        public static Task<string> GetDevicePrivateKeyAsync()
        {
            return GetRequiredValueAsync(StorageKeys.GetDevicePrivateKeyKey());
        }

        public static async Task<bool> HasDevicePrivateKeyAsync()
        {
            var result = await GetValueAsync(StorageKeys.GetDevicePrivateKeyKey()).ConfigureAwait(false);
            return !string.IsNullOrEmpty(result);
        }

        private static Task SetValueAsync(string key, string value)
        {
            return SecureStorage.SetAsync(key, value);
        }

        private static async Task<string> GetRequiredValueAsync(string key)
        {
            var token = await GetValueAsync(key);
            if (token == null)
            {
                // The message puts the key name first, then the table text.
                throw new InvalidOperationException(key + StringTable.GetText333());
            }
            return token;
        }

        private static Task<string> GetValueAsync(string key)
        {
            return SecureStorage.GetAsync(key);
        }

        private static class StorageKeys
        {
            private static readonly string PrimaryKey = StringTable.GetText330();
            private static readonly string DevicePrivateKeyKey = StringTable.GetText331();
            private static readonly string TokenKey = StringTable.GetText332();

            public static string GetPrimaryKey()
            {
                return PrimaryKey;
            }

            public static string GetDevicePrivateKeyKey()
            {
                return DevicePrivateKeyKey;
            }

            public static string GetTokenKey()
            {
                return TokenKey;
            }
        }
    }
}
