// Stand-in for the aspects of the FernandoVM.XPrevail prevalence framework, which no registry serves:
// the engine's proxies tell each registered aspect of each call.
using System;
using System.IO;
using System.Reflection;

namespace FernandoVM.XPrevail.Aspects {
	public interface IAspect {
		void BeforeCall(MethodBase AMethod, object[] AArgs);
		void AfterCall(MethodBase AMethod, object[] AArgs);
	}
}

namespace FernandoVM.XPrevail.Aspects.Impl {
	[AttributeUsage(AttributeTargets.Method)]
	public class MethodTraceAttribute : Attribute {
	}

	/// <summary>
	/// Writes a line when a method marked MethodTrace is entered and one when it is left, to the
	/// writer given, or to Console.Out when that is null.
	/// </summary>
	public class TraceAspect : IAspect {
		private TextWriter FWriter;
		private bool FShowArguments;
		public TraceAspect(TextWriter AWriter, bool AShowArguments) {
			FWriter = AWriter;
			FShowArguments = AShowArguments;
		}
		public void BeforeCall(MethodBase AMethod, object[] AArgs) {
			Trace("Entering", AMethod, FShowArguments ? "(" + string.Join(", ", AArgs) + ")" : "");
		}
		public void AfterCall(MethodBase AMethod, object[] AArgs) {
			Trace("Leaving", AMethod, "");
		}
		private void Trace(string AWhat, MethodBase AMethod, string AArguments) {
			if (Attribute.IsDefined(AMethod, typeof(MethodTraceAttribute)))
				(FWriter != null ? FWriter : Console.Out).WriteLine("TRACE: {0} {1}.{2}{3}", AWhat, AMethod.DeclaringType.Name, AMethod.Name, AArguments);
		}
	}
}
