/*
 * Tests the Delphi-style class helpers of ObjectApp's Unit: metaclass lookup, class names and
 * parents, method and field lookup, message dispatch, Free, and the null-tolerant string
 * functions. Several tests set static hooks on Unit (TraditionalClassNames, VCLGetClassName,
 * ProxySystemSupport, VCLFreeNotify) and reset them in a finally block, so tests run afterwards
 * see them cleared. The small classes declared first are fixtures: a People subclass with no
 * metaclass of its own, a message type with a base and a derived handler class, a proxy-support
 * hook and a disposable that records its disposal.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ObjectApp;
using Xunit;

namespace Borland.Delphi.System.Tests {
	/// <summary>
	/// Declares no metaclass of its own, so looking it up must give a MetaPeople whose InstanceType
	/// is Student, not People.
	/// </summary>
	public class Student : People {
		public Student() : base("9", "Stu", "stu@mail", DateTime.Today) {
		}
	}

	/// <summary>
	/// Msg selects the handler that Dispatch runs, and Handled records which handler ran.
	/// </summary>
	public class TMessage {
		public int Msg;
		public string Handled;
	}

	/// <summary>
	/// Handles message 1. DefaultHandler takes any message that no class in the chain handles, as
	/// message 3 does in the dispatch test.
	/// </summary>
	public class TBase {
		[MessageMethod(1)]
		public void One(TMessage AMessage) {
			AMessage.Handled = "One";
		}
		public void DefaultHandler(object AMessage) {
			((TMessage)AMessage).Handled = "Default";
		}
	}

	/// <summary>
	/// The handler for message 2 throws, and the test expects the caller to get the
	/// InvalidOperationException itself.
	/// </summary>
	public class TDerived : TBase {
		[MessageMethod(2)]
		public void Two(TMessage AMessage) {
			throw new InvalidOperationException("Two");
		}
	}

	public class SystemUnitTests {
		private class TProxySupport : IProxySystemSupport {
			/// <summary>
			/// ACode is set for every name, but the lookup test shows it is used only when the
			/// method returns true; the lookup of ObjectID still gives People's own method.
			/// </summary>
			public bool GetMethodAddress(_TClass AClass, string AName, out MemberInfo ACode) {
				ACode = typeof(object).GetMethod("ToString");
				return AName == "Proxied";
			}
		}

		private class TResource : IDisposable {
			public bool Disposed;
			public void Dispose() {
				Disposed = true;
			}
		}

		private static People NewPeople() {
			return new People("1", "Ann", "ann@mail", new DateTime(1990, 1, 1));
		}

		[Fact]
		public void MetaclassesAreFoundAndCreateTheirObjects() {
			_TClass M_Meta = Unit.TypeToMeta(typeof(People).TypeHandle);
			Assert.Same(People.MetaPeople.Instance, M_Meta);
			People M_People = (People)((People.MetaPeople)M_Meta).Create("1", "Ann", "ann@mail", new DateTime(1990, 1, 1));
			Assert.Equal("Ann", M_People.Name);
			Assert.Same(M_Meta, Unit.ObjectToMeta(M_People));
			// A subclass without a metaclass of its own gets one of its parent's kind, for itself.
			_TClass M_Student = Unit.ObjectToMeta(new Student());
			Assert.IsType<People.MetaPeople>(M_Student);
			Assert.Equal(typeof(Student), M_Student.InstanceType());
		}

		[Fact]
		public void TwoThreadsLookingUpANewTypeGetOneMetaclass() {
			// The six types give 36 constructed Dictionary types, so the race between the two
			// threads is repeated 36 times.
			Type[] M_Types = { typeof(int), typeof(long), typeof(char), typeof(byte), typeof(bool), typeof(string) };
			foreach (Type M_Key in M_Types)
				foreach (Type M_Value in M_Types) {
					RuntimeTypeHandle M_Handle = typeof(global::System.Collections.Generic.Dictionary<,>).MakeGenericType(M_Key, M_Value).TypeHandle;
					// The barrier releases both threads together, so both look up the same handle
					// at nearly the same moment.
					Barrier M_Barrier = new Barrier(2);
					Task<_TClass> M_Other = Task.Run(() => { M_Barrier.SignalAndWait(); return Unit.TypeToMeta(M_Handle); });
					M_Barrier.SignalAndWait();
					// Both threads must get the same instance, not merely equal ones.
					Assert.Same(Unit.TypeToMeta(M_Handle), M_Other.Result);
				}
		}

		[Fact]
		public void ClassInformationFollowsTheClassChainAndTheNamingHooks() {
			_TClass M_People = Unit.TypeToMeta(typeof(People).TypeHandle);
			_TClass M_Object = Unit.TypeToMeta(typeof(object).TypeHandle);
			Assert.Equal("People", TObjectHelper.ClassName(M_People));
			Assert.True(TObjectHelper.ClassNameIs(M_People, "people"));
			Assert.Equal(typeof(People), TObjectHelper.ClassInfo(M_People));
			// The parent of People's metaclass is that of MarshalByRefObject, and object has no
			// parent.
			Assert.Equal(typeof(MarshalByRefObject), TObjectHelper.ClassParent(M_People).InstanceType());
			Assert.Null(TObjectHelper.ClassParent(M_Object));
			Assert.True(TObjectHelper.InheritsFrom(M_People, M_Object));
			Assert.False(TObjectHelper.InheritsFrom(M_Object, M_People));
			Assert.Same(M_People, TObjectHelper.ClassType(NewPeople()));
			try {
				// These are static settings, so the finally block restores them even when an
				// assertion fails.
				Unit.TraditionalClassNames = true;
				Assert.Equal("TObject", TObjectHelper.ClassName(M_Object));
				Unit.VCLGetClassName = (AType, AName) => "T" + AName;
				Assert.Equal("TPeople", TObjectHelper.ClassName(M_People));
			}
			finally {
				Unit.TraditionalClassNames = false;
				Unit.VCLGetClassName = null;
			}
		}

		[Fact]
		public void MethodLookupAsksTheProxyHookFirstAndFieldLookupGivesPublicFields() {
			_TClass M_People = Unit.TypeToMeta(typeof(People).TypeHandle);
			MemberInfo M_Method = TObjectHelper.MethodAddress(M_People, "ObjectID");
			Assert.Equal("ObjectID", TObjectHelper.MethodName(M_People, M_Method));
			// For object.GetType, MethodName gives an empty string, not null.
			Assert.Equal("", TObjectHelper.MethodName(M_People, typeof(object).GetMethod("GetType")));
			Assert.Null(TObjectHelper.MethodAddress(M_People, ""));
			try {
				Unit.ProxySystemSupport = new TProxySupport();
				Assert.Equal(typeof(object).GetMethod("ToString"), TObjectHelper.MethodAddress(M_People, "Proxied"));
				Assert.Equal(M_Method, TObjectHelper.MethodAddress(M_People, "ObjectID"));
			}
			finally {
				Unit.ProxySystemSupport = null;
			}
			Assert.Equal("FInstance", ((FieldInfo)TObjectHelper.FieldAddress(new TObjectHelper(), "FInstance")).Name);
			// FieldAddress gives null for FID on a People.
			Assert.Null(TObjectHelper.FieldAddress(NewPeople(), "FID"));
		}

		[Fact]
		public void DispatchFindsTheHandlerUpTheChainElseTheDefault() {
			TDerived M_Target = new TDerived();
			object M_Message = new TMessage { Msg = 1 };
			TObjectHelper.Dispatch(M_Target, ref M_Message);
			Assert.Equal("One", ((TMessage)M_Message).Handled);
			M_Message = new TMessage { Msg = 3 };
			TObjectHelper.Dispatch(M_Target, ref M_Message);
			Assert.Equal("Default", ((TMessage)M_Message).Handled);
			M_Message = new TMessage { Msg = 2 };
			Assert.Equal("Two", Assert.Throws<InvalidOperationException>(() => TObjectHelper.Dispatch(M_Target, ref M_Message)).Message);
		}

		[Fact]
		public void FreeTellsTheHookThenDisposes() {
			TResource M_Resource = new TResource();
			// Starts true, so Assert.False also fails when the hook is never called.
			bool M_DisposedWhenTold = true;
			try {
				Unit.VCLFreeNotify = AInstance => M_DisposedWhenTold = ((TResource)AInstance).Disposed;
				TObjectHelper.Free(M_Resource);
			}
			finally {
				Unit.VCLFreeNotify = null;
			}
			Assert.False(M_DisposedWhenTold);
			Assert.True(M_Resource.Disposed);
		}

		[Fact]
		public void CompareStrAndLengthCountNullAsEmpty() {
			// Length and CompareStr treat null as the empty string.
			Assert.Equal(0, Unit.Length(null));
			Assert.Equal(0, Unit.CompareStr(null, ""));
			Assert.Equal(-1, Unit.CompareStr(null, "a"));
			Assert.Equal(-1, Unit.CompareStr("ab", "abc"));
			Assert.Equal(1, Unit.CompareStr("b", "abc"));
		}
	}
}
