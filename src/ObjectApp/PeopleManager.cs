/*
 * Owns the list of People for a prevalent system. AddPeople creates and appends a person,
 * RemovePeople drops one, and the indexer, getIPeople, PeopleCount and AllPeoples read the list.
 * BusinessObjectFromID maps a business-object class ID and an object ID back to the People
 * instance in the list.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Borland.Delphi.System;
using FernandoVM.XPrevail;
using FernandoVM.XPrevail.Aspects.Impl;
using FernandoVM.XPrevail.Engines;

namespace ObjectApp {
	[Serializable, PrevalentSystemClassID("{319D4955-4CE8-4443-9010-9BAE12046C24}")]
	public class PeopleManager : MarshalByRefObject, IBusinessObjectFromID, IXPrevail {
		private ArrayList FPeoples;
		protected object BusinessObjectFromID(string BOClassID, string ObjectID) {
			object M_Result = null;
			// Accepts only the class ID string that People carries in its BusinessObjectClassID
			// attribute; any other ID throws a plain Exception.
			if (Borland.Delphi.System.Unit.CompareStr(BOClassID, "{887CD910-CAA4-41CB-A5EA-8094B6F6AED5}") == 0) {
				// Search object
				for (int index = 0; index <= FPeoples.Count - 1; index++) {
					// Linear search with ordinal string equality. The first match wins when IDs
					// repeat, and an unknown ID leaves null.
					if ((FPeoples[index] as FernandoVM.XPrevail.IObjectID).ObjectID().Equals(ObjectID)) {
						M_Result = FPeoples[index];
						break;
					}
				}
			}
			else
				throw new Exception("Tipo não mantido por essa classe!");
			return M_Result;
		}
		object FernandoVM.XPrevail.Engines.IBusinessObjectFromID.BusinessObjectFromID(string BOClassID, string ObjectID) {
			return BusinessObjectFromID(BOClassID, ObjectID);
		}
		[MethodTrace]
		public ArrayList AllPeoples() {
			// Shallow copy: the caller may change the returned list without touching FPeoples, but
			// the People in it are the same objects.
			ArrayList M_Result = new ArrayList(FPeoples);
			return M_Result;
		}

		[System.Runtime.CompilerServices.IndexerName("Peoples"), System.ComponentModel.Browsable(false)]
		public People this[int Index] {
			[BusinessObjectExport]
			get {
				People M_Result = default;
				// An out-of-range index throws here and is swallowed: Unit.ExceptObject is set,
				// then cleared, and null is returned.
				try {
					M_Result = (People)FPeoples[Index];
				}
				catch (Exception X) {
					Borland.Delphi.System.Unit.ExceptObject = X is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)X).WrappedException : X;
					M_Result = null;
					Borland.Delphi.System.Unit.ExceptObject = null;
				}
				return M_Result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int PeopleCount {
			get {
				int M_Result = default;
				M_Result = FPeoples.Count;
				return M_Result;
			}
		}
		[Operation, BusinessObjectExport]
		public People AddPeople(string aID, string aName, string aEMail, DateTime aBirthDate) {
			People M_Result = default;
			// IDs are not checked, so two People can share one.
			M_Result = new People(aID, aName, aEMail, aBirthDate);
			FPeoples.Add(M_Result);
			return M_Result;
		}
		[Operation, RealBusinessObjectRecovery]
		public void RemovePeople(People aPeople) {
			// Removes the first element equal to aPeople. People does not override Equals, so this
			// compares references, and a person not in the list is ignored.
			FPeoples.Remove(aPeople);
		}
		public PeopleManager() {
			// This only sets the initial capacity; the list grows past 50.
			FPeoples = new ArrayList(50);
		}
		[BusinessObjectExport]
		public IPeople getIPeople(int Index) {
			IPeople M_Result = null;
			// Through the Peoples indexer, so an index out of range gives null.
			M_Result = this[Index];
			return M_Result;
		}
		static PeopleManager() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
		}

		[CLSCompliant(false), ComVisible(false)]
		public class MetaPeopleManager : Borland.Delphi.System._TClass {
			public static PeopleManager.MetaPeopleManager Instance;
			public MetaPeopleManager() {
				FInstanceTypeHandle = typeof(PeopleManager).TypeHandle;
			}
			static MetaPeopleManager() {
				Instance = new PeopleManager.MetaPeopleManager();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(PeopleManager).TypeHandle);
			}
			public virtual object Create() {
				return new PeopleManager();
			}
		}
	}
}
