// Stand-in for Mono.Android: Java.Lang.Object, the C# peer of a Java object in the Java VM stand-in.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public class Object : IJavaObject
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));

        public unsafe Object()
        {
            SetHandle(JavaVm.NewHandle(), JniHandleOwnership.TransferLocalRef);
            JavaVm.Call(JavaVm.ClassOf(this), "<init>", "()V", null);
        }

        protected Object(IntPtr javaReference, JniHandleOwnership transfer)
        {
            if (javaReference != IntPtr.Zero)
            {
                SetHandle(javaReference, transfer);
            }
        }

        public IntPtr Handle { get; private set; }

        public virtual JniPeerMembers JniPeerMembers => _members;

        protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected virtual Type ThresholdType => _members.ManagedPeerType;

        /// <summary>
        /// Ignores transfer here; Mono.Android uses it to decide how the given JNI reference is
        /// kept or released.
        /// </summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            Handle = value;
            JavaVm.Bind(this);
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => JavaVm.Peer(handle) as T;

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => JavaVm.Peer(handle) as T;
    }
}
