/*
 * Hands out increasing integer keys per type, with each type counting 1, 2, 3 and so on
 * independently in one hashtable keyed by the Type.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;
using FernandoVM.XPrevail;

namespace untGenerateKeys {

	[Serializable, PrevalentSystemClassID("{5CFE36DA-9C6A-495F-911B-10CD99374195}")]
	public class GenerateKeys : MarshalByRefObject {

		private Hashtable HashKeys;

		[Operation]
		public int NewKey(Type ObjectType) {
			int M_UltimoID = default;
			// Locks the Type object itself, so calls for the same type are serialized while calls
			// for different types don't wait on each other. A null type makes Monitor.Enter throw
			// ArgumentNullException.
			Monitor.Enter(ObjectType);
			try {
				// Example: the first call for a type stores and returns 1; the next reads 1,
				// stores 2 and returns 2.
				if (HashKeys.Contains(ObjectType)) {
					M_UltimoID = (int)HashKeys[ObjectType];
					M_UltimoID = M_UltimoID + 1;
					//Update hash
					HashKeys[ObjectType] = M_UltimoID;
				}
				else {
					M_UltimoID = 1;
					//Add on hash
					HashKeys.Add(ObjectType, M_UltimoID);
				}
				return M_UltimoID;
			}
			finally {
				Monitor.Exit(ObjectType);
			}
		}
		public GenerateKeys() {
			// Initial capacity 50 with load factor 0.5, so the table resizes sooner than with the
			// default factor of 1.0.
			HashKeys = new Hashtable(50, 0.5f);
		}
		static GenerateKeys() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
		}

		[CLSCompliant(false), ComVisible(false)]
		public class MetaGenerateKeys : Borland.Delphi.System._TClass {
			public static GenerateKeys.MetaGenerateKeys Instance;
			public MetaGenerateKeys() {
				FInstanceTypeHandle = typeof(GenerateKeys).TypeHandle;
			}
			static MetaGenerateKeys() {
				Instance = new GenerateKeys.MetaGenerateKeys();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(GenerateKeys).TypeHandle);
			}
			public virtual object Create() {
				return new GenerateKeys();
			}
		}
	}
}
