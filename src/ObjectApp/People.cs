/*
 * Holds one person's ID, name, e-mail and birth date as a serializable, marshal-by-reference
 * business object. ObjectID returns the ID as its identity, and the age is computed from the birth
 * date on each read.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi.System;
using FernandoVM.XPrevail;

namespace ObjectApp {
	[Serializable, BusinessObjectClassID("{887CD910-CAA4-41CB-A5EA-8094B6F6AED5}")]
	public class People : MarshalByRefObject, IObjectID, IPeople {
		private string FID;
		private string FName;
		private DateTime FBirthDate;
		private string FEMail;
		public string ObjectID() {
			return FID;
		}
		public override string ToString() {
			// Placeholder indexes follow the argument list, so the ID, passed last, still prints
			// first. Age is recomputed from the clock on each call.
			return String.Format("ID:{4}, Name:{0}, Age:{1}, Email:{2}, BirthDate:{3}", FName, Age, FEMail, FBirthDate, FID);
		}
		public string Name {
			get {
				return FName;
			}
			set {
				FName = value;
			}
		}
		public string EMail {
			get {
				return FEMail;
			}
			set {
				FEMail = value;
			}
		}
		public DateTime BirthDate {
			get {
				return FBirthDate;
			}
			set {
				FBirthDate = value;
			}
		}
		/// <summary>
		/// Elapsed days divided by 365, truncated to the completed years. Leap days are ignored. For
		/// example, 11150 days gives 30.55, which is reported as 30. A birth date in the future gives
		/// a negative age.
		/// </summary>
		public int Age {
			get {
				int M_Result = default;
				TimeSpan M_TS;
				DateTime M_Now;
				M_Now = DateTime.Now;
				// Local current time minus the birth date. DateTime subtraction ignores Kind, so a
				// UTC birth date is treated like a local one.
				M_TS = M_Now.Subtract(FBirthDate);
				M_Result = (int)(M_TS.TotalDays / 365);
				return M_Result;
			}
		}
		/// <summary>
		/// Nothing is checked: nulls and any date are stored as given. FID is assigned only here.
		/// </summary>
		public People(string aID, string aName, string aEMail, DateTime aBirthDate) {
			FID = aID;
			FName = aName;
			FEMail = aEMail;
			FBirthDate = aBirthDate;
		}
		static People() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
		}

		[CLSCompliant(false), ComVisible(false)]
		public class MetaPeople : Borland.Delphi.System._TClass {
			public static People.MetaPeople Instance;
			public MetaPeople() {
				FInstanceTypeHandle = typeof(People).TypeHandle;
			}
			static MetaPeople() {
				Instance = new People.MetaPeople();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(People).TypeHandle);
			}
			public virtual object Create(string aID, string aName, string aEMail, DateTime aBirthDate) {
				return new People(aID, aName, aEMail, aBirthDate);
			}
		}
	}
}
