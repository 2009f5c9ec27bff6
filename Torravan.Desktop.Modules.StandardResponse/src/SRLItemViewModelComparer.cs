/*
 * Sorts items so empty names come first, then categories before responses, then by name using
 * invariant culture rules.
 */
using System.Collections.Generic;
using System;


namespace Torravan.Desktop.Modules.StandardResponse
{

	public class SRLItemViewModelComparer : IComparer<ISRLItemViewModel>
	{
		public int Compare(ISRLItemViewModel x, ISRLItemViewModel y)
		{
			if ("".Equals(x.Name))
			{
				return "".Equals(y.Name) ? 0 : -1;
			}
			if ("".Equals(y.Name))
			{
				return 1;
			}

			// Items of the same type, or typed neither way, fall through to the name comparison.
			if( x.IsCategory() && y.IsResponse() )
			{
				return -1;
			}

			if( x.IsResponse() && y.IsCategory() )
			{
				return 1;
			}

			return String.Compare( x.Name, y.Name, StringComparison.InvariantCulture );
		}
	}
}
