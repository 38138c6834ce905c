// Stand-in for the Java VM: handles, the C# peers they belong to, and the log of every call made into Java.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Interop
{
    public sealed record JavaCall(string Class, string Member, string Signature, object[] Args)
    {
        public override string ToString() => $"{Class}.{Member}{Signature} ({string.Join(", ", Args.Select(Format))})";

        static string Format(object value) => value switch
        {
            null => "null",
            Java.Lang.Object peer => $"{JavaVm.ClassOf(peer)}@0x{peer.Handle:x}",
            IntPtr handle => $"0x{handle:x}",
            bool z => z ? "true" : "false",
            IFormattable number => number.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString()
        };
    }

    public static class JavaVm
    {
        public static readonly List<JavaCall> Calls = new List<JavaCall>();

        static readonly Dictionary<IntPtr, WeakReference<Java.Lang.Object>> _peers = new Dictionary<IntPtr, WeakReference<Java.Lang.Object>>();
        static long _lastHandle;

        /// <summary>
        /// Handles are a counter that starts at 1, not JNI references.
        /// </summary>
        internal static IntPtr NewHandle() => new IntPtr(++_lastHandle);

        internal static void Bind(Java.Lang.Object peer) => _peers[peer.Handle] = new WeakReference<Java.Lang.Object>(peer);

        internal static Java.Lang.Object Peer(IntPtr handle) =>
            _peers.TryGetValue(handle, out var weak) && weak.TryGetTarget(out var peer) ? peer : null;

        internal static string ClassOf(Java.Lang.Object peer) => peer.GetType().GetCustomAttribute<RegisterAttribute>().Name;

        /// <summary>
        /// Nothing runs in Java: unlike Xamarin.Android, which invokes the method through JNI, the
        /// call is only decoded, logged in Calls and printed.
        /// </summary>
        internal static unsafe void Call(string javaClass, string member, string signature, JniArgumentValue* args)
        {
            var call = new JavaCall(javaClass, member, signature, Decode(signature, args));
            Calls.Add(call);
            Console.WriteLine("java: " + call);
        }

        static unsafe object[] Decode(string signature, JniArgumentValue* args)
        {
            var values = new List<object>();
            for (int i = 1; signature[i] != ')'; i++)
            {
                var arg = args[values.Count];
                switch (signature[i])
                {
                    case 'I': values.Add(arg.I); break;
                    case 'J': values.Add(arg.J); break;
                    case 'F': values.Add(arg.F); break;
                    case 'Z': values.Add(arg.Z); break;
                    default:
                        values.Add(Peer(arg.L) ?? (arg.L == IntPtr.Zero ? null : (object)arg.L));
                        i = signature.IndexOf(';', i);
                        break;
                }
            }
            return values.ToArray();
        }
    }
}
