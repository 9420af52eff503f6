// Stand-in for Microsoft.AppCenter (AppCenter, Analytics, Crashes): what the SDK would send to App Center goes to the device log.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services) =>
            Phone.Log($"AppCenter start: {string.Join(", ", services.Select(s => s.Name))}");
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null) =>
            Phone.Log($"AppCenter event: {name}" + (properties == null ? "" : " " + string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"))));
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) =>
            Phone.Log($"AppCenter error: {exception}");
    }
}
