// Generated-binding piece: the peer of com.solromex.leonids.Particle that initializers and modifiers take.
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Solromex.Leonids
{
    /// <summary>
    /// DoNotGenerateAcw means no Java wrapper is generated; the type binds the existing Java class
    /// named in the attribute.
    /// </summary>
    [Register("com/solromex/leonids/Particle", DoNotGenerateAcw = true)]
    public class Particle : Java.Lang.Object
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("com/solromex/leonids/Particle", typeof(Particle));

        /// <summary>
        /// The runtime uses this to wrap an existing Java object; transfer says how ownership of
        /// the handle passes to this peer.
        /// </summary>
        protected Particle(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// Both threshold members read the static members table.
        /// </summary>
        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected override Type ThresholdType => _members.ManagedPeerType;
    }
}
