/*
 * Exposes a Java particle-system class to .NET on Android. Every constructor and method packs its
 * arguments into a JniArgumentValue array, looks up the Java member in the shared static _members
 * table by name and JNI signature, and invokes it on the Java instance behind Handle. The
 * constructors create that Java instance and bind it to the managed object, so every other member
 * needs an object that was either constructed here or wrapped by the runtime. Each virtual method
 * also has a static n_ callback and a lazily cached delegate, through which calls made from Java
 * reach a managed override. Object results are wrapped back into managed peers with GetObject.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Solromex.Leonids
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']"
	[global::Android.Runtime.Register ("com/solromex/leonids/ParticleSystem", DoNotGenerateAcw=true)]
	public class ParticleSystem : global::Java.Lang.Object {
		/// <summary>
		/// One table for the whole type, keyed by the Java class's JNI name, that resolves and
		/// caches the Java class and member IDs. Every constructor and method in this class goes
		/// through it. The signature strings passed to it must match the Java declarations exactly,
		/// or the lookup fails when that member is first used.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/solromex/leonids/ParticleSystem", typeof (ParticleSystem));

		/// <summary>
		/// Raw JNI handle of the Java class object, read from _members. It borrows the reference
		/// held there rather than creating a new one.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base Java.Lang.Object this type's member table, so inherited operations
		/// resolve against this Java class. It is hidden from the debugger and from IntelliSense
		/// because callers never need it.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this binding's Java class to the base Java.Lang.Object. It reads the same handle
		/// as class_ref, so the two always agree.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed counterpart of ThresholdClass, taken from the same _members table. That table
		/// was built with typeof(ParticleSystem), so this names the binding type even when the
		/// running object is a subclass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists, for example when
		/// GetObject turns a returned handle into a managed peer. transfer says whether the wrapper
		/// takes over the given reference. No Java object is created and no Java constructor runs.
		/// </summary>
		protected ParticleSystem (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/constructor[@name='ParticleSystem' and count(parameter)=4 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='int'] and parameter[3][@type='android.graphics.Bitmap'] and parameter[4][@type='long']]"
		[Register (".ctor", "(Landroid/app/Activity;ILandroid/graphics/Bitmap;J)V", "")]
		public unsafe ParticleSystem (global::Android.App.Activity? a, int maxParticles, global::Android.Graphics.Bitmap? bitmap, long timeToLive)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call leaves Handle at zero, so a non-zero Handle means the Java object is
			// already bound. That happens, for instance, when a Java-side construction activates
			// this constructor on an object the runtime has already bound. Returning early
			// prevents creating a second Java object.
			if (Handle != IntPtr.Zero)
				return;
			try {
				// Four JNI argument slots on the stack, one per Java parameter in signature order.
				// The block only needs to live for this call, because both create calls finish
				// before the constructor returns.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [4];
				// A null Activity is sent as a zero handle, which Java sees as null. Otherwise the
				// cast to Java.Lang.Object reads the handle of the Activity's Java peer.
				__args [0] = new JniArgumentValue (a == null ? IntPtr.Zero : ((global::Java.Lang.Object) a).Handle);
				__args [1] = new JniArgumentValue (maxParticles);
				__args [2] = new JniArgumentValue (bitmap == null ? IntPtr.Zero : ((global::Java.Lang.Object) bitmap).Handle);
				// timeToLive is a long, matching the J in the signature. Changing its C# type
				// would store a value of a different width from the one the signature declares.
				__args [3] = new JniArgumentValue (timeToLive);
				// Starts creation of the Java object. Passing this.GetType() lets a managed
				// subclass be backed by its own Java counterpart class rather than this one.
				// Depending on the type, the Java constructor runs here or in
				// FinishCreateInstance, which is why both calls take the same signature and
				// arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/app/Activity;ILandroid/graphics/Bitmap;J)V", this.GetType (), __args);
				// Binds the new Java object to this wrapper before the finish step, so callbacks
				// made during the Java constructor can find this instance. TransferLocalRef hands
				// the local reference to the runtime, which keeps its own reference and releases
				// the local one.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes construction with the same signature and arguments. Skipping it could
				// leave a subclass-backed Java object whose constructor never ran.
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/app/Activity;ILandroid/graphics/Bitmap;J)V", this, __args);
			} finally {
				// Keeps the managed wrappers of the arguments alive until the Java call has
				// returned. Only their raw handles were copied into __args, so a collection in
				// between could release the Java references those handles point to.
				global::System.GC.KeepAlive (a);
				// Same for the bitmap, whose handle was copied into slot 2. A null bitmap makes
				// this a no-op.
				global::System.GC.KeepAlive (bitmap);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/constructor[@name='ParticleSystem' and count(parameter)=5 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='int'] and parameter[3][@type='android.graphics.Bitmap'] and parameter[4][@type='long'] and parameter[5][@type='int']]"
		[Register (".ctor", "(Landroid/app/Activity;ILandroid/graphics/Bitmap;JI)V", "")]
		public unsafe ParticleSystem (global::Android.App.Activity? a, int maxParticles, global::Android.Graphics.Bitmap? bitmap, long timeToLive, int parentViewId)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [5];
				__args [0] = new JniArgumentValue (a == null ? IntPtr.Zero : ((global::Java.Lang.Object) a).Handle);
				__args [1] = new JniArgumentValue (maxParticles);
				__args [2] = new JniArgumentValue (bitmap == null ? IntPtr.Zero : ((global::Java.Lang.Object) bitmap).Handle);
				__args [3] = new JniArgumentValue (timeToLive);
				__args [4] = new JniArgumentValue (parentViewId);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/app/Activity;ILandroid/graphics/Bitmap;JI)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/app/Activity;ILandroid/graphics/Bitmap;JI)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (a);
				global::System.GC.KeepAlive (bitmap);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/constructor[@name='ParticleSystem' and count(parameter)=4 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='int'] and parameter[3][@type='android.graphics.drawable.AnimationDrawable'] and parameter[4][@type='long']]"
		[Register (".ctor", "(Landroid/app/Activity;ILandroid/graphics/drawable/AnimationDrawable;J)V", "")]
		public unsafe ParticleSystem (global::Android.App.Activity? a, int maxParticles, global::Android.Graphics.Drawables.AnimationDrawable? animation, long timeToLive)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same creation path with an AnimationDrawable in slot 2. The JNI signature, not C#
			// overload resolution, decides which Java constructor runs, and each C# overload names
			// exactly one.
			if (Handle != IntPtr.Zero)
				return;
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [4];
				__args [0] = new JniArgumentValue (a == null ? IntPtr.Zero : ((global::Java.Lang.Object) a).Handle);
				__args [1] = new JniArgumentValue (maxParticles);
				// animation is cast to Java.Lang.Object only to read its handle; null becomes a
				// zero handle.
				__args [2] = new JniArgumentValue (animation == null ? IntPtr.Zero : ((global::Java.Lang.Object) animation).Handle);
				__args [3] = new JniArgumentValue (timeToLive);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/app/Activity;ILandroid/graphics/drawable/AnimationDrawable;J)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/app/Activity;ILandroid/graphics/drawable/AnimationDrawable;J)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (a);
				// Keeps the animation wrapper alive until the Java call is done, since slot 2
				// holds only its raw handle.
				global::System.GC.KeepAlive (animation);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/constructor[@name='ParticleSystem' and count(parameter)=5 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='int'] and parameter[3][@type='android.graphics.drawable.AnimationDrawable'] and parameter[4][@type='long'] and parameter[5][@type='int']]"
		[Register (".ctor", "(Landroid/app/Activity;ILandroid/graphics/drawable/AnimationDrawable;JI)V", "")]
		public unsafe ParticleSystem (global::Android.App.Activity? a, int maxParticles, global::Android.Graphics.Drawables.AnimationDrawable? animation, long timeToLive, int parentViewId)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Five-argument AnimationDrawable variant. Apart from parentViewId in slot 4 it
			// follows the four-argument version step for step, including the early return when a
			// handle already exists.
			if (Handle != IntPtr.Zero)
				return;
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [5];
				__args [0] = new JniArgumentValue (a == null ? IntPtr.Zero : ((global::Java.Lang.Object) a).Handle);
				__args [1] = new JniArgumentValue (maxParticles);
				// timeToLive still fills slot 3, so parentViewId can only be the fifth argument.
				// Swapping them would mismatch both values against the long and int the signature
				// declares.
				__args [2] = new JniArgumentValue (animation == null ? IntPtr.Zero : ((global::Java.Lang.Object) animation).Handle);
				__args [3] = new JniArgumentValue (timeToLive);
				__args [4] = new JniArgumentValue (parentViewId);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/app/Activity;ILandroid/graphics/drawable/AnimationDrawable;JI)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/app/Activity;ILandroid/graphics/drawable/AnimationDrawable;JI)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (a);
				global::System.GC.KeepAlive (animation);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/constructor[@name='ParticleSystem' and count(parameter)=4 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='int'] and parameter[3][@type='android.graphics.drawable.Drawable'] and parameter[4][@type='long']]"
		[Register (".ctor", "(Landroid/app/Activity;ILandroid/graphics/drawable/Drawable;J)V", "")]
		public unsafe ParticleSystem (global::Android.App.Activity? a, int maxParticles, global::Android.Graphics.Drawables.Drawable? drawable, long timeToLive)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// General Drawable variant. Any Drawable subclass is accepted in C#, while the
			// signature fixes the Java overload that takes a Drawable.
			if (Handle != IntPtr.Zero)
				return;
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [4];
				__args [0] = new JniArgumentValue (a == null ? IntPtr.Zero : ((global::Java.Lang.Object) a).Handle);
				__args [1] = new JniArgumentValue (maxParticles);
				// drawable's Java handle fills slot 2. When drawable is null, Java receives null;
				// no managed check is made.
				__args [2] = new JniArgumentValue (drawable == null ? IntPtr.Zero : ((global::Java.Lang.Object) drawable).Handle);
				__args [3] = new JniArgumentValue (timeToLive);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/app/Activity;ILandroid/graphics/drawable/Drawable;J)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/app/Activity;ILandroid/graphics/drawable/Drawable;J)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (a);
				global::System.GC.KeepAlive (drawable);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/constructor[@name='ParticleSystem' and count(parameter)=5 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='int'] and parameter[3][@type='android.graphics.drawable.Drawable'] and parameter[4][@type='long'] and parameter[5][@type='int']]"
		[Register (".ctor", "(Landroid/app/Activity;ILandroid/graphics/drawable/Drawable;JI)V", "")]
		public unsafe ParticleSystem (global::Android.App.Activity? a, int maxParticles, global::Android.Graphics.Drawables.Drawable? drawable, long timeToLive, int parentViewId)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Five-argument Drawable variant. It is identical to the four-argument one except for
			// parentViewId in slot 4 and the JI ending of the signature.
			if (Handle != IntPtr.Zero)
				return;
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [5];
				__args [0] = new JniArgumentValue (a == null ? IntPtr.Zero : ((global::Java.Lang.Object) a).Handle);
				__args [1] = new JniArgumentValue (maxParticles);
				__args [2] = new JniArgumentValue (drawable == null ? IntPtr.Zero : ((global::Java.Lang.Object) drawable).Handle);
				__args [3] = new JniArgumentValue (timeToLive);
				__args [4] = new JniArgumentValue (parentViewId);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/app/Activity;ILandroid/graphics/drawable/Drawable;JI)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/app/Activity;ILandroid/graphics/drawable/Drawable;JI)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (a);
				global::System.GC.KeepAlive (drawable);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/constructor[@name='ParticleSystem' and count(parameter)=4 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='long']]"
		[Register (".ctor", "(Landroid/app/Activity;IIJ)V", "")]
		public unsafe ParticleSystem (global::Android.App.Activity? a, int maxParticles, int drawableRedId, long timeToLive)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Variant taking an int resource identifier instead of an image object. Slot 2 is a
			// plain int, so nothing needs to be kept alive except the Activity.
			if (Handle != IntPtr.Zero)
				return;
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [4];
				__args [0] = new JniArgumentValue (a == null ? IntPtr.Zero : ((global::Java.Lang.Object) a).Handle);
				__args [1] = new JniArgumentValue (maxParticles);
				// drawableRedId is copied as a raw int and is not checked here.
				__args [2] = new JniArgumentValue (drawableRedId);
				__args [3] = new JniArgumentValue (timeToLive);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/app/Activity;IIJ)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/app/Activity;IIJ)V", this, __args);
			} finally {
				// Only the Activity holds a Java handle in __args, so it is the only KeepAlive in
				// this constructor.
				global::System.GC.KeepAlive (a);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/constructor[@name='ParticleSystem' and count(parameter)=5 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='long'] and parameter[5][@type='int']]"
		[Register (".ctor", "(Landroid/app/Activity;IIJI)V", "")]
		public unsafe ParticleSystem (global::Android.App.Activity? a, int maxParticles, int drawableRedId, long timeToLive, int parentViewId)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Five-argument resource-id variant with the signature (Activity, int, int, long,
			// int). The three int slots are told apart only by position, so the argument order
			// must match the Java declaration.
			if (Handle != IntPtr.Zero)
				return;
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [5];
				__args [0] = new JniArgumentValue (a == null ? IntPtr.Zero : ((global::Java.Lang.Object) a).Handle);
				__args [1] = new JniArgumentValue (maxParticles);
				__args [2] = new JniArgumentValue (drawableRedId);
				__args [3] = new JniArgumentValue (timeToLive);
				__args [4] = new JniArgumentValue (parentViewId);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/app/Activity;IIJI)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/app/Activity;IIJI)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (a);
			}
		}

		/// <summary>
		/// Cached delegate that lets Java calls to addModifier reach managed code. It stays null
		/// until its handler method first runs and is then reused for every registration.
		/// </summary>
		static Delegate? cb_addModifier_Lcom_solromex_leonids_modifiers_ParticleModifier_;
#pragma warning disable 0169
		static Delegate GetAddModifier_Lcom_solromex_leonids_modifiers_ParticleModifier_Handler ()
		{
			// Creates the delegate on first request. JNINativeWrapper.CreateDelegate wraps the n_
			// method with the runtime's exception marshaling, so a managed exception is turned
			// into a Java-side error instead of unwinding through JNI frames.
			if (cb_addModifier_Lcom_solromex_leonids_modifiers_ParticleModifier_ == null)
				cb_addModifier_Lcom_solromex_leonids_modifiers_ParticleModifier_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_AddModifier_Lcom_solromex_leonids_modifiers_ParticleModifier_);
			return cb_addModifier_Lcom_solromex_leonids_modifiers_ParticleModifier_;
		}

		/// <summary>
		/// Entry point Java calls with the JNI environment, the receiver and the modifier handle.
		/// It runs the managed AddModifier, which may be overridden, and returns the result as a
		/// JNI handle.
		/// </summary>
		static IntPtr n_AddModifier_Lcom_solromex_leonids_modifiers_ParticleModifier_ (IntPtr jnienv, IntPtr native__this, IntPtr native_modifier)
		{
			// DoNotTransfer is used because the receiver handle belongs to the Java caller's
			// frame, so the wrapper lookup must not take it over or release it. The ! only
			// silences nullability warnings and performs no check.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java passes a ParticleModifier, and GetObject yields a managed IParticleModifier for
			// it. A null Java argument still arrives here as null despite the !.
			var modifier = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.Modifiers.IParticleModifier> (native_modifier, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle gives Java a fresh local reference to the returned object, or zero
			// for null. Java owns what it receives, and the managed wrapper keeps its own
			// reference.
			return JNIEnv.ToLocalJniHandle (__this.AddModifier (modifier));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='addModifier' and count(parameter)=1 and parameter[1][@type='com.solromex.leonids.modifiers.ParticleModifier']]"
		[Register ("addModifier", "(Lcom/solromex/leonids/modifiers/ParticleModifier;)Lcom/solromex/leonids/ParticleSystem;", "GetAddModifier_Lcom_solromex_leonids_modifiers_ParticleModifier_Handler")]
		public virtual unsafe global::Com.Solromex.Leonids.ParticleSystem? AddModifier (global::Com.Solromex.Leonids.Modifiers.IParticleModifier? modifier)
		{
			// Passes one modifier to Java's addModifier and returns whatever ParticleSystem Java
			// returns, which allows chained calls when Java returns a system.
			try {
				var __args = stackalloc JniArgumentValue [1];
				// The interface is cast to Java.Lang.Object to read its handle. An implementation
				// that is not a Java.Lang.Object makes the cast throw InvalidCastException; null
				// goes through as a zero handle.
				__args [0] = new JniArgumentValue (modifier == null ? IntPtr.Zero : ((global::Java.Lang.Object) modifier).Handle);
				// The member key is the Java name, a dot, then the JNI signature.
				// InvokeVirtualObjectMethod resolves and caches it through _members and returns a
				// local reference to the result.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("addModifier.(Lcom/solromex/leonids/modifiers/ParticleModifier;)Lcom/solromex/leonids/ParticleSystem;", this, __args);
				// TransferLocalRef lets GetObject consume that local reference. If the Java object
				// already has a managed peer, that peer is returned; a null result gives null.
				return global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (modifier);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to cancel. cancel takes and returns nothing, hence the
		/// _JniMarshal_PP_V shape with only the environment and the receiver.
		/// </summary>
		static Delegate? cb_cancel;
#pragma warning disable 0169
		/// <summary>
		/// Named in Cancel's Register attribute. It returns the same delegate on every call after
		/// the first.
		/// </summary>
		static Delegate GetCancelHandler ()
		{
			if (cb_cancel == null)
				cb_cancel = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Cancel);
			return cb_cancel;
		}

		/// <summary>
		/// Java-side entry for cancel. It resolves the managed receiver and calls the virtual
		/// Cancel, so a managed override runs even when Java code calls cancel().
		/// </summary>
		static void n_Cancel (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Cancel ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='cancel' and count(parameter)=0]"
		[Register ("cancel", "()V", "GetCancelHandler")]
		public virtual unsafe void Cancel ()
		{
			// There are no arguments, so null is passed instead of an argument block. The ()V
			// signature means there is nothing to marshal back.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("cancel.()V", this, null);
		}

		/// <summary>
		/// Cached delegate for dpToPx. Its PPF_F shape takes and returns a float by value, so no
		/// handle conversion is involved.
		/// </summary>
		static Delegate? cb_dpToPx_F;
#pragma warning disable 0169
		static Delegate GetDpToPx_FHandler ()
		{
			if (cb_dpToPx_F == null)
				cb_dpToPx_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_F) n_DpToPx_F);
			return cb_dpToPx_F;
		}

		/// <summary>
		/// Passes the float straight to the managed DpToPx and returns its float. Unlike the
		/// object-returning callbacks, there is no local reference to create.
		/// </summary>
		static float n_DpToPx_F (IntPtr jnienv, IntPtr native__this, float dp)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.DpToPx (dp);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='dpToPx' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register ("dpToPx", "(F)F", "GetDpToPx_FHandler")]
		public virtual unsafe float DpToPx (float dp)
		{
			// A single float slot. JniArgumentValue stores it as a JNI float, matching the F
			// parameter in (F)F, with no widening to double.
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (dp);
			// InvokeVirtualSingleMethod returns the Java float directly. The conversion happens in
			// Java; this wrapper only carries the value.
			return _members.InstanceMethods.InvokeVirtualSingleMethod ("dpToPx.(F)F", this, __args);
		}

		/// <summary>
		/// Delegate cache for the (View, int) emit overload. Each Java overload has its own cache,
		/// handler and callback, named by its parameter letters, so adding an overload means adding
		/// all three.
		/// </summary>
		static Delegate? cb_emit_Landroid_view_View_I;
#pragma warning disable 0169
		static Delegate GetEmit_Landroid_view_View_IHandler ()
		{
			if (cb_emit_Landroid_view_View_I == null)
				cb_emit_Landroid_view_View_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_Emit_Landroid_view_View_I);
			return cb_emit_Landroid_view_View_I;
		}

		/// <summary>
		/// Wraps the Java emitter view and forwards both arguments to the managed Emit(View, int),
		/// which C# picks by its parameter types.
		/// </summary>
		static void n_Emit_Landroid_view_View_I (IntPtr jnienv, IntPtr native__this, IntPtr native_emiter, int particlesPerSecond)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var emiter = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_emiter, JniHandleOwnership.DoNotTransfer)!;
			__this.Emit (emiter, particlesPerSecond);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='emit' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='int']]"
		[Register ("emit", "(Landroid/view/View;I)V", "GetEmit_Landroid_view_View_IHandler")]
		public virtual unsafe void Emit (global::Android.Views.View? emiter, int particlesPerSecond)
		{
			// The view's handle goes into slot 0 and particlesPerSecond into slot 1, matching
			// (Landroid/view/View;I)V.
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (emiter == null ? IntPtr.Zero : ((global::Java.Lang.Object) emiter).Handle);
				__args [1] = new JniArgumentValue (particlesPerSecond);
				// Virtual Java dispatch. The Java emit overload is chosen by the signature string,
				// not by C# overload resolution.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("emit.(Landroid/view/View;I)V", this, __args);
			} finally {
				// emiter is kept alive until Java returns, since only its raw handle was copied
				// into the argument block.
				global::System.GC.KeepAlive (emiter);
			}
		}

		/// <summary>
		/// Cache for the three-argument view overload, which adds emitingTime after the rate.
		/// </summary>
		static Delegate? cb_emit_Landroid_view_View_II;
#pragma warning disable 0169
		static Delegate GetEmit_Landroid_view_View_IIHandler ()
		{
			if (cb_emit_Landroid_view_View_II == null)
				cb_emit_Landroid_view_View_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_V) n_Emit_Landroid_view_View_II);
			return cb_emit_Landroid_view_View_II;
		}

		/// <summary>
		/// Callback for (View, int, int). The two ints arrive as particlesPerSecond then
		/// emitingTime and are forwarded in that order.
		/// </summary>
		static void n_Emit_Landroid_view_View_II (IntPtr jnienv, IntPtr native__this, IntPtr native_emiter, int particlesPerSecond, int emitingTime)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var emiter = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_emiter, JniHandleOwnership.DoNotTransfer)!;
			__this.Emit (emiter, particlesPerSecond, emitingTime);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='emit' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("emit", "(Landroid/view/View;II)V", "GetEmit_Landroid_view_View_IIHandler")]
		public virtual unsafe void Emit (global::Android.Views.View? emiter, int particlesPerSecond, int emitingTime)
		{
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (emiter == null ? IntPtr.Zero : ((global::Java.Lang.Object) emiter).Handle);
				__args [1] = new JniArgumentValue (particlesPerSecond);
				// emitingTime fills slot 2. Both trailing ints are plain values, so swapping them
				// would compile and reach Java as the wrong quantities.
				__args [2] = new JniArgumentValue (emitingTime);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("emit.(Landroid/view/View;II)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (emiter);
			}
		}

		/// <summary>
		/// Cache for the coordinate-based emit overload (III), which takes a point instead of a
		/// view.
		/// </summary>
		static Delegate? cb_emit_III;
#pragma warning disable 0169
		static Delegate GetEmit_IIIHandler ()
		{
			if (cb_emit_III == null)
				cb_emit_III = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIII_V) n_Emit_III);
			return cb_emit_III;
		}

		/// <summary>
		/// The three ints arrive in Java order: x, y, then rate. All three share one type, so only
		/// their order tells them apart.
		/// </summary>
		static void n_Emit_III (IntPtr jnienv, IntPtr native__this, int emitterX, int emitterY, int particlesPerSecond)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Emit (emitterX, emitterY, particlesPerSecond);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='emit' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("emit", "(III)V", "GetEmit_IIIHandler")]
		public virtual unsafe void Emit (int emitterX, int emitterY, int particlesPerSecond)
		{
			// There are no object arguments, so there is no try/finally: nothing needs to be kept
			// alive during the call.
			var __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (emitterX);
			__args [1] = new JniArgumentValue (emitterY);
			__args [2] = new JniArgumentValue (particlesPerSecond);
			// The (III)V key picks the coordinate overload. It differs from the view overload
			// (Landroid/view/View;II)V only in its first parameter.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("emit.(III)V", this, __args);
		}

		/// <summary>
		/// Cache for the four-int emit overload: coordinates plus rate and emitingTime.
		/// </summary>
		static Delegate? cb_emit_IIII;
#pragma warning disable 0169
		static Delegate GetEmit_IIIIHandler ()
		{
			if (cb_emit_IIII == null)
				cb_emit_IIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIII_V) n_Emit_IIII);
			return cb_emit_IIII;
		}

		/// <summary>
		/// Forwards x, y, rate and time, in that order, to the managed four-int Emit.
		/// </summary>
		static void n_Emit_IIII (IntPtr jnienv, IntPtr native__this, int emitterX, int emitterY, int particlesPerSecond, int emitingTime)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Emit (emitterX, emitterY, particlesPerSecond, emitingTime);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='emit' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("emit", "(IIII)V", "GetEmit_IIIIHandler")]
		public virtual unsafe void Emit (int emitterX, int emitterY, int particlesPerSecond, int emitingTime)
		{
			// Four int slots in signature order: x, y, particlesPerSecond, emitingTime. Like the
			// three-int form, it holds no handles.
			var __args = stackalloc JniArgumentValue [4];
			__args [0] = new JniArgumentValue (emitterX);
			__args [1] = new JniArgumentValue (emitterY);
			__args [2] = new JniArgumentValue (particlesPerSecond);
			__args [3] = new JniArgumentValue (emitingTime);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("emit.(IIII)V", this, __args);
		}

		/// <summary>
		/// Cache for emitWithGravity(View, int, int). It shares the _JniMarshal_PPLII_V shape with
		/// the three-argument view emit, yet keeps its own cache and callback.
		/// </summary>
		static Delegate? cb_emitWithGravity_Landroid_view_View_II;
#pragma warning disable 0169
		static Delegate GetEmitWithGravity_Landroid_view_View_IIHandler ()
		{
			if (cb_emitWithGravity_Landroid_view_View_II == null)
				cb_emitWithGravity_Landroid_view_View_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_V) n_EmitWithGravity_Landroid_view_View_II);
			return cb_emitWithGravity_Landroid_view_View_II;
		}

		/// <summary>
		/// Java passes the view, gravity and rate. The emitter handle is wrapped with DoNotTransfer
		/// and the ints are forwarded unchanged.
		/// </summary>
		static void n_EmitWithGravity_Landroid_view_View_II (IntPtr jnienv, IntPtr native__this, IntPtr native_emiter, int gravity, int particlesPerSecond)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var emiter = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_emiter, JniHandleOwnership.DoNotTransfer)!;
			__this.EmitWithGravity (emiter, gravity, particlesPerSecond);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='emitWithGravity' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("emitWithGravity", "(Landroid/view/View;II)V", "GetEmitWithGravity_Landroid_view_View_IIHandler")]
		public virtual unsafe void EmitWithGravity (global::Android.Views.View? emiter, int gravity, int particlesPerSecond)
		{
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (emiter == null ? IntPtr.Zero : ((global::Java.Lang.Object) emiter).Handle);
				// gravity is passed as the raw int Java expects; this wrapper neither checks nor
				// combines flags.
				__args [1] = new JniArgumentValue (gravity);
				__args [2] = new JniArgumentValue (particlesPerSecond);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("emitWithGravity.(Landroid/view/View;II)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (emiter);
			}
		}

		/// <summary>
		/// Cache for the four-argument emitWithGravity, which appends emitingTime.
		/// </summary>
		static Delegate? cb_emitWithGravity_Landroid_view_View_III;
#pragma warning disable 0169
		static Delegate GetEmitWithGravity_Landroid_view_View_IIIHandler ()
		{
			if (cb_emitWithGravity_Landroid_view_View_III == null)
				cb_emitWithGravity_Landroid_view_View_III = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIII_V) n_EmitWithGravity_Landroid_view_View_III);
			return cb_emitWithGravity_Landroid_view_View_III;
		}

		/// <summary>
		/// Forwards the view, gravity, rate and time, in that order, to the managed
		/// EmitWithGravity.
		/// </summary>
		static void n_EmitWithGravity_Landroid_view_View_III (IntPtr jnienv, IntPtr native__this, IntPtr native_emiter, int gravity, int particlesPerSecond, int emitingTime)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var emiter = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_emiter, JniHandleOwnership.DoNotTransfer)!;
			__this.EmitWithGravity (emiter, gravity, particlesPerSecond, emitingTime);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='emitWithGravity' and count(parameter)=4 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("emitWithGravity", "(Landroid/view/View;III)V", "GetEmitWithGravity_Landroid_view_View_IIIHandler")]
		public virtual unsafe void EmitWithGravity (global::Android.Views.View? emiter, int gravity, int particlesPerSecond, int emitingTime)
		{
			try {
				var __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (emiter == null ? IntPtr.Zero : ((global::Java.Lang.Object) emiter).Handle);
				__args [1] = new JniArgumentValue (gravity);
				__args [2] = new JniArgumentValue (particlesPerSecond);
				__args [3] = new JniArgumentValue (emitingTime);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("emitWithGravity.(Landroid/view/View;III)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (emiter);
			}
		}

		/// <summary>
		/// Cache for oneShot(View, int), which takes a particle count rather than a rate.
		/// </summary>
		static Delegate? cb_oneShot_Landroid_view_View_I;
#pragma warning disable 0169
		static Delegate GetOneShot_Landroid_view_View_IHandler ()
		{
			if (cb_oneShot_Landroid_view_View_I == null)
				cb_oneShot_Landroid_view_View_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_OneShot_Landroid_view_View_I);
			return cb_oneShot_Landroid_view_View_I;
		}

		/// <summary>
		/// numParticles arrives as an int and is forwarded as is, together with the wrapped emitter
		/// view.
		/// </summary>
		static void n_OneShot_Landroid_view_View_I (IntPtr jnienv, IntPtr native__this, IntPtr native_emiter, int numParticles)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var emiter = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_emiter, JniHandleOwnership.DoNotTransfer)!;
			__this.OneShot (emiter, numParticles);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='oneShot' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='int']]"
		[Register ("oneShot", "(Landroid/view/View;I)V", "GetOneShot_Landroid_view_View_IHandler")]
		public virtual unsafe void OneShot (global::Android.Views.View? emiter, int numParticles)
		{
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (emiter == null ? IntPtr.Zero : ((global::Java.Lang.Object) emiter).Handle);
				// The count fills slot 1. Nothing here compares it with the maxParticles given at
				// construction.
				__args [1] = new JniArgumentValue (numParticles);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("oneShot.(Landroid/view/View;I)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (emiter);
			}
		}

		/// <summary>
		/// Cache for oneShot with an interpolator. Its PPLIL_V shape reflects two object handles
		/// around one int.
		/// </summary>
		static Delegate? cb_oneShot_Landroid_view_View_ILandroid_view_animation_Interpolator_;
#pragma warning disable 0169
		static Delegate GetOneShot_Landroid_view_View_ILandroid_view_animation_Interpolator_Handler ()
		{
			if (cb_oneShot_Landroid_view_View_ILandroid_view_animation_Interpolator_ == null)
				cb_oneShot_Landroid_view_View_ILandroid_view_animation_Interpolator_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIL_V) n_OneShot_Landroid_view_View_ILandroid_view_animation_Interpolator_);
			return cb_oneShot_Landroid_view_View_ILandroid_view_animation_Interpolator_;
		}

		/// <summary>
		/// Two object arguments arrive as handles. Each is wrapped with DoNotTransfer because the
		/// Java caller keeps ownership of both.
		/// </summary>
		static void n_OneShot_Landroid_view_View_ILandroid_view_animation_Interpolator_ (IntPtr jnienv, IntPtr native__this, IntPtr native_emiter, int numParticles, IntPtr native_interpolator)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var emiter = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_emiter, JniHandleOwnership.DoNotTransfer)!;
			// The interpolator is wrapped as the IInterpolator interface, so the managed override
			// receives an interface-typed value.
			var interpolator = global::Java.Lang.Object.GetObject<global::Android.Views.Animations.IInterpolator> (native_interpolator, JniHandleOwnership.DoNotTransfer)!;
			__this.OneShot (emiter, numParticles, interpolator);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='oneShot' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='android.view.animation.Interpolator']]"
		[Register ("oneShot", "(Landroid/view/View;ILandroid/view/animation/Interpolator;)V", "GetOneShot_Landroid_view_View_ILandroid_view_animation_Interpolator_Handler")]
		public virtual unsafe void OneShot (global::Android.Views.View? emiter, int numParticles, global::Android.Views.Animations.IInterpolator? interpolator)
		{
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (emiter == null ? IntPtr.Zero : ((global::Java.Lang.Object) emiter).Handle);
				__args [1] = new JniArgumentValue (numParticles);
				// Same cast rule as for the modifier: an IInterpolator implementation must derive
				// from Java.Lang.Object, or the cast throws InvalidCastException. null becomes a
				// zero handle.
				__args [2] = new JniArgumentValue (interpolator == null ? IntPtr.Zero : ((global::Java.Lang.Object) interpolator).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("oneShot.(Landroid/view/View;ILandroid/view/animation/Interpolator;)V", this, __args);
			} finally {
				// Both object arguments are kept alive inside the finally, so this also holds when
				// the Java call throws.
				global::System.GC.KeepAlive (emiter);
				global::System.GC.KeepAlive (interpolator);
			}
		}

		/// <summary>
		/// Cache for setAcceleration. Its PPFI_L shape marks float and int inputs and an object
		/// result.
		/// </summary>
		static Delegate? cb_setAcceleration_FI;
#pragma warning disable 0169
		static Delegate GetSetAcceleration_FIHandler ()
		{
			if (cb_setAcceleration_FI == null)
				cb_setAcceleration_FI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFI_L) n_SetAcceleration_FI);
			return cb_setAcceleration_FI;
		}

		/// <summary>
		/// Calls the managed SetAcceleration and converts the returned ParticleSystem into a new
		/// local reference for the Java caller.
		/// </summary>
		static IntPtr n_SetAcceleration_FI (IntPtr jnienv, IntPtr native__this, float acceleration, int angle)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SetAcceleration (acceleration, angle));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='setAcceleration' and count(parameter)=2 and parameter[1][@type='float'] and parameter[2][@type='int']]"
		[Register ("setAcceleration", "(FI)Lcom/solromex/leonids/ParticleSystem;", "GetSetAcceleration_FIHandler")]
		public virtual unsafe global::Com.Solromex.Leonids.ParticleSystem? SetAcceleration (float acceleration, int angle)
		{
			var __args = stackalloc JniArgumentValue [2];
			// acceleration is a float and angle an int, matching (FI). Nothing is converted here,
			// so the units are whatever the Java method expects.
			__args [0] = new JniArgumentValue (acceleration);
			__args [1] = new JniArgumentValue (angle);
			// One expression does the whole call: invoke, take the handle of the returned local
			// reference, and let GetObject own it through TransferLocalRef. No try/finally is
			// needed, since no argument holds a handle.
			return global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setAcceleration.(FI)Lcom/solromex/leonids/ParticleSystem;", this, __args)!.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cache for setAccelerationModuleAndAndAngleRange. It shares the FFII shape with
		/// setSpeedModuleAndAngleRange but not that method's delegate or cache.
		/// </summary>
		static Delegate? cb_setAccelerationModuleAndAndAngleRange_FFII;
#pragma warning disable 0169
		static Delegate GetSetAccelerationModuleAndAndAngleRange_FFIIHandler ()
		{
			if (cb_setAccelerationModuleAndAndAngleRange_FFII == null)
				cb_setAccelerationModuleAndAndAngleRange_FFII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFFII_L) n_SetAccelerationModuleAndAndAngleRange_FFII);
			return cb_setAccelerationModuleAndAndAngleRange_FFII;
		}

		/// <summary>
		/// The four bounds arrive as minimum and maximum acceleration, then minimum and maximum
		/// angle, and are forwarded unchanged.
		/// </summary>
		static IntPtr n_SetAccelerationModuleAndAndAngleRange_FFII (IntPtr jnienv, IntPtr native__this, float minAcceleration, float maxAcceleration, int minAngle, int maxAngle)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SetAccelerationModuleAndAndAngleRange (minAcceleration, maxAcceleration, minAngle, maxAngle));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='setAccelerationModuleAndAndAngleRange' and count(parameter)=4 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("setAccelerationModuleAndAndAngleRange", "(FFII)Lcom/solromex/leonids/ParticleSystem;", "GetSetAccelerationModuleAndAndAngleRange_FFIIHandler")]
		public virtual unsafe global::Com.Solromex.Leonids.ParticleSystem? SetAccelerationModuleAndAndAngleRange (float minAcceleration, float maxAcceleration, int minAngle, int maxAngle)
		{
			var __args = stackalloc JniArgumentValue [4];
			// The bounds are passed without ordering checks, so a minimum above its maximum
			// reaches Java as given.
			__args [0] = new JniArgumentValue (minAcceleration);
			__args [1] = new JniArgumentValue (maxAcceleration);
			__args [2] = new JniArgumentValue (minAngle);
			__args [3] = new JniArgumentValue (maxAngle);
			// Returns the Java result wrapped as a ParticleSystem, or null if Java returns null.
			return global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setAccelerationModuleAndAndAngleRange.(FFII)Lcom/solromex/leonids/ParticleSystem;", this, __args)!.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cache for the one-argument setFadeOut. Its long parameter gives the J in the PPJ_L
		/// shape.
		/// </summary>
		static Delegate? cb_setFadeOut_J;
#pragma warning disable 0169
		static Delegate GetSetFadeOut_JHandler ()
		{
			if (cb_setFadeOut_J == null)
				cb_setFadeOut_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_L) n_SetFadeOut_J);
			return cb_setFadeOut_J;
		}

		/// <summary>
		/// Forwards the long duration to the managed one-argument SetFadeOut and hands the result
		/// back to Java as a local reference.
		/// </summary>
		static IntPtr n_SetFadeOut_J (IntPtr jnienv, IntPtr native__this, long duration)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SetFadeOut (duration));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='setFadeOut' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setFadeOut", "(J)Lcom/solromex/leonids/ParticleSystem;", "GetSetFadeOut_JHandler")]
		public virtual unsafe global::Com.Solromex.Leonids.ParticleSystem? SetFadeOut (long duration)
		{
			var __args = stackalloc JniArgumentValue [1];
			// duration must stay a long to match (J). The wrapper attaches no unit to it.
			__args [0] = new JniArgumentValue (duration);
			return global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setFadeOut.(J)Lcom/solromex/leonids/ParticleSystem;", this, __args)!.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cache for setFadeOut with an interpolator. Its PPJL_L shape means a long and an object
		/// go in and an object comes out.
		/// </summary>
		static Delegate? cb_setFadeOut_JLandroid_view_animation_Interpolator_;
#pragma warning disable 0169
		static Delegate GetSetFadeOut_JLandroid_view_animation_Interpolator_Handler ()
		{
			if (cb_setFadeOut_JLandroid_view_animation_Interpolator_ == null)
				cb_setFadeOut_JLandroid_view_animation_Interpolator_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJL_L) n_SetFadeOut_JLandroid_view_animation_Interpolator_);
			return cb_setFadeOut_JLandroid_view_animation_Interpolator_;
		}

		/// <summary>
		/// milisecondsBeforeEnd arrives as a long, and the interpolator arrives as a handle that is
		/// wrapped without taking ownership.
		/// </summary>
		static IntPtr n_SetFadeOut_JLandroid_view_animation_Interpolator_ (IntPtr jnienv, IntPtr native__this, long milisecondsBeforeEnd, IntPtr native_interpolator)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var interpolator = global::Java.Lang.Object.GetObject<global::Android.Views.Animations.IInterpolator> (native_interpolator, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SetFadeOut (milisecondsBeforeEnd, interpolator));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='setFadeOut' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='android.view.animation.Interpolator']]"
		[Register ("setFadeOut", "(JLandroid/view/animation/Interpolator;)Lcom/solromex/leonids/ParticleSystem;", "GetSetFadeOut_JLandroid_view_animation_Interpolator_Handler")]
		public virtual unsafe global::Com.Solromex.Leonids.ParticleSystem? SetFadeOut (long milisecondsBeforeEnd, global::Android.Views.Animations.IInterpolator? interpolator)
		{
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (milisecondsBeforeEnd);
				// A null interpolator is sent as a zero handle; what Java does with null is not
				// decided here.
				__args [1] = new JniArgumentValue (interpolator == null ? IntPtr.Zero : ((global::Java.Lang.Object) interpolator).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setFadeOut.(JLandroid/view/animation/Interpolator;)Lcom/solromex/leonids/ParticleSystem;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the interpolator alive through the Java call, even if the call throws.
				global::System.GC.KeepAlive (interpolator);
			}
		}

		/// <summary>
		/// Cache for setInitialRotationRange, signature (II), which returns an object.
		/// </summary>
		static Delegate? cb_setInitialRotationRange_II;
#pragma warning disable 0169
		static Delegate GetSetInitialRotationRange_IIHandler ()
		{
			if (cb_setInitialRotationRange_II == null)
				cb_setInitialRotationRange_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_L) n_SetInitialRotationRange_II);
			return cb_setInitialRotationRange_II;
		}

		/// <summary>
		/// Passes minAngle and maxAngle, in order, to the managed override.
		/// </summary>
		static IntPtr n_SetInitialRotationRange_II (IntPtr jnienv, IntPtr native__this, int minAngle, int maxAngle)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SetInitialRotationRange (minAngle, maxAngle));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='setInitialRotationRange' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("setInitialRotationRange", "(II)Lcom/solromex/leonids/ParticleSystem;", "GetSetInitialRotationRange_IIHandler")]
		public virtual unsafe global::Com.Solromex.Leonids.ParticleSystem? SetInitialRotationRange (int minAngle, int maxAngle)
		{
			var __args = stackalloc JniArgumentValue [2];
			// minAngle and maxAngle fill slots 0 and 1 as plain ints. There is no range check, so
			// 90 and 0 reach Java exactly as 90 and 0.
			__args [0] = new JniArgumentValue (minAngle);
			__args [1] = new JniArgumentValue (maxAngle);
			return global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setInitialRotationRange.(II)Lcom/solromex/leonids/ParticleSystem;", this, __args)!.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cache for setParentViewGroup. It shares the PPL_L shape with addModifier.
		/// </summary>
		static Delegate? cb_setParentViewGroup_Landroid_view_ViewGroup_;
#pragma warning disable 0169
		static Delegate GetSetParentViewGroup_Landroid_view_ViewGroup_Handler ()
		{
			if (cb_setParentViewGroup_Landroid_view_ViewGroup_ == null)
				cb_setParentViewGroup_Landroid_view_ViewGroup_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetParentViewGroup_Landroid_view_ViewGroup_);
			return cb_setParentViewGroup_Landroid_view_ViewGroup_;
		}

		/// <summary>
		/// Wraps the ViewGroup handle and returns the managed result as a fresh local reference.
		/// </summary>
		static IntPtr n_SetParentViewGroup_Landroid_view_ViewGroup_ (IntPtr jnienv, IntPtr native__this, IntPtr native_viewGroup)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var viewGroup = global::Java.Lang.Object.GetObject<global::Android.Views.ViewGroup> (native_viewGroup, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SetParentViewGroup (viewGroup));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='setParentViewGroup' and count(parameter)=1 and parameter[1][@type='android.view.ViewGroup']]"
		[Register ("setParentViewGroup", "(Landroid/view/ViewGroup;)Lcom/solromex/leonids/ParticleSystem;", "GetSetParentViewGroup_Landroid_view_ViewGroup_Handler")]
		public virtual unsafe global::Com.Solromex.Leonids.ParticleSystem? SetParentViewGroup (global::Android.Views.ViewGroup? viewGroup)
		{
			try {
				var __args = stackalloc JniArgumentValue [1];
				// The view group's handle is borrowed for the call and kept alive in the finally
				// below. Java receives null when viewGroup is null.
				__args [0] = new JniArgumentValue (viewGroup == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewGroup).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setParentViewGroup.(Landroid/view/ViewGroup;)Lcom/solromex/leonids/ParticleSystem;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (viewGroup);
			}
		}

		/// <summary>
		/// Cache for setRotationSpeed: a single float goes in and an object comes out.
		/// </summary>
		static Delegate? cb_setRotationSpeed_F;
#pragma warning disable 0169
		static Delegate GetSetRotationSpeed_FHandler ()
		{
			if (cb_setRotationSpeed_F == null)
				cb_setRotationSpeed_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_L) n_SetRotationSpeed_F);
			return cb_setRotationSpeed_F;
		}

		/// <summary>
		/// Forwards rotationSpeed unchanged and converts the returned ParticleSystem for Java.
		/// </summary>
		static IntPtr n_SetRotationSpeed_F (IntPtr jnienv, IntPtr native__this, float rotationSpeed)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SetRotationSpeed (rotationSpeed));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='setRotationSpeed' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register ("setRotationSpeed", "(F)Lcom/solromex/leonids/ParticleSystem;", "GetSetRotationSpeed_FHandler")]
		public virtual unsafe global::Com.Solromex.Leonids.ParticleSystem? SetRotationSpeed (float rotationSpeed)
		{
			var __args = stackalloc JniArgumentValue [1];
			// One float slot for (F). The speed is neither scaled nor checked in managed code.
			__args [0] = new JniArgumentValue (rotationSpeed);
			return global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setRotationSpeed.(F)Lcom/solromex/leonids/ParticleSystem;", this, __args)!.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cache for setRotationSpeedRange (FF). It shares the PPFF_L shape with setScaleRange and
		/// setSpeedRange.
		/// </summary>
		static Delegate? cb_setRotationSpeedRange_FF;
#pragma warning disable 0169
		static Delegate GetSetRotationSpeedRange_FFHandler ()
		{
			if (cb_setRotationSpeedRange_FF == null)
				cb_setRotationSpeedRange_FF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFF_L) n_SetRotationSpeedRange_FF);
			return cb_setRotationSpeedRange_FF;
		}

		/// <summary>
		/// The minimum and maximum arrive in that order and are passed to the managed override
		/// unchanged.
		/// </summary>
		static IntPtr n_SetRotationSpeedRange_FF (IntPtr jnienv, IntPtr native__this, float minRotationSpeed, float maxRotationSpeed)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SetRotationSpeedRange (minRotationSpeed, maxRotationSpeed));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='setRotationSpeedRange' and count(parameter)=2 and parameter[1][@type='float'] and parameter[2][@type='float']]"
		[Register ("setRotationSpeedRange", "(FF)Lcom/solromex/leonids/ParticleSystem;", "GetSetRotationSpeedRange_FFHandler")]
		public virtual unsafe global::Com.Solromex.Leonids.ParticleSystem? SetRotationSpeedRange (float minRotationSpeed, float maxRotationSpeed)
		{
			var __args = stackalloc JniArgumentValue [2];
			// Slot 0 holds the minimum and slot 1 the maximum. Reversing them compiles but changes
			// the range Java receives.
			__args [0] = new JniArgumentValue (minRotationSpeed);
			__args [1] = new JniArgumentValue (maxRotationSpeed);
			return global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setRotationSpeedRange.(FF)Lcom/solromex/leonids/ParticleSystem;", this, __args)!.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cache for setScaleRange, using the same two-float shape as the other range setters.
		/// </summary>
		static Delegate? cb_setScaleRange_FF;
#pragma warning disable 0169
		static Delegate GetSetScaleRange_FFHandler ()
		{
			if (cb_setScaleRange_FF == null)
				cb_setScaleRange_FF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFF_L) n_SetScaleRange_FF);
			return cb_setScaleRange_FF;
		}

		/// <summary>
		/// Forwards minScale and maxScale in order to the managed SetScaleRange.
		/// </summary>
		static IntPtr n_SetScaleRange_FF (IntPtr jnienv, IntPtr native__this, float minScale, float maxScale)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SetScaleRange (minScale, maxScale));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='setScaleRange' and count(parameter)=2 and parameter[1][@type='float'] and parameter[2][@type='float']]"
		[Register ("setScaleRange", "(FF)Lcom/solromex/leonids/ParticleSystem;", "GetSetScaleRange_FFHandler")]
		public virtual unsafe global::Com.Solromex.Leonids.ParticleSystem? SetScaleRange (float minScale, float maxScale)
		{
			var __args = stackalloc JniArgumentValue [2];
			// Scales go as floats, so 0.5 and 1.5 arrive in Java as exactly those values, with no
			// clamping here.
			__args [0] = new JniArgumentValue (minScale);
			__args [1] = new JniArgumentValue (maxScale);
			return global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setScaleRange.(FF)Lcom/solromex/leonids/ParticleSystem;", this, __args)!.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cache for setSpeedByComponentsRange, the only four-float callback in this class.
		/// </summary>
		static Delegate? cb_setSpeedByComponentsRange_FFFF;
#pragma warning disable 0169
		static Delegate GetSetSpeedByComponentsRange_FFFFHandler ()
		{
			if (cb_setSpeedByComponentsRange_FFFF == null)
				cb_setSpeedByComponentsRange_FFFF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFFFF_L) n_SetSpeedByComponentsRange_FFFF);
			return cb_setSpeedByComponentsRange_FFFF;
		}

		/// <summary>
		/// The four floats arrive as minimum and maximum for X, then minimum and maximum for Y.
		/// They are grouped by axis, not by bound.
		/// </summary>
		static IntPtr n_SetSpeedByComponentsRange_FFFF (IntPtr jnienv, IntPtr native__this, float speedMinX, float speedMaxX, float speedMinY, float speedMaxY)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SetSpeedByComponentsRange (speedMinX, speedMaxX, speedMinY, speedMaxY));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='setSpeedByComponentsRange' and count(parameter)=4 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='float'] and parameter[4][@type='float']]"
		[Register ("setSpeedByComponentsRange", "(FFFF)Lcom/solromex/leonids/ParticleSystem;", "GetSetSpeedByComponentsRange_FFFFHandler")]
		public virtual unsafe global::Com.Solromex.Leonids.ParticleSystem? SetSpeedByComponentsRange (float speedMinX, float speedMaxX, float speedMinY, float speedMaxY)
		{
			var __args = stackalloc JniArgumentValue [4];
			// Slot order is speedMinX, speedMaxX, speedMinY, speedMaxY. All four are floats, so a
			// mix-up such as putting the X values in the Y slots compiles without warning.
			__args [0] = new JniArgumentValue (speedMinX);
			__args [1] = new JniArgumentValue (speedMaxX);
			__args [2] = new JniArgumentValue (speedMinY);
			__args [3] = new JniArgumentValue (speedMaxY);
			return global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setSpeedByComponentsRange.(FFFF)Lcom/solromex/leonids/ParticleSystem;", this, __args)!.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cache for setSpeedModuleAndAngleRange. Its FFII shape matches the acceleration range
		/// setter, but the two keep separate caches and callbacks.
		/// </summary>
		static Delegate? cb_setSpeedModuleAndAngleRange_FFII;
#pragma warning disable 0169
		static Delegate GetSetSpeedModuleAndAngleRange_FFIIHandler ()
		{
			if (cb_setSpeedModuleAndAngleRange_FFII == null)
				cb_setSpeedModuleAndAngleRange_FFII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFFII_L) n_SetSpeedModuleAndAngleRange_FFII);
			return cb_setSpeedModuleAndAngleRange_FFII;
		}

		/// <summary>
		/// Forwards speedMin, speedMax, minAngle and maxAngle, in that order.
		/// </summary>
		static IntPtr n_SetSpeedModuleAndAngleRange_FFII (IntPtr jnienv, IntPtr native__this, float speedMin, float speedMax, int minAngle, int maxAngle)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SetSpeedModuleAndAngleRange (speedMin, speedMax, minAngle, maxAngle));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='setSpeedModuleAndAngleRange' and count(parameter)=4 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("setSpeedModuleAndAngleRange", "(FFII)Lcom/solromex/leonids/ParticleSystem;", "GetSetSpeedModuleAndAngleRange_FFIIHandler")]
		public virtual unsafe global::Com.Solromex.Leonids.ParticleSystem? SetSpeedModuleAndAngleRange (float speedMin, float speedMax, int minAngle, int maxAngle)
		{
			var __args = stackalloc JniArgumentValue [4];
			// Speeds are floats and angles are ints, matching (FFII). Passing the angles as floats
			// would need a different signature string.
			__args [0] = new JniArgumentValue (speedMin);
			__args [1] = new JniArgumentValue (speedMax);
			__args [2] = new JniArgumentValue (minAngle);
			__args [3] = new JniArgumentValue (maxAngle);
			return global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setSpeedModuleAndAngleRange.(FFII)Lcom/solromex/leonids/ParticleSystem;", this, __args)!.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cache for setSpeedRange, with the two-float PPFF_L shape.
		/// </summary>
		static Delegate? cb_setSpeedRange_FF;
#pragma warning disable 0169
		static Delegate GetSetSpeedRange_FFHandler ()
		{
			if (cb_setSpeedRange_FF == null)
				cb_setSpeedRange_FF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFF_L) n_SetSpeedRange_FF);
			return cb_setSpeedRange_FF;
		}

		/// <summary>
		/// Forwards speedMin and speedMax in order and hands the result back to Java as a local
		/// reference.
		/// </summary>
		static IntPtr n_SetSpeedRange_FF (IntPtr jnienv, IntPtr native__this, float speedMin, float speedMax)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SetSpeedRange (speedMin, speedMax));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='setSpeedRange' and count(parameter)=2 and parameter[1][@type='float'] and parameter[2][@type='float']]"
		[Register ("setSpeedRange", "(FF)Lcom/solromex/leonids/ParticleSystem;", "GetSetSpeedRange_FFHandler")]
		public virtual unsafe global::Com.Solromex.Leonids.ParticleSystem? SetSpeedRange (float speedMin, float speedMax)
		{
			var __args = stackalloc JniArgumentValue [2];
			// Passes only the two speed bounds; unlike setSpeedModuleAndAngleRange, no angle is
			// sent.
			__args [0] = new JniArgumentValue (speedMin);
			__args [1] = new JniArgumentValue (speedMax);
			return global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setSpeedRange.(FF)Lcom/solromex/leonids/ParticleSystem;", this, __args)!.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cache for setStartTime (I), which returns an object.
		/// </summary>
		static Delegate? cb_setStartTime_I;
#pragma warning disable 0169
		static Delegate GetSetStartTime_IHandler ()
		{
			if (cb_setStartTime_I == null)
				cb_setStartTime_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_SetStartTime_I);
			return cb_setStartTime_I;
		}

		/// <summary>
		/// Forwards the int time unchanged to the managed override.
		/// </summary>
		static IntPtr n_SetStartTime_I (IntPtr jnienv, IntPtr native__this, int time)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SetStartTime (time));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='setStartTime' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setStartTime", "(I)Lcom/solromex/leonids/ParticleSystem;", "GetSetStartTime_IHandler")]
		public virtual unsafe global::Com.Solromex.Leonids.ParticleSystem? SetStartTime (int time)
		{
			var __args = stackalloc JniArgumentValue [1];
			// time is an int here, unlike timeToLive and the fade durations, which are longs. It
			// must stay an int to match (I).
			__args [0] = new JniArgumentValue (time);
			return global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setStartTime.(I)Lcom/solromex/leonids/ParticleSystem;", this, __args)!.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cache for stopEmitting. Like cancel, it uses the argumentless PP_V shape.
		/// </summary>
		static Delegate? cb_stopEmitting;
#pragma warning disable 0169
		static Delegate GetStopEmittingHandler ()
		{
			if (cb_stopEmitting == null)
				cb_stopEmitting = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_StopEmitting);
			return cb_stopEmitting;
		}

		/// <summary>
		/// Lets a Java call to stopEmitting reach a managed override through the virtual
		/// StopEmitting.
		/// </summary>
		static void n_StopEmitting (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StopEmitting ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='stopEmitting' and count(parameter)=0]"
		[Register ("stopEmitting", "()V", "GetStopEmittingHandler")]
		public virtual unsafe void StopEmitting ()
		{
			// Takes no arguments, so null replaces the argument block, and the call returns
			// nothing to convert.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("stopEmitting.()V", this, null);
		}

		/// <summary>
		/// Cache for updateEmitPoint (II). It returns nothing, hence PPII_V rather than the PPII_L
		/// used by setInitialRotationRange.
		/// </summary>
		static Delegate? cb_updateEmitPoint_II;
#pragma warning disable 0169
		static Delegate GetUpdateEmitPoint_IIHandler ()
		{
			if (cb_updateEmitPoint_II == null)
				cb_updateEmitPoint_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_V) n_UpdateEmitPoint_II);
			return cb_updateEmitPoint_II;
		}

		/// <summary>
		/// Forwards emitterX and emitterY, in that order, to the managed override.
		/// </summary>
		static void n_UpdateEmitPoint_II (IntPtr jnienv, IntPtr native__this, int emitterX, int emitterY)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Solromex.Leonids.ParticleSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.UpdateEmitPoint (emitterX, emitterY);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.solromex.leonids']/class[@name='ParticleSystem']/method[@name='updateEmitPoint' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("updateEmitPoint", "(II)V", "GetUpdateEmitPoint_IIHandler")]
		public virtual unsafe void UpdateEmitPoint (int emitterX, int emitterY)
		{
			// Two int slots for the new point. Nothing is stored on the managed side, so each call
			// issues exactly one Java call.
			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (emitterX);
			__args [1] = new JniArgumentValue (emitterY);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("updateEmitPoint.(II)V", this, __args);
		}

	}
}
