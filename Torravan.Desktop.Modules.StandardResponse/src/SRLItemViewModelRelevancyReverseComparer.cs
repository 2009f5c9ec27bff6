/*
 * Orders items by descending relevancy by swapping the operands, so the highest score sorts first.
 */
using System.Collections.Generic;


namespace Torravan.Desktop.Modules.StandardResponse
{
	public class SRLItemViewModelRelevancyReverseComparer : IComparer<ISRLItemViewModel>
	{
		public int Compare(ISRLItemViewModel x, ISRLItemViewModel y)
		{
			return y.Relevancy.CompareTo(x.Relevancy);
		}
	}
}
