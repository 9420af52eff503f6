// Stand-in for Xamarin.Essentials Preferences and SecureStorage: values kept in files in the device's data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using StandIn;

namespace Xamarin.Essentials
{
    static class KeyValueFile
    {
        public static Dictionary<string, string> Read(string name)
        {
            var path = Path.Combine(Phone.DataFolder, name);
            return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        public static void Write(string name, Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Phone.DataFolder);
            File.WriteAllText(Path.Combine(Phone.DataFolder, name), JsonSerializer.Serialize(values));
        }
    }

    public static class Preferences
    {
        const string FileName = "preferences.json";
        static readonly object gate = new object();

        public static bool ContainsKey(string key)
        {
            lock (gate)
                return KeyValueFile.Read(FileName).ContainsKey(key);
        }

        public static void Set(string key, bool value)
        {
            lock (gate)
            {
                var values = KeyValueFile.Read(FileName);
                values[key] = value.ToString();
                KeyValueFile.Write(FileName, values);
            }
        }
    }

    // The device's secure store: on this device its own file in the app's data folder.
    public static class SecureStorage
    {
        const string FileName = "securestorage.json";
        static readonly object gate = new object();

        public static Task<string> GetAsync(string key)
        {
            lock (gate)
                return Task.FromResult(KeyValueFile.Read(FileName).TryGetValue(key, out var value) ? value : null);
        }

        /// <summary>
        /// This stub stores a null value, unlike Xamarin.Essentials, which throws
        /// ArgumentNullException for a null value or a blank key.
        /// </summary>
        public static Task SetAsync(string key, string value)
        {
            lock (gate)
            {
                var values = KeyValueFile.Read(FileName);
                values[key] = value;
                KeyValueFile.Write(FileName, values);
            }
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            lock (gate)
            {
                var values = KeyValueFile.Read(FileName);
                var removed = values.Remove(key);
                KeyValueFile.Write(FileName, values);
                return removed;
            }
        }

        public static void RemoveAll()
        {
            lock (gate)
                KeyValueFile.Write(FileName, new Dictionary<string, string>());
        }
    }
}
