/*
 * Reports whether any package from a fixed list is installed, by asking the given Context's
 * package manager about each name in turn and stopping at the first one it finds.
 */
namespace DeviceSecurity {
    using Android.Content;
    using Android.Content.PM;
    
    
    /// <summary>
    /// The root check made through the app's Context: a root manager app installed on the device.
    /// </summary>
    internal sealed class ContextSecurityChecker {
        
        private static readonly string[] RootManagerPackages = new string[] {
                "com.topjohnwu.magisk",
                "eu.chainfire.supersu",
                "com.koushikdutta.superuser",
                "com.noshufou.android.su"};
        
        private readonly Context _context;
        
        public ContextSecurityChecker(Context context) {
            this._context = context;
        }
        
        public bool IsRootManagerInstalled() {
            foreach (string packageName in ContextSecurityChecker.RootManagerPackages) {
                try {
                    // GetPackageInfo throws NameNotFoundException for an absent package, so
                    // reaching the return means this name is installed.
                    this._context.PackageManager.GetPackageInfo(packageName, 0);
                    return true;
                }
                catch (PackageManager.NameNotFoundException ) {
                }
            }
            // Reached only after every name failed the lookup.
            return false;
        }
    }
}
