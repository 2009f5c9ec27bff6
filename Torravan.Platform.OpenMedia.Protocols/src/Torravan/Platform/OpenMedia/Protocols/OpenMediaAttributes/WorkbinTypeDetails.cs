/*
 * Holds an optional workbin type, view string and active flag, and renders the ones that are set
 * as Name=value lines indented by eight spaces per level, with the same rules as the statistics
 * class.
 */
using System.Text;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes
{
	public class WorkbinTypeDetails
	{
		private NullableWorkbinType workbinType;
		public NullableWorkbinType WorkbinType
		{
			get
			{ 
				return workbinType;
			}
			set
			{
				workbinType=value;
			}
		}

		private string view;
		public string View
		{
			get
			{ 
				return view;
			}
			set
			{
				view=value;
			}
		}

		private NullableBool active;
		public NullableBool Active
		{
			get
			{ 
				return active;
			}
			set
			{
				active=value;
			}
		}

		public override string ToString()
		{
			return ToString(0);
		}
		
		public string ToString(int ident)
		{
			StringBuilder strbuilder = new StringBuilder();
			
		    string pad = new string(' ', ident * 8);
			
		    // Casting to object makes this a plain reference null check, so any == operator
		    // declared on the wrapper type is not used.
		    if ((object)workbinType != null)
		        strbuilder.AppendFormat("{0}WorkbinType={1}\n", pad, workbinType);
				
			// An empty view is still printed, as "View=" with nothing after it; only null
			// suppresses the line.
			if (view != null)
		        strbuilder.AppendFormat("{0}View={1}\n", pad, view.ToString());
			
		    if ((object)active != null)
		        strbuilder.AppendFormat("{0}Active={1}\n", pad, active);
					
			
			return strbuilder.ToString();
		}

	}
}
