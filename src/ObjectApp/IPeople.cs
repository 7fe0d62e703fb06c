/*
 * Contract for a person record with name, e-mail, birth date and a read-only age, all hidden from
 * property browsers.
 */
using System;
using System.ComponentModel;

namespace ObjectApp
{
	/// <summary>
	/// Interface IPeople
	/// </summary>
	public interface IPeople
	{
        [Browsable(false)]
		string Name {
			get;
			set;
		}
        [Browsable(false)]
		int Age {
			get;
		}
        [Browsable(false)]
		string EMail {
			get;
			set;
		}
        [Browsable(false)]
		System.DateTime BirthDate {
			get;
			set;
		}

	}
}
