// Stand-in for Java.Interop: peer members, JNI argument values and references, and the calls they make into Java.
using System;
using System.Runtime.InteropServices;

namespace Java.Interop
{
    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] internal bool Z;
        [FieldOffset(0)] internal int I;
        [FieldOffset(0)] internal long J;
        [FieldOffset(0)] internal float F;
        [FieldOffset(0)] internal IntPtr L;

        public JniArgumentValue(bool value)
        {
            Z = value;
        }

        public JniArgumentValue(int value)
        {
            I = value;
        }

        public JniArgumentValue(long value)
        {
            J = value;
        }

        public JniArgumentValue(float value)
        {
            F = value;
        }

        public JniArgumentValue(IntPtr value)
        {
            L = value;
        }
    }

    public readonly struct JniObjectReference
    {
        internal JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }

    public sealed class JniType
    {
        public JniObjectReference PeerReference { get; } = new JniObjectReference(JavaVm.NewHandle());
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(jniPeerTypeName);
        }

        public JniType JniPeerType { get; } = new JniType();

        public Type ManagedPeerType { get; }

        public JniInstanceMethods InstanceMethods { get; }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    public sealed unsafe class JniInstanceMethods
    {
        readonly string _javaClass;

        internal JniInstanceMethods(string javaClass)
        {
            _javaClass = javaClass;
        }

        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
        {
            JavaVm.Call(_javaClass, "<init>", constructorSignature, parameters);
            return new JniObjectReference(JavaVm.NewHandle());
        }

        public void FinishCreateInstance(string constructorSignature, Java.Lang.Object self, JniArgumentValue* parameters)
        {
        }

        /// <summary>
        /// Always returns an empty reference here, whereas Java.Interop returns the object
        /// reference that the Java method gave.
        /// </summary>
        public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters)
        {
            Invoke(encodedMember, parameters);
            return default;
        }

        public void InvokeVirtualVoidMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters)
        {
            Invoke(encodedMember, parameters);
        }

        /// <summary>
        /// Always returns 0 here; the real call returns the float that the Java method gave.
        /// </summary>
        public float InvokeVirtualSingleMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters)
        {
            Invoke(encodedMember, parameters);
            return 0;
        }

        void Invoke(string encodedMember, JniArgumentValue* parameters)
        {
            int dot = encodedMember.IndexOf('.');
            JavaVm.Call(_javaClass, encodedMember.Substring(0, dot), encodedMember.Substring(dot + 1), parameters);
        }
    }
}
