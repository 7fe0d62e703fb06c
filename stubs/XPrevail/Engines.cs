// Stand-in for the engines of the FernandoVM.XPrevail prevalence framework, which no registry serves:
// it hosts prevalent systems behind proxies, journals their operations in a directory, takes
// snapshots, and recovers the last snapshot and the journal after it at the next start.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization.Formatters.Binary;
using FernandoVM.XPrevail.Aspects;

namespace FernandoVM.XPrevail.Engines {
	public interface IBusinessObjectFromID {
		object BusinessObjectFromID(string BOClassID, string ObjectID);
	}

	public abstract class ExtremePrevalenceEngine {
	}

	/// <summary>
	/// Files in the directory are numbered: snapshot N holds the state before journal N, and a
	/// snapshot starts the next number.
	/// </summary>
	public class MultiSystemsPrevalenceEngine : ExtremePrevalenceEngine {
		private string FDirectory;
		private long FNumber;
		private BinaryFormatter FFormatter = new BinaryFormatter();
		internal Hashtable FSystems = new Hashtable();
		internal ArrayList FAspects = new ArrayList();
		public MultiSystemsPrevalenceEngine(Type[] ASystems, string ADirectory) {
			FDirectory = ADirectory;
			Directory.CreateDirectory(ADirectory);
			foreach (Type M_Type in ASystems)
				FSystems[ClassIDAttribute.Of(M_Type, typeof(PrevalentSystemClassIDAttribute))] = Activator.CreateInstance(M_Type);
			string[] M_Snapshots = Directory.GetFiles(ADirectory, "*.snapshot");
			Array.Sort(M_Snapshots);
			if (M_Snapshots.Length > 0) {
				FNumber = Number(M_Snapshots[M_Snapshots.Length - 1]);
				using (FileStream M_Stream = File.OpenRead(FileName(".snapshot")))
					foreach (DictionaryEntry M_System in (Hashtable)FFormatter.Deserialize(M_Stream))
						FSystems[M_System.Key] = M_System.Value;
			}
			string[] M_Journals = Directory.GetFiles(ADirectory, "*.journal");
			Array.Sort(M_Journals);
			foreach (string M_Journal in M_Journals)
				if (Number(M_Journal) >= FNumber) {
					FNumber = Number(M_Journal);
					using (FileStream M_Stream = File.OpenRead(M_Journal))
						while (M_Stream.Position < M_Stream.Length)
							((JournalEntry)FFormatter.Deserialize(M_Stream)).Run(this);
				}
		}
		private static long Number(string AFileName) {
			return long.Parse(Path.GetFileNameWithoutExtension(AFileName));
		}
		private string FileName(string AExtension) {
			return Path.Combine(FDirectory, FNumber.ToString("D10") + AExtension);
		}
		internal void Append(JournalEntry AEntry) {
			using (FileStream M_Stream = new FileStream(FileName(".journal"), FileMode.Append)) {
				FFormatter.Serialize(M_Stream, AEntry);
				M_Stream.Flush(true);
			}
		}
		public object PrevalentSystems(Type ASystemType) {
			string M_ID = ClassIDAttribute.Of(ASystemType, typeof(PrevalentSystemClassIDAttribute));
			return new PrevalenceProxy(this, M_ID, FSystems[M_ID], new BusinessObjectReference(null, null)).GetTransparentProxy();
		}
		public void RegisterAspect(IAspect AAspect) {
			FAspects.Add(AAspect);
		}
		/// <summary>
		/// Writes all systems to a new snapshot; the operations after it go to a new, empty journal.
		/// </summary>
		public void TakeSnapshot() {
			FNumber = FNumber + 1;
			using (FileStream M_Stream = File.Create(FileName(".snapshot")))
				FFormatter.Serialize(M_Stream, FSystems);
		}
	}

	/// <summary>
	/// Finds a business object of a system by its class ID and object ID; with no class ID, the
	/// system itself.
	/// </summary>
	[Serializable]
	internal class BusinessObjectReference {
		private string FClassID;
		private string FObjectID;
		internal BusinessObjectReference(string AClassID, string AObjectID) {
			FClassID = AClassID;
			FObjectID = AObjectID;
		}
		internal bool IsSystem { get { return FClassID == null; } }
		internal object Resolve(object ASystem) {
			return IsSystem ? ASystem : ((IBusinessObjectFromID)ASystem).BusinessObjectFromID(FClassID, FObjectID);
		}
	}

	[Serializable]
	internal class JournalEntry {
		private string FSystemID;
		private BusinessObjectReference FTarget;
		private MethodBase FMethod;
		private object[] FArgs;
		internal JournalEntry(string ASystemID, BusinessObjectReference ATarget, MethodBase AMethod, object[] AArgs) {
			FSystemID = ASystemID;
			FTarget = ATarget;
			FMethod = AMethod;
			FArgs = AArgs;
		}
		/// <summary>
		/// Runs the call on the real objects: the target and each referenced argument are found again
		/// through the system.
		/// </summary>
		internal object Run(MultiSystemsPrevalenceEngine AEngine) {
			object M_System = AEngine.FSystems[FSystemID];
			object[] M_Args = (object[])FArgs.Clone();
			for (int M_I = 0; M_I < M_Args.Length; M_I++)
				if (M_Args[M_I] is BusinessObjectReference)
					M_Args[M_I] = ((BusinessObjectReference)M_Args[M_I]).Resolve(M_System);
			return FMethod.Invoke(FTarget.Resolve(M_System), M_Args);
		}
	}

	/// <summary>
	/// Stands for a system or one of its business objects: journals operations and property sets on
	/// business objects, recovers and exports business objects, and tells the aspects of each call.
	/// </summary>
	internal class PrevalenceProxy : RealProxy {
		private MultiSystemsPrevalenceEngine FEngine;
		private string FSystemID;
		private object FTarget;
		private BusinessObjectReference FReference;
		internal PrevalenceProxy(MultiSystemsPrevalenceEngine AEngine, string ASystemID, object ATarget, BusinessObjectReference AReference) : base(ATarget.GetType()) {
			FEngine = AEngine;
			FSystemID = ASystemID;
			FTarget = ATarget;
			FReference = AReference;
		}
		public override IMessage Invoke(IMessage AMessage) {
			IMethodCallMessage M_Call = (IMethodCallMessage)AMessage;
			MethodBase M_Method = M_Call.MethodBase;
			object[] M_Args = M_Call.Args;
			bool M_Recover = Attribute.IsDefined(M_Method, typeof(RealBusinessObjectRecoveryAttribute));
			bool M_Journal = Attribute.IsDefined(M_Method, typeof(OperationAttribute)) || (!FReference.IsSystem && M_Method.Name.StartsWith("set_"));
			if (M_Recover)
				for (int M_I = 0; M_I < M_Args.Length; M_I++)
					if (RemotingServices.IsTransparentProxy(M_Args[M_I]) && RemotingServices.GetRealProxy(M_Args[M_I]) is PrevalenceProxy)
						M_Args[M_I] = ((PrevalenceProxy)RemotingServices.GetRealProxy(M_Args[M_I])).FReference;
			JournalEntry M_Entry = new JournalEntry(FSystemID, FReference, M_Method, M_Args);
			IMessage M_Return;
			foreach (IAspect M_Aspect in FEngine.FAspects)
				M_Aspect.BeforeCall(M_Method, M_Args);
			try {
				if (M_Journal)
					FEngine.Append(M_Entry);
				object M_Result = M_Journal || M_Recover ? M_Entry.Run(FEngine) : M_Method.Invoke(FTarget, M_Args);
				string M_ClassID = M_Result is IObjectID && Attribute.IsDefined(M_Method, typeof(BusinessObjectExportAttribute)) ? ClassIDAttribute.Of(M_Result.GetType(), typeof(BusinessObjectClassIDAttribute)) : null;
				if (M_ClassID != null)
					M_Result = new PrevalenceProxy(FEngine, FSystemID, M_Result, new BusinessObjectReference(M_ClassID, ((IObjectID)M_Result).ObjectID())).GetTransparentProxy();
				M_Return = new ReturnMessage(M_Result, null, 0, M_Call.LogicalCallContext, M_Call);
			}
			catch (TargetInvocationException E) {
				M_Return = new ReturnMessage(E.InnerException, M_Call);
			}
			foreach (IAspect M_Aspect in FEngine.FAspects)
				M_Aspect.AfterCall(M_Method, M_Args);
			return M_Return;
		}
	}
}
