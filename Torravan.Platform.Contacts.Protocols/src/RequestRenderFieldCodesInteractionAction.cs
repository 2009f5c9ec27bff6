/*
 * Starts the nested Interaction part of a RequestRenderFieldCodes message by attaching a new,
 * empty ContactInteractionProperties to the request and returning a child context that holds it,
 * which is the current object the FromAddress, Id, StartDate, Subject, TimeZone and ToAddress
 * actions require.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestRenderFieldCodes' inner attribute 'Interaction'.
	/// </summary>
	class RequestRenderFieldCodesInteractionAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			UnmarshalContext child=ctx.CreateChildContext();
			ContactInteractionProperties value=new ContactInteractionProperties();
			child.CurrentObject=value;
			((ContactServer.Requests.RequestRenderFieldCodes)ctx.CurrentObject).Interaction=value;
			// The collection passed in val is not read here.
			return child;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestRenderFieldCodes && (val is KeyValueCollection || val==null);
		}
	}
}
