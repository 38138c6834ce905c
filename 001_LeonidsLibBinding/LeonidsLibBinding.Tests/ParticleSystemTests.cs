/*
 * Checks that the ParticleSystem binding forwards its constructor and method calls to the Java VM.
 * Each call is recorded in JavaVm.Calls with its class, member name, JNI signature and arguments,
 * and AssertCall compares one record with the expected values.
 */
using System;
using Android.App;
using Android.Views;
using Com.Solromex.Leonids;
using Java.Interop;
using Xunit;

namespace LeonidsLibBinding.Tests
{
    public class ParticleSystemTests
    {
        const string ParticleSystemClass = "com/solromex/leonids/ParticleSystem";

        [Fact]
        public void CallsReachTheJavaVmWithTheirSignatureAndArguments()
        {
            var activity = new Activity();
            var view = new View();
            // Clears the calls recorded by earlier tests, so the collection below sees only these
            // three, in call order.
            JavaVm.Calls.Clear();

            var particles = new ParticleSystem(activity, 50, 7, 800L);
            Assert.Null(particles.SetSpeedRange(0.1f, 0.25f));
            particles.OneShot(view, 30);

            Assert.NotEqual(IntPtr.Zero, particles.Handle);
            Assert.Collection(JavaVm.Calls,
                c => AssertCall(c, "<init>", "(Landroid/app/Activity;IIJ)V", activity, 50, 7, 800L),
                c => AssertCall(c, "setSpeedRange", "(FF)Lcom/solromex/leonids/ParticleSystem;", 0.1f, 0.25f),
                c => AssertCall(c, "oneShot", "(Landroid/view/View;I)V", view, 30));
            // The record's text shows an object argument as its Java class and hexadecimal handle,
            // and shows a long without a suffix.
            Assert.EndsWith($"(android/app/Activity@0x{activity.Handle:x}, 50, 7, 800)", JavaVm.Calls[0].ToString());
        }

        static void AssertCall(JavaCall call, string member, string signature, params object[] args)
        {
            Assert.Equal((ParticleSystemClass, member, signature), (call.Class, call.Member, call.Signature));
            Assert.Equal(args, call.Args);
        }
    }
}
