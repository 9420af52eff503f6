// Stands in for the Java.* bindings, Android.Runtime and Xamarin.Android.Net of Xamarin.Android's
// Mono.Android: a file system and a process runner rooted in the StandIn.Phone device's folder.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using StandIn;

namespace Java.Lang
{
    public partial class Object : IDisposable
    {
        /// <summary>
        /// Dispose does nothing in this stub, whereas Mono.Android's Java.Lang.Object.Dispose
        /// releases the object's Java peer.
        /// </summary>
        public virtual void Dispose() { }
    }

    public interface ICharSequence { }

    public class Exception : System.Exception
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, System.Exception inner) : base(message, inner) { }
    }

    public class RuntimeException : Exception { public RuntimeException(string message) : base(message) { } }
    public class IllegalStateException : RuntimeException { public IllegalStateException(string message) : base(message) { } }
    public class IllegalArgumentException : RuntimeException { public IllegalArgumentException(string message) : base(message) { } }

    public sealed partial class Class : Object
    {
        public System.Type Type { get; private set; }
        public static Class FromType(System.Type type) => new Class { Type = type };
        /// <summary>
        /// Name gives the .NET type's full name here, whereas Mono.Android's Class.Name gives the
        /// Java class name.
        /// </summary>
        public string Name => Type.FullName;
    }

    public sealed class Runtime : Object
    {
        static readonly string[] Path = { "/sbin", "/system/sbin", "/system/bin", "/system/xbin", "/vendor/bin" };
        public static Runtime GetRuntime() => new Runtime();

        public Process Exec(string command) => Exec(command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

        // Runs a program of the device: an absolute device path, or a name found on the device's PATH, in the
        // device folder; a script (anything but an ELF file) runs with /bin/sh. Missing programs throw as Android does.
        public Process Exec(string[] cmdarray)
        {
            string program = cmdarray[0];
            string file = program.Contains('/') ? Phone.DevicePath(program)
                : Path.Select(d => Phone.DevicePath(d + "/" + program)).FirstOrDefault(File.Exists);
            if (file == null || !File.Exists(file))
                throw new Java.IO.IOException("Cannot run program \"" + program + "\": error=2, No such file or directory");
            var head = new byte[4];
            using (var f = File.OpenRead(file)) f.ReadExactly(head, 0, Math.Min(4, (int)f.Length));
            bool elf = head[0] == 0x7F && head[1] == 'E' && head[2] == 'L' && head[3] == 'F';
            var psi = new System.Diagnostics.ProcessStartInfo(elf ? file : "/bin/sh")
            {
                WorkingDirectory = Phone.Folder, UseShellExecute = false,
                RedirectStandardOutput = true, RedirectStandardError = true,
            };
            if (!elf) psi.ArgumentList.Add(file);
            foreach (var a in cmdarray.Skip(1)) psi.ArgumentList.Add(a);
            psi.Environment["PATH"] = string.Join(":", Path.Select(Phone.DevicePath));
            return new Process(System.Diagnostics.Process.Start(psi));
        }
    }

    public partial class Process : Object
    {
        readonly System.Diagnostics.Process process;
        internal Process(System.Diagnostics.Process process) { this.process = process; }
        public Stream InputStream => process.StandardOutput.BaseStream;
        public int WaitFor() { process.WaitForExit(); return process.ExitCode; }
        public override void Dispose() => process.Dispose();
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception { public IOException(string message) : base(message) { } }

    // A file of the device: /x/y is Phone.Folder/x/y.
    public partial class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public string Path { get; }
        public string AbsolutePath => Path.StartsWith("/") ? Path : "/" + Path;
        public bool Exists() => System.IO.File.Exists(Phone.DevicePath(Path)) || Directory.Exists(Phone.DevicePath(Path));
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

namespace Java.Util.Regex
{
    public sealed class Pattern : Java.Lang.Object
    {
        System.Text.RegularExpressions.Regex regex;
        /// <summary>
        /// The pattern is read as a .NET regular expression, not a Java one. So Java-only syntax
        /// such as possessive quantifiers fails here, and a bad pattern throws .NET's
        /// ArgumentException rather than PatternSyntaxException. The ^(?:…)\z wrapper makes a match
        /// cover the whole input, as Java's Matcher.matches() does.
        /// </summary>
        public static Pattern Compile(string regex) => new Pattern { regex = new System.Text.RegularExpressions.Regex("^(?:" + regex + ")\\z") };
        /// <summary>
        /// The stub's Matcher is decided when it is created and offers only Matches, unlike
        /// Android's, which also finds and groups.
        /// </summary>
        public Matcher Matcher(string input) => new Matcher(regex.IsMatch(input ?? throw new System.NullReferenceException()));
    }

    public sealed class Matcher : Java.Lang.Object
    {
        readonly bool whole;
        internal Matcher(bool whole) { this.whole = whole; }
        public bool Matches() => whole;
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        static readonly System.Collections.Generic.HashSet<System.Reflection.Assembly> done = new System.Collections.Generic.HashSet<System.Reflection.Assembly>();

        // Runs the app's Resource.UpdateIdValues once, which hands the app's ids to its libraries.
        public static void UpdateIdValues()
        {
            var app = Phone.App;
            lock (done) if (app == null || !done.Add(app)) return;
            app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null && t.GetMethod("UpdateIdValues") != null)
                ?.GetMethod("UpdateIdValues").Invoke(null, null);
        }
    }
}

namespace Xamarin.Android.Net
{
    // The Android HTTP stack: .NET's handler, failing as an offline device does when the setting network=off.
    public class AndroidClientHandler : HttpClientHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (Phone.Offline)
                throw new HttpRequestException("Unable to resolve host \"" + request.RequestUri?.Host + "\": No address associated with hostname");
            return base.SendAsync(request, cancellationToken);
        }
    }
}
