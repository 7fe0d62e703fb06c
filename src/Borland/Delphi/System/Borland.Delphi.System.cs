/*
 * Holds process-wide state for a Delphi-style system unit: month-length tables, a random seed, a
 * per-thread current exception object, callback hooks and a cache from runtime type handles to
 * metaclass objects. The static constructor fills the tables and then calls InitializeUnit, which
 * records the default encoding and the thread running it. TypeToMeta turns a type handle into its
 * metaclass, building and caching one on first use, and ObjectToMeta feeds it from object
 * instances. Length and CompareStr treat a null string as empty.
 */
using System;
using System.Text;
using System.Reflection;
using System.Threading;
using System.Runtime.InteropServices;
using System.Collections;

namespace Borland.Delphi.System
{
	public interface IProxySystemSupport
	{
		bool GetMethodAddress([TAliasType(typeof(TClass))] _TClass AClass, [In] string AName, out MemberInfo ACode);
	}

	public delegate void TVCLFreeNotify(object AInstance);
	public delegate string TVCLGetClassName(Type AType, string ASuggestedName);
	public delegate void _FinalizeHandler();

	public class Unit {

        public static Encoding AnsiEncoding;
		/// <summary>
		/// Row 0 holds ordinary years; row 1 differs only in February having 29 days.
		/// </summary>
		public static readonly ushort[][] MonthDays;
		public static int RandSeed;
		public static object FinalObject;
		/// <summary>
		/// Each thread gets its own slot, which starts as null on every new thread.
		/// </summary>
		[ThreadStatic]
		public static object ExceptObject;
		public static bool IsConsole;
		public static TVCLFreeNotify VCLFreeNotify;
		public static TVCLGetClassName VCLGetClassName;
		public static bool TraditionalClassNames;
		public static IProxySystemSupport ProxySystemSupport;
		internal static Thread LMainThread;
		internal static int LastRandSeed;
		internal static Hashtable MetaTypeMap;
		internal static Hashtable MethodMaps;
		internal static _FinalizeHandler OnProcessExit;

		static Unit()
        {
			MonthDays = new ushort[][]{
				new ushort[]{31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31}, new ushort[]{31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31}};
			RandSeed = 0;
			TraditionalClassNames = false;
			ProxySystemSupport = null;
			LastRandSeed = -1;
			InitializeUnit();
        }
		
		/// <summary>
		/// CompareExchange installs a table only if the field is still null, so when two threads
		/// race, one table wins and the other is dropped.
		/// </summary>
		internal static void InitMetaTypeMap()
        {
			if (MetaTypeMap == null)
				Interlocked.CompareExchange(ref MetaTypeMap, new Hashtable(), null);
		}

		/// <summary>
		/// Lookup order is the cache first, then the type itself if it derives from _TClass, then a
		/// nested type named "Meta" plus the type name (Foo looks for Foo.MetaFoo) whose static
		/// Instance field supplies the object. After that it recurses into the base type and builds
		/// a fresh object of the parent metaclass's runtime type. A plain _TClass is the last
		/// resort.
		/// </summary>
		[return: TAliasType(typeof(TClass))]
		public static _TClass TypeToMeta(RuntimeTypeHandle ATypeHandle)
        {
			InitMetaTypeMap();
			_TClass tClass = MetaTypeMap[ATypeHandle] as _TClass;
            if (tClass == null)
            {
                Type instanceType = Type.GetTypeFromHandle(ATypeHandle);
                Type type = instanceType;
                if (!type.IsSubclassOf(typeof(_TClass)))
                    type = type.GetNestedType("Meta" + type.Name, BindingFlags.Public | BindingFlags.NonPublic);
                if (type != null)
					tClass = type.GetField("Instance").GetValue(null) as _TClass;
                else
                {
                    type = instanceType.BaseType;
                    if (type != null)
                    {
						_TClass parentClass = TypeToMeta(type.TypeHandle);
						// A type without its own metaclass gets a new instance of the same kind as
						// its parent's, bound to its own handle by SetInstanceType.
						type = parentClass.GetType();
						if (type.IsSubclassOf(typeof(_TClass)))
						{
							ConstructorInfo constructorInfo = type.GetConstructor(Type.EmptyTypes);
							if (constructorInfo != null)
							{
								tClass = constructorInfo.Invoke(null) as _TClass;
								tClass.SetInstanceType(ATypeHandle);
							}
						}
					}
					// Falls back to a plain _TClass when no base type or parameterless metaclass
					// constructor gave one.
					if (tClass == null)
						tClass = new _TClass(ATypeHandle);
				}
				// Another thread may have stored this type since the lookup above: keep its instance.
				lock (MetaTypeMap)
				{
					if (MetaTypeMap.ContainsKey(ATypeHandle))
						tClass = MetaTypeMap[ATypeHandle] as _TClass;
					else
						MetaTypeMap.Add(ATypeHandle, tClass);
				}
			}
			return tClass;
		}

		[return: TAliasType(typeof(TClass))]
		public static _TClass ObjectToMeta(object Obj)
        {
            if (Obj == null)
                return null;
            else if (Obj is _TClass)
                return Obj as _TClass;
            else
				return TypeToMeta(Type.GetTypeHandle(Obj));
		}
		
		/// <summary>
		/// Unboxes the value of the first entry GetFields returns as int; that cast throws if the
		/// field holds another type.
		/// </summary>
		internal static int GetMessageID(object Obj)
        {
			FieldInfo field = Obj.GetType().GetFields()[0];
			return (int) field.GetValue(Obj);
		}

		public static int Length([In] string Dest)
        {
			int num = 0;
			if (Dest != null)
				num = Dest.Length;
			return num;
		}

		/// <summary>
		/// Compares ordinally by UTF-16 code unit and returns only -1, 0 or 1. When one string is a
		/// prefix of the other, the shorter sorts first: "ab" against "abc" leaves the loop with i
		/// = 3, fails i &lt;= 2 and meets i &lt;= 3, giving -1.
		/// </summary>
		public static int CompareStr([In] string L, [In] string R)
        {
            int i;
            char ch1;
            char ch2;
            int num1 = Unit.Length(L);
			int num2 = Unit.Length(R);

			for (i = 1; (i <= num1) && (i <= num2); i++)
			{
				ch1 = L[i - 1];
				ch2 = R[i - 1];
				if (ch1 != ch2)
				{
					if (ch1 < ch2)
						return -1;
					return 1;
				}
			}
			if (i <= num1)
				return 1;
            else if (i <= num2)
				return -1;
            else
				return 0;
		}

		public static void InitializeUnit()
        {
            FinalObject = new TFinalObject();
            AnsiEncoding = global::System.Text.Encoding.Default;
            LMainThread = global::System.Threading.Thread.CurrentThread;
        }
    }
}
