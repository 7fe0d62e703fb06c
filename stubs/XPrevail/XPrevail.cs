// Stand-in for the FernandoVM.XPrevail prevalence framework, which no registry serves: the attributes,
// interfaces and factory that ObjectApp names, with only the members that it calls.
using System;
using FernandoVM.XPrevail.Engines;

namespace FernandoVM.XPrevail {
	/// <summary>
	/// Names a class by a fixed ID, so that the journal and the snapshots can find it again.
	/// </summary>
	public abstract class ClassIDAttribute : Attribute {
		private string FClassID;
		protected ClassIDAttribute(string AClassID) {
			FClassID = AClassID;
		}
		public string ClassID { get { return FClassID; } }
		internal static string Of(Type AType, Type AAttribute) {
			ClassIDAttribute M_Attribute = (ClassIDAttribute)Attribute.GetCustomAttribute(AType, AAttribute);
			return M_Attribute == null ? null : M_Attribute.ClassID;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class PrevalentSystemClassIDAttribute : ClassIDAttribute {
		public PrevalentSystemClassIDAttribute(string AClassID) : base(AClassID) {
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class BusinessObjectClassIDAttribute : ClassIDAttribute {
		public BusinessObjectClassIDAttribute(string AClassID) : base(AClassID) {
		}
	}

	/// <summary>
	/// A call of the method is journaled before it runs, and replayed at the next start.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class OperationAttribute : Attribute {
	}

	/// <summary>
	/// A business object that the method returns is handed out behind a proxy of its own.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class BusinessObjectExportAttribute : Attribute {
	}

	/// <summary>
	/// Exported business objects passed to the method are replaced by the real ones.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class RealBusinessObjectRecoveryAttribute : Attribute {
	}

	public interface IObjectID {
		string ObjectID();
	}

	public interface IXPrevail {
	}

	public class XPrevailFactory {
		public ExtremePrevalenceEngine NewExtremePrevalenceEngine(Type[] ASystems, string ADirectory) {
			return new MultiSystemsPrevalenceEngine(ASystems, ADirectory);
		}
	}

	public class XPrevailServices {
		public static readonly XPrevailFactory Factory = new XPrevailFactory();
	}
}
