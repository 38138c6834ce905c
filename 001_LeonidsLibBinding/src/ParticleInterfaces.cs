/*
 * Declares C# interfaces for two Java callback interfaces: one prepares a particle using a Java
 * random source, the other updates a particle given a long value. Register attributes tie each
 * interface and method to its Java name, JNI signature and an invoker type that bridges calls.
 */
using System;
using Android.Runtime;

namespace Com.Solromex.Leonids.Initializers {
	[Register ("com/solromex/leonids/initializers/ParticleInitializer", "", "Com.Solromex.Leonids.Initializers.IParticleInitializerInvoker")]
	public interface IParticleInitializer : IJavaObject {
		
		/// <summary>
		/// The signature takes a Particle and a java.util.Random and returns void. The connector
		/// names the handler getter on the invoker type in the LeonidsLibBinding assembly.
		/// </summary>
		[Register ("initParticle", "(Lcom/solromex/leonids/Particle;Ljava/util/Random;)V", "GetInitParticle_Lcom_solromex_leonids_Particle_Ljava_util_Random_Handler:Com.Solromex.Leonids.Initializers.IParticleInitializerInvoker, LeonidsLibBinding")]
		void InitParticle (global::Com.Solromex.Leonids.Particle p0, global::Java.Util.Random p1);
		
	}
}

namespace Com.Solromex.Leonids.Modifiers {
	
	[Register ("com/solromex/leonids/modifiers/ParticleModifier", "", "Com.Solromex.Leonids.Modifiers.IParticleModifierInvoker")]
	public interface IParticleModifier : IJavaObject {
		
		/// <summary>
		/// J in the signature is a Java long, matching the C# long parameter. Both must change
		/// together or the JNI method lookup fails.
		/// </summary>
		[Register ("apply", "(Lcom/solromex/leonids/Particle;J)V", "GetApply_Lcom_solromex_leonids_Particle_JHandler:Com.Solromex.Leonids.Modifiers.IParticleModifierInvoker, LeonidsLibBinding")]
		void Apply (global::Com.Solromex.Leonids.Particle p0, long p1);
		
	}
}
