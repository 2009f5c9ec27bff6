/*
 * Flag values where All (3) equals Internal (1) | External (2).
 */
using System;

namespace Torravan.Enterprise.Model.ComponentModel
{
	[Flags]
	public enum ItemLocation
	{
		Internal = 1,
		External = 2,
		All = 3
	}
}
