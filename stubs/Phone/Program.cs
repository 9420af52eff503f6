// Stands in for the phone's launcher: starts a program's start activity on the device stand-in and hands it
// standard input. Usage: Phone staff|eid [--device DIR] [--set key=value]...
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;

static class Program
{
    static int Main(string[] args)
    {
        var start = args.Length == 0 ? null
            : args[0] == "staff" ? Type.GetType("QRscanner.MainActivity, StaffQrScanner")
            : args[0] == "eid" ? Type.GetType("QrScanner.Droid.MainActivity, QrScanner.Android") : null;
        if (start == null) { Console.Error.WriteLine("usage: Phone staff|eid [--device DIR] [--set key=value]..."); return 2; }
        string folder = Path.Combine(".phone", args[0]);
        var settings = new Dictionary<string, string>();
        for (int i = 1; i + 1 < args.Length; i += 2)
            if (args[i] == "--device") folder = args[i + 1];
            else if (args[i] == "--set" && args[i + 1].Contains('=')) settings[args[i + 1].Split('=', 2)[0]] = args[i + 1].Split('=', 2)[1];
        Phone.Boot(start, folder, settings);
        Phone.Run(Console.In, Console.Out);
        return 0;
    }
}
