/*
 * Holds three optional workbin statistics: an interaction count and the earliest and latest
 * moved-to-queue times. It renders the ones that are set as indented Name=value lines.
 */
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes;

namespace Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes
{
	public class WorkbinStatisticDetails
	{
		private NullableInt numberOfInteractions;
		public NullableInt NumberOfInteractions
		{
			get
			{ 
				return numberOfInteractions;
			}
			set
			{
				numberOfInteractions=value;
			}
		}

		private NullableDateTime minMovedToQueueAt;
		public NullableDateTime MinMovedToQueueAt
		{
			get
			{ 
				return minMovedToQueueAt;
			}
			set
			{
				minMovedToQueueAt=value;
			}
		}

		private NullableDateTime maxMovedToQueueAt;
		public NullableDateTime MaxMovedToQueueAt
		{
			get
			{ 
				return maxMovedToQueueAt;
			}
			set
			{
				maxMovedToQueueAt=value;
			}
		}

		public override string ToString()
		{
			// Top-level rendering with no indentation.
			return ToString(0);
		}
		
		/// <summary>
		/// Emits one line per non-null field, in declaration order, each prefixed by ident*8 spaces
		/// and ending in \n; for ident 2, each line starts with 16 spaces. With no field set the
		/// result is the empty string, and a negative ident makes the string constructor throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public string ToString(int ident)
		{
			StringBuilder strbuilder = new StringBuilder();
			
		    string pad = new string(' ', ident * 8);
			
			if (numberOfInteractions != null)
		        strbuilder.AppendFormat("{0}NumberOfInteractions={1}\n", pad, numberOfInteractions);
					
			if (minMovedToQueueAt != null)
		        strbuilder.AppendFormat("{0}MinMovedToQueueAt={1}\n", pad, minMovedToQueueAt);
					
			if (maxMovedToQueueAt != null)
		        strbuilder.AppendFormat("{0}MaxMovedToQueueAt={1}\n", pad, maxMovedToQueueAt);
					
			
			return strbuilder.ToString();
		}

	}
}
