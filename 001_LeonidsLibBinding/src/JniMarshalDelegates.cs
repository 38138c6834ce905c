// Generated-binding piece: the marshal delegate types the ParticleSystem handlers cast to (PP: JNI env, instance; then parameters _ return).
using System;

delegate void _JniMarshal_PP_V(IntPtr jnienv, IntPtr instance);
/// <summary>
/// This is the only delegate here that returns a primitive; each L return hands back a Java object
/// handle.
/// </summary>
delegate float _JniMarshal_PPF_F(IntPtr jnienv, IntPtr instance, float p0);
delegate IntPtr _JniMarshal_PPF_L(IntPtr jnienv, IntPtr instance, float p0);
/// <summary>
/// Fits setSpeedRange, whose signature (FF) returns a ParticleSystem handle, as the binding tests
/// check.
/// </summary>
delegate IntPtr _JniMarshal_PPFF_L(IntPtr jnienv, IntPtr instance, float p0, float p1);
delegate IntPtr _JniMarshal_PPFFFF_L(IntPtr jnienv, IntPtr instance, float p0, float p1, float p2, float p3);
delegate IntPtr _JniMarshal_PPFFII_L(IntPtr jnienv, IntPtr instance, float p0, float p1, int p2, int p3);
delegate IntPtr _JniMarshal_PPFI_L(IntPtr jnienv, IntPtr instance, float p0, int p1);
delegate IntPtr _JniMarshal_PPI_L(IntPtr jnienv, IntPtr instance, int p0);
delegate IntPtr _JniMarshal_PPII_L(IntPtr jnienv, IntPtr instance, int p0, int p1);
delegate void _JniMarshal_PPII_V(IntPtr jnienv, IntPtr instance, int p0, int p1);
delegate void _JniMarshal_PPIII_V(IntPtr jnienv, IntPtr instance, int p0, int p1, int p2);
delegate void _JniMarshal_PPIIII_V(IntPtr jnienv, IntPtr instance, int p0, int p1, int p2, int p3);
/// <summary>
/// J maps to a C# long, so a Java long parameter arrives as 64 bits.
/// </summary>
delegate IntPtr _JniMarshal_PPJ_L(IntPtr jnienv, IntPtr instance, long p0);
delegate IntPtr _JniMarshal_PPJL_L(IntPtr jnienv, IntPtr instance, long p0, IntPtr p1);
delegate IntPtr _JniMarshal_PPL_L(IntPtr jnienv, IntPtr instance, IntPtr p0);
/// <summary>
/// Fits oneShot, which takes a View handle and an int count and returns nothing, matching its
/// signature (Landroid/view/View;I)V.
/// </summary>
delegate void _JniMarshal_PPLI_V(IntPtr jnienv, IntPtr instance, IntPtr p0, int p1);
delegate void _JniMarshal_PPLII_V(IntPtr jnienv, IntPtr instance, IntPtr p0, int p1, int p2);
delegate void _JniMarshal_PPLIII_V(IntPtr jnienv, IntPtr instance, IntPtr p0, int p1, int p2, int p3);
delegate void _JniMarshal_PPLIL_V(IntPtr jnienv, IntPtr instance, IntPtr p0, int p1, IntPtr p2);
