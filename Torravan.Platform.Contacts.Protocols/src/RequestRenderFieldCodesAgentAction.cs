 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Opens a nested AgentProperties object under a RequestRenderFieldCodes.
	/// </summary>
	internal class RequestRenderFieldCodesAgentAction : IAction
	{
		/// <summary>
		/// val is never read: a new, empty AgentProperties is created even when val is null, and it
		/// replaces any Agent set earlier.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// The child context carries the new object, which is the AgentProperties instance the
			// FirstName, Signature and OtherProperty actions expect as CurrentObject.
			UnmarshalContext childCtx = ctx.CreateChildContext();
			AgentProperties value = new AgentProperties();
			childCtx.CurrentObject = value;

			((RequestRenderFieldCodes)ctx.CurrentObject).Agent = value;
			// Returning the child rather than ctx moves the following keys onto the agent.
			return childCtx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Needs a KeyValueCollection or null, matching a nested structure instead of a scalar.
	        return ((ctx.CurrentObject is RequestRenderFieldCodes) && ((val is KeyValueCollection) || (val == null)));
		}
	}
}
