/*
 * Gives ordinary .NET classes class-level operations through metaclass objects: class name, parent
 * class, inheritance test, lookup of methods and fields by name, freeing, and message dispatch.
 * Each class has a nested Meta class derived from _TClass that holds the class's type handle, a
 * singleton Instance and a virtual Create factory. TAliasTypeBase, TMethodMap and TFinalObject
 * forward their instance and static members to TObjectHelper, passing this or their metaclass as
 * Self. Dispatch finds handlers by message ID in TMethodMap tables, which are cached per type in
 * the shared Unit.MethodMaps hashtable. Static constructors run Unit's class constructor, either
 * directly or, for a Meta class, through the class it describes.
 */
using System;
using System.Runtime.InteropServices;

namespace Borland.Delphi.System {
	/// <summary>
	/// Records the type that a member declared as `_TClass` stands for. For example, TMethodMap.ClassType
	/// returns `_TClass` but is tagged with TClass.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public class TAliasTypeAttribute : Attribute {
		private Type FAliasType;
		public TAliasTypeAttribute(Type AAliasType) {
			FAliasType = AAliasType;
		}
		[global::System.ComponentModel.Browsable(false)]
		public Type AliasType { get { return FAliasType; } }
		[CLSCompliant(false), ComVisible(false)]
		public class MetaTAliasTypeAttribute : _TClass {
			/// <summary>
			/// Set once by the static constructor, before the described class's own static
			/// constructor is forced to run.
			/// </summary>
			public static TAliasTypeAttribute.MetaTAliasTypeAttribute Instance;
			public MetaTAliasTypeAttribute() {
				FInstanceTypeHandle = typeof(TAliasTypeAttribute).TypeHandle;
			}
			static MetaTAliasTypeAttribute() {
				Instance = new TAliasTypeAttribute.MetaTAliasTypeAttribute();
				global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TAliasTypeAttribute).TypeHandle);
			}
			public virtual object Create(Type AAliasType) {
				return new TAliasTypeAttribute(AAliasType);
			}
		}
		static TAliasTypeAttribute() {
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
		}
	}
	public class TClass : TAliasTypeBase {
		/// <summary>
		/// TClass only marks an alias. At run time the type it stands for is `_TClass`.
		/// </summary>
		public Type GetOriginalType() {
			return typeof(_TClass);
		}
	}
	/// <summary>
	/// The metaclass: one instance stands for one class, and each nested Meta class derives from it.
	/// </summary>
	[CLSCompliant(false), ComVisible(false)]
	public class _TClass {
		/// <summary>
		/// Handle of the class this metaclass describes. The parameterless constructor leaves it at
		/// its default until a Meta subclass constructor or SetInstanceType assigns it.
		/// </summary>
		protected RuntimeTypeHandle FInstanceTypeHandle;
		public _TClass() {
		}
		public _TClass(RuntimeTypeHandle ATypeHandle) {
			FInstanceTypeHandle = ATypeHandle;
		}
		/// <summary>
		/// Repoints an existing metaclass at another type, so later InstanceType, ClassParent and
		/// TObjectHelper calls on it work on the new type.
		/// </summary>
		public void SetInstanceType(RuntimeTypeHandle ATypeHandle) {
			FInstanceTypeHandle = ATypeHandle;
		}
		public Type InstanceType() {
			return Type.GetTypeFromHandle(FInstanceTypeHandle);
		}
		/// <summary>
		/// The metaclass of the instance type's base type, or null for object.
		/// </summary>
		public _TClass ClassParent() {
			// One step up the hierarchy. For the metaclass of TFinalObject, BaseType is object, so
			// the result is whatever Unit.TypeToMeta gives for object's handle. Interface types
			// also have no BaseType and give null.
			Type M_Parent = InstanceType().BaseType;
			if (M_Parent == null)
				return null;
			return Unit.TypeToMeta(M_Parent.TypeHandle);
		}
	}
	/// <summary>
	/// Instance members pass this and static members take the metaclass as Self, so
	/// TAliasTypeBase.ClassName(TAliasTypeBase.MetaTAliasTypeBase.Instance) gives "TAliasTypeBase"
	/// unless the Unit.VCLGetClassName hook renames it.
	/// </summary>
	public class TAliasTypeBase {
		static TAliasTypeBase() {
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
		}
		public void Free() {
			TObjectHelper.Free(this);
		}
		public _TClass ClassType() {
			return TObjectHelper.ClassType(this);
		}
		public static string ClassName(MetaTAliasTypeBase Self) {
			return TObjectHelper.ClassName(Self);
		}
		public static bool ClassNameIs(MetaTAliasTypeBase Self, [In] string Name) {
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		public static _TClass ClassParent(MetaTAliasTypeBase Self) {
			return TObjectHelper.ClassParent(Self);
		}
		public static Type ClassInfo(MetaTAliasTypeBase Self) {
			return TObjectHelper.ClassInfo(Self);
		}
		public static bool InheritsFrom(MetaTAliasTypeBase Self, _TClass AClass) {
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		public static global::System.Reflection.MemberInfo MethodAddress(MetaTAliasTypeBase Self, [In] string AName) {
			return TObjectHelper.MethodAddress(Self, AName);
		}
		public static string MethodName(MetaTAliasTypeBase Self, global::System.Reflection.MemberInfo ACode) {
			return TObjectHelper.MethodName(Self, ACode);
		}
		public object FieldAddress([In] string AName) {
			return TObjectHelper.FieldAddress(this, AName);
		}
		public void Dispatch(ref object Message) {
			TObjectHelper.Dispatch(this, ref Message);
		}
		[CLSCompliant(false), ComVisible(false)]
		public class MetaTAliasTypeBase : _TClass {
			public static TAliasTypeBase.MetaTAliasTypeBase Instance;
			public MetaTAliasTypeBase() {
				FInstanceTypeHandle = typeof(TAliasTypeBase).TypeHandle;
			}
			static MetaTAliasTypeBase() {
				Instance = new TAliasTypeBase.MetaTAliasTypeBase();
				global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TAliasTypeBase).TypeHandle);
			}
			public virtual object Create() {
				return new TAliasTypeBase();
			}
		}
	}
	[ComVisible(false), CLSCompliant(false)]
	public class TObjectHelper : TClassHelperBase {
		/// <summary>
		/// Only IDisposable objects are touched. For those, the Unit.VCLFreeNotify hook, if set,
		/// sees the object before Dispose runs. Null and non-disposable objects are left as they
		/// are.
		/// </summary>
		public static void Free(object Self) {
			if ((Self != null) && (Self is IDisposable)) {
				if (Unit.VCLFreeNotify != null)
					Unit.VCLFreeNotify(Self);
				(Self as IDisposable).Dispose();
			}
		}
		public static _TClass ClassType(object Self) {
			// Round trip: Unit.ObjectToMeta gives a metaclass for the object, ClassInfo turns it
			// into a Type, and Unit.TypeToMeta maps that type's handle to the metaclass that is
			// returned.
			return Unit.TypeToMeta(ClassInfo(Unit.ObjectToMeta(Self)).TypeHandle);
		}
		public static string ClassName(_TClass Self) {
			string M_Result = default;
			Type M_Type = default;
			M_Type = Self.InstanceType();
			// Type.Name carries no namespace or enclosing type, so the nested People.MetaPeople
			// gives "MetaPeople".
			M_Result = M_Type.Name;
			// Renaming happens only when Unit.TraditionalClassNames is set. The hook, if present,
			// can then replace the name of any type; it receives the type and the name chosen so
			// far.
			if (Unit.TraditionalClassNames) {
				if (M_Type.Equals(typeof(object)))
					M_Result = "TObject";
				else if (M_Type.Equals(typeof(Guid)))
					M_Result = "TGUID";
				if (Unit.VCLGetClassName != null)
					M_Result = Unit.VCLGetClassName(M_Type, M_Result);
			}
			return M_Result;
		}
		public static bool ClassNameIs(_TClass Self, [In] string Name) {
			// Case-insensitive comparison under the current culture. With traditional names on,
			// the metaclass of object matches "tobject".
			return string.Compare(ClassName(Self), Name, true) == 0;
		}
		public static _TClass ClassParent(_TClass Self) {
			return Self.ClassParent();
		}
		public static Type ClassInfo(_TClass Self) {
			return Self.InstanceType();
		}
		public static bool InheritsFrom(_TClass Self, _TClass AClass) {
			bool M_Result = default;
			M_Result = false;
			// A null on either side gives false. Otherwise IsAssignableFrom decides, so a class
			// inherits from itself and from any interface its type implements. A People metaclass
			// against object's metaclass gives true; the reverse gives false.
			if ((Self != null) && (AClass != null)) {
				Type M_A = null;
				Type M_B = null;
				M_A = ClassInfo(Self);
				M_B = ClassInfo(AClass);
				M_Result = M_B.IsAssignableFrom(M_A);
			}
			return M_Result;
		}
		public static global::System.Reflection.MemberInfo MethodAddress(_TClass Self, [In] string AName) {
			global::System.Reflection.MemberInfo M_Result = default;
			// Unit.ProxySystemSupport gets the first chance. Reflection is used only when it is
			// null or its GetMethodAddress returns false.
			if ((Unit.ProxySystemSupport == null) || (!Unit.ProxySystemSupport.GetMethodAddress(Self, AName, out M_Result))) {
				// A null or empty name gives null. Otherwise GetMethod returns null for an absent
				// name and throws AmbiguousMatchException when the name is overloaded.
				if ((AName != null ? AName.Length : 0) > 0)
					M_Result = Self.InstanceType().GetMethod(AName, global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.InvokeMethod);
				else
					M_Result = null;
			}
			return M_Result;
		}
		public static string MethodName(_TClass Self, global::System.Reflection.MemberInfo ACode) {
			string M_Result = default;
			// A name is returned only for a member declared by exactly Self's instance type. A
			// method inherited from a base gives "", even if MethodAddress on the derived
			// metaclass found it.
			if ((ACode == null) || (Unit.CompareStr(ACode.Name, "") == 0) || (ACode.DeclaringType == null) || (!ACode.DeclaringType.Equals(ClassInfo(Self))))
				M_Result = "";
			else
				M_Result = ACode.Name;
			return M_Result;
		}
		public static object FieldAddress(object Self, [In] string AName) {
			// Returns the FieldInfo, not the field's value. GetField with just a name sees only
			// public fields, so private ones give null.
			if ((AName != null ? AName.Length : 0) > 0)
				return Self.GetType().GetField(AName);
			else
				return null;
		}
		/// <summary>
		/// Walks from Self's runtime type up to object, most derived first. A handler for an ID
		/// declared lower down therefore wins over one higher up.
		/// </summary>
		public static void Dispatch(object Self, ref object Message) {
			Exception M_An = null;
			Type M_CT = default;
			TMethodMap M_Map = default;
			global::System.Reflection.MethodInfo M_MI = default;
			global::System.Reflection.MethodInfo M_DefMI = default;
			object[] M_Parms = default;
			int M_Id = default;
			Type M_ParmType = default;
			bool M_Mustback = default;
			object M_Msg = null;
			M_Msg = Message;
			M_Id = Unit.GetMessageID(M_Msg);
			// One argument array is reused for the call, so that Invoke can write a by-ref
			// argument back into it.
			M_Parms = new object[1];
			M_CT = Self.GetType();
			M_DefMI = null;
			while (M_CT != null) {
				// CompareExchange installs the shared table only if no other thread did so first,
				// so all callers end up using the same table.
				if (Unit.MethodMaps == null)
					global::System.Threading.Interlocked.CompareExchange(ref Unit.MethodMaps, new global::System.Collections.Hashtable(), null);
				// Maps are keyed by type handle and built the first time a type is visited;
				// Hashtable gives null for an absent key. Writes take a lock on the table, reads
				// do not.
				M_Map = (TMethodMap)Unit.MethodMaps[M_CT.TypeHandle];
				if (M_Map == null) {
					M_Map = new TMethodMap(M_CT);
					lock (Unit.MethodMaps)
						Unit.MethodMaps[M_CT.TypeHandle] = M_Map;
				}
				// An ID that is not mapped gives null, and the walk moves on to the base type.
				M_MI = M_Map[M_Id];
				if (M_MI != null) {
					// Maps hold only one-parameter methods, so index 0 exists. A parameter
					// declared ref int reports Int32& and is unwrapped to Int32.
					M_ParmType = M_MI.GetParameters()[0].ParameterType;
					if (M_ParmType.IsByRef)
						M_ParmType = M_ParmType.GetElementType();
					M_Mustback = false;
					// A message that already fits is passed as is. Otherwise Convert.ChangeType
					// converts it, throwing InvalidCastException if it can't, and M_Mustback
					// records that the handler gets a converted copy.
					if (M_ParmType.IsInstanceOfType(M_Msg))
						M_Parms[0] = M_Msg;
					else {
						M_Mustback = true;
						M_Parms[0] = Convert.ChangeType(M_Msg, M_ParmType);
					}
					try {
						M_MI.Invoke(Self, M_Parms);
					}
					catch (Exception E) {
						// Unit.ExceptObject keeps the exception as caught. What is rethrown is the
						// innermost exception under any TargetInvocationException wrappers, so
						// callers see the handler's own exception type.
						Unit.ExceptObject = E;
						M_An = E;
						while ((M_An is global::System.Reflection.TargetInvocationException) && (((global::System.Reflection.TargetInvocationException)M_An).InnerException != null))
							M_An = ((global::System.Reflection.TargetInvocationException)M_An).InnerException;
						throw M_An;
					}
					// The argument, possibly replaced by a by-ref handler, is copied back only
					// when no conversion happened. A converted message leaves the caller's Message
					// unchanged.
					if (!M_Mustback)
						Message = M_Parms[0];
					// The first handler found ends dispatch; base handlers and DefaultHandler are
					// not called.
					return;
				}
				// Keeps the DefaultHandler of the most derived type that has one.
				if (M_DefMI == null)
					M_DefMI = M_Map.Default;
				M_CT = M_CT.BaseType;
			}
			// Runs only when no type handled the ID. The message is passed without check or
			// conversion, and the argument is always written back. Without a default handler,
			// Message stays unchanged.
			if (M_DefMI != null) {
				M_Parms[0] = M_Msg;
				try {
					M_DefMI.Invoke(Self, M_Parms);
				}
				catch (Exception E) {
					Unit.ExceptObject = E;
					M_An = E;
					while ((M_An is global::System.Reflection.TargetInvocationException) && (((global::System.Reflection.TargetInvocationException)M_An).InnerException != null))
						M_An = ((global::System.Reflection.TargetInvocationException)M_An).InnerException;
					throw M_An;
				}
				Message = M_Parms[0];
			}
		}
		/// <summary>
		/// Instance forms of the static helpers that act on the wrapped FInstance.
		/// </summary>
		internal void HelperDispatch(ref object Message) {
			Dispatch(FInstance, ref Message);
		}
		internal object HelperFieldAddress([In] string AName) {
			return FieldAddress(FInstance, AName);
		}
		internal _TClass HelperClassType() {
			return ClassType(FInstance);
		}
		internal void HelperFree() {
			Free(FInstance);
		}
	}
	public class TClassHelperBase {
		/// <summary>
		/// The Helper methods pass this as Self, so it must be set before they are called.
		/// </summary>
		public object FInstance;
		static TClassHelperBase() {
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
		}
		[CLSCompliant(false), ComVisible(false)]
		public class MetaTClassHelperBase : _TClass {
			public static TClassHelperBase.MetaTClassHelperBase Instance;
			public MetaTClassHelperBase() {
				FInstanceTypeHandle = typeof(TClassHelperBase).TypeHandle;
			}
			static MetaTClassHelperBase() {
				Instance = new TClassHelperBase.MetaTClassHelperBase();
				global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TClassHelperBase).TypeHandle);
			}
			public virtual object Create() {
				return new TClassHelperBase();
			}
		}
	}
	/// <summary>
	/// Per-type table from message ID to the handlers that type itself declares, plus its
	/// DefaultHandler. Dispatch builds it and caches it in Unit.MethodMaps.
	/// </summary>
	internal class TMethodMap {
		/// <summary>
		/// Keys are boxed ints. Hashtable compares them by value, so a fresh box of the same ID
		/// finds the entry.
		/// </summary>
		internal global::System.Collections.Hashtable FMethods;
		internal global::System.Reflection.MethodInfo FDefault;
		internal global::System.Reflection.MethodInfo GetItems(int Index) {
			return (global::System.Reflection.MethodInfo)FMethods[Index];
		}
		public TMethodMap(Type ClassType) {
			global::System.Reflection.MethodInfo M_MI = default;
			object M_Attrib = default;
			FMethods = new global::System.Collections.Hashtable();
			// DeclaredOnly leaves inherited methods out; Dispatch reaches those through each base
			// type's own map.
			global::System.Reflection.MethodInfo[] M_Methods = ClassType.GetMethods(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.DeclaredOnly);
			for (int M_I = 0, M_LastMethod = (M_Methods != null ? M_Methods.Length : 0) - 1; M_I <= M_LastMethod; M_I++) {
				M_MI = M_Methods[M_I];
				object[] M_Attribs = M_MI.GetCustomAttributes(typeof(MessageMethodAttribute), false);
				if ((M_Attribs != null ? M_Attribs.Length : 0) > 0) {
					// Tagged methods without exactly one parameter are skipped silently. When two
					// methods share an ID, the one met later in GetMethods order wins, and that
					// order is not fixed.
					if (((M_MI.GetParameters()) != null ? M_MI.GetParameters().Length : 0) == 1) {
						for (int M_J = 0, M_LastAttrib = (M_Attribs != null ? M_Attribs.Length : 0) - 1; M_J <= M_LastAttrib; M_J++) {
							M_Attrib = M_Attribs[M_J];
							FMethods[(M_Attrib as MessageMethodAttribute).ID] = M_MI;
						}
					}
				}
			}
			// The default handler must be public, declared by this type and take one parameter, or
			// the type has none. GetMethod throws AmbiguousMatchException if more than one public
			// DefaultHandler is declared.
			FDefault = ClassType.GetMethod("DefaultHandler", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.DeclaredOnly);
			if (FDefault != null) {
				if ((FDefault.GetParameters() != null ? FDefault.GetParameters().Length : 0) != 1) {
					FDefault = null;
				}
			}
		}
		[global::System.Runtime.CompilerServices.IndexerName("Items")]
		[global::System.ComponentModel.Browsable(false)]
		public global::System.Reflection.MethodInfo this[int Index] {
			get {
				return GetItems(Index);
			}
		}
		[global::System.ComponentModel.Browsable(false)]
		public global::System.Reflection.MethodInfo Default {
			get {
				return FDefault;
			}
		}
		public void Free() {
			TObjectHelper.Free(this);
		}
		[return: TAliasType(typeof(TClass))]
		public _TClass ClassType() {
			return TObjectHelper.ClassType(this);
		}
		public static string ClassName(MetaTMethodMap Self) {
			return TObjectHelper.ClassName(Self);
		}
		public static bool ClassNameIs(MetaTMethodMap Self, [In] string Name) {
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		[return: TAliasType(typeof(TClass))]
		public static _TClass ClassParent(MetaTMethodMap Self) {
			return TObjectHelper.ClassParent(Self);
		}
		public static Type ClassInfo(MetaTMethodMap Self) {
			return TObjectHelper.ClassInfo(Self);
		}
		public static bool InheritsFrom(MetaTMethodMap Self, _TClass AClass) {
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		public static global::System.Reflection.MemberInfo MethodAddress(MetaTMethodMap Self, [In] string AName) {
			return TObjectHelper.MethodAddress(Self, AName);
		}
		public static string MethodName(MetaTMethodMap Self, global::System.Reflection.MemberInfo ACode) {
			return TObjectHelper.MethodName(Self, ACode);
		}
		public object FieldAddress([In] string AName) {
			return TObjectHelper.FieldAddress(this, AName);
		}
		public void Dispatch(ref object Message) {
			TObjectHelper.Dispatch(this, ref Message);
		}
		[CLSCompliant(false), ComVisible(false)]
		protected internal class MetaTMethodMap : _TClass {
			public static TMethodMap.MetaTMethodMap Instance;
			public MetaTMethodMap() {
				FInstanceTypeHandle = typeof(TMethodMap).TypeHandle;
			}
			static MetaTMethodMap() {
				Instance = new TMethodMap.MetaTMethodMap();
				global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TMethodMap).TypeHandle);
			}
			public virtual object Create(Type ClassType) {
				return new TMethodMap(ClassType);
			}
		}
		static TMethodMap() {
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
		}
	}
	/// <summary>
	/// AllowMultiple is false, so a method carries at most one ID.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class MessageMethodAttribute : Attribute {
		internal int FID;
		public MessageMethodAttribute(int AID) {
			FID = AID;
		}
		[global::System.ComponentModel.Browsable(false)]
		public int ID {
			get {
				return FID;
			}
		}
		[CLSCompliant(false), ComVisible(false)]
		public class MetaMessageMethodAttribute : _TClass {
			public static MessageMethodAttribute.MetaMessageMethodAttribute Instance;
			public MetaMessageMethodAttribute() {
				FInstanceTypeHandle = typeof(MessageMethodAttribute).TypeHandle;
			}
			static MetaMessageMethodAttribute() {
				Instance = new MessageMethodAttribute.MetaMessageMethodAttribute();
				global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MessageMethodAttribute).TypeHandle);
			}
			public virtual object Create(int AID) {
				return new MessageMethodAttribute(AID);
			}
		}
		static MessageMethodAttribute() {
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
		}
	}
	/// <summary>
	/// Carries the same forwarding members as TAliasTypeBase without deriving from it.
	/// </summary>
	internal class TFinalObject {
		public void Free() {
			TObjectHelper.Free(this);
		}
		[return: TAliasType(typeof(TClass))]
		public _TClass ClassType() {
			return TObjectHelper.ClassType(this);
		}
		public static string ClassName(MetaTFinalObject Self) {
			return TObjectHelper.ClassName(Self);
		}
		public static bool ClassNameIs(MetaTFinalObject Self, [In] string Name) {
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		[return: TAliasType(typeof(TClass))]
		public static _TClass ClassParent(MetaTFinalObject Self) {
			return TObjectHelper.ClassParent(Self);
		}
		public static Type ClassInfo(MetaTFinalObject Self) {
			return TObjectHelper.ClassInfo(Self);
		}
		public static bool InheritsFrom(MetaTFinalObject Self, _TClass AClass) {
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		public static global::System.Reflection.MemberInfo MethodAddress(MetaTFinalObject Self, [In] string AName) {
			return TObjectHelper.MethodAddress(Self, AName);
		}
		public static string MethodName(MetaTFinalObject Self, global::System.Reflection.MemberInfo ACode) {
			return TObjectHelper.MethodName(Self, ACode);
		}
		public object FieldAddress([In] string AName) {
			return TObjectHelper.FieldAddress(this, AName);
		}
		public void Dispatch(ref object Message) {
			TObjectHelper.Dispatch(this, ref Message);
		}
		[CLSCompliant(false), ComVisible(false)]
		protected internal class MetaTFinalObject : _TClass {
			public static TFinalObject.MetaTFinalObject Instance;
			public MetaTFinalObject() {
				FInstanceTypeHandle = typeof(TFinalObject).TypeHandle;
			}
			static MetaTFinalObject() {
				Instance = new TFinalObject.MetaTFinalObject();
				global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TFinalObject).TypeHandle);
			}
			public virtual object Create() {
				return new TFinalObject();
			}
		}
		static TFinalObject() {
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
		}
	}
}
