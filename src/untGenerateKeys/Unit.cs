/*
 * Its static constructor forces the system unit's class constructor to run, then calls an empty
 * initialization routine.
 */
using Borland.Delphi;
using Borland.Delphi.System;

namespace untGenerateKeys
{
	public class Unit {

		static Unit()
        {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
			untGenerateKeys();
		}

		public static void untGenerateKeys()
        {
		}
    }
}
