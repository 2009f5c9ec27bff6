/*
 * Orders items by ascending relevancy, so a sort puts the lowest score first.
 */
using System.Collections.Generic;


namespace Torravan.Desktop.Modules.StandardResponse
{

	public class SRLItemViewModelRelevancyComparer : IComparer<ISRLItemViewModel>
	{
		public int Compare(ISRLItemViewModel x, ISRLItemViewModel y)
		{
			return x.Relevancy.CompareTo(y.Relevancy);
		}
	}
}
