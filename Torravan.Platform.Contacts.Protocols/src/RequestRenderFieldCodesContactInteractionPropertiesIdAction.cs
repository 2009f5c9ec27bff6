using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestRenderFieldCodes' inner attribute 'ContactInteractionProperties' inner attribute 'Id'.
	/// </summary>
	class RequestRenderFieldCodesContactInteractionPropertiesIdAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactInteractionProperties)ctx.CurrentObject).Id=(String)val;
			// Flags the key consumed. The child context stays current for sibling properties.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// Runs only inside the child context, where the current object is
		/// ContactInteractionProperties. The id must be a string or null.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactInteractionProperties && (val is String || val==null);
		}
	}
}
