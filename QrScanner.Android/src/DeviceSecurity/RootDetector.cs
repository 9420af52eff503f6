/*
 * Decides whether the device looks rooted. It runs independent checks and returns true at the
 * first one that fires: build tags, a shell command probe, file existence at fixed paths and in
 * each folder of an environment variable, the process list for listed package names, and an
 * installed-package check in ContextSecurityChecker. Failures inside the command and process
 * checks count as not rooted. GetRootedMessage supplies the localized text to pair with a positive
 * result.
 */
namespace DeviceSecurity {
    using Activation;
    using Strings;
    using System;
    using System.IO;
    using System.Linq;
    using Localization=QrScanner.Resources.Languages.AppResources;
    
    
    internal sealed class RootDetector: IStatusProvider {
        
        public string GetRootedMessage() {
            return Localization.RootedDevice;
        }
        
        /// <summary>
        /// The checks short-circuit in the order written. Later checks, including process launches
        /// and the package lookup, run only when every earlier one returned false.
        /// </summary>
        public bool IsDeviceRooted() {
            return (RootDetector.CheckDangerousProps() 
                        || (RootDetector.CheckRootCommand() 
                        || (RootDetector.CheckRootPaths() 
                        || (RootDetector.CheckRootServices() || (new ContextSecurityChecker(Android.App.Application.Context)).IsRootManagerInstalled()))));
        }
        
        private static bool CheckDangerousProps() {
            string buildTags = Android.OS.Build.Tags;
            // Null tags count as not rooted. The match is an ordinal, case-sensitive substring
            // test.
            return ((buildTags != null) 
                        && buildTags.Contains(StringTable.GetString17(), System.StringComparison.Ordinal));
        }
        
        private static bool CheckRootCommand() {
            try {
                // Any line on standard output counts as positive. If the command cannot be started
                // or the stream cannot be read, the exception is swallowed and the check reports
                // false.
                using (Java.Lang.Process process = Java.Lang.Runtime.GetRuntime().Exec(new string[] {
                                StringTable.GetString18(),
                                StringTable.GetString19()})) {
                    using (Stream stream = process.InputStream) {
                        using (StreamReader streamReader = new StreamReader(stream)) {
                            return (streamReader.ReadLine() != null);
                        }
                    }
                }
            }
            catch (Exception ) {
                return false;
            }
        }
        
        private static bool CheckRootPaths() {
            string[] paths = new string[] {
                    StringTable.GetString20(),
                    StringTable.GetString21(),
                    StringTable.GetString22(),
                    StringTable.GetString23(),
                    StringTable.GetString24(),
                    StringTable.GetString25(),
                    StringTable.GetString26(),
                    StringTable.GetString27(),
                    StringTable.GetString28(),
                    StringTable.GetString29(),
                    StringTable.GetString30(),
                    StringTable.GetString31(),
                    StringTable.GetString32(),
                    StringTable.GetString33()};
            // The first listed path that exists is enough for a positive.
            foreach (string path in paths) {
                if ((new Java.IO.File(path)).Exists()) {
                    return true;
                }
            }
            string pathVariable = System.Environment.GetEnvironmentVariable(StringTable.GetString34());
            if (((pathVariable != null) 
                        && (pathVariable.Length > 0))) {
                // The variable is split on the StringTable separator, and each folder is joined
                // with the same name that CheckRootCommand runs. A null or empty variable skips
                // this step. An empty segment, such as one from a doubled separator, gives the
                // bare name as a relative path.
                string[] folders = pathVariable.Split(new string[] {
                            StringTable.GetString35()}, StringSplitOptions.None);
                foreach (string folder in folders) {
                    string path = System.IO.Path.Combine(folder, StringTable.GetString19());
                    // Paths already in the fixed list are skipped because the loop above tested
                    // them. For example, a folder that yields the fourth fixed path is not checked
                    // twice.
                    if ((!Enumerable.Contains(paths, path) && (new Java.IO.File(path)).Exists())) {
                        return true;
                    }
                }
            }
            return false;
        }
        
        private static bool CheckRootServices() {
            // Runs only above API 23 (M); on earlier releases it returns false.
            if ((Android.OS.Build.VERSION.SdkInt > Android.OS.BuildVersionCodes.M)) {
                string[] service = new string[] {
                        StringTable.GetString36(),
                        StringTable.GetString37(),
                        StringTable.GetString38(),
                        StringTable.GetString39(),
                        StringTable.GetString40(),
                        StringTable.GetString41(),
                        StringTable.GetString42()};
                // Any failure starting the process or reading its output falls into the empty
                // catch, and the method then returns false.
                try {
                    using (Java.Lang.Process process = Java.Lang.Runtime.GetRuntime().Exec(StringTable.GetString43())) {
                        using (Stream stream = process.InputStream) {
                            using (StreamReader streamReader = new StreamReader(stream)) {
                                while (true) {
                                    string line = streamReader.ReadLine();
                                    if ((line == null))
                                        break;
                                    string[] info = line.Split(' ');
                                    // Only lines that split on single spaces into exactly six
                                    // fields are examined. Any output with another column layout,
                                    // or with repeated spaces, is ignored.
                                    if ((info.Length == 6)) {
                                        string packageName = info[2];
                                        // A positive needs the third field to match a listed
                                        // package name exactly. The sixth field, with its leading
                                        // and trailing parentheses removed and split on commas,
                                        // must also contain the StringTable flag, compared
                                        // ignoring case.
                                        if ((Enumerable.Contains(service, packageName, System.StringComparer.Ordinal) 
                                                    && Enumerable.Contains(info[5].TrimStart('(').TrimEnd(')').Split(','), StringTable.GetString44(), System.StringComparer.OrdinalIgnoreCase))) {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch {
                }
            }
            return false;
        }
    }
}
