 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Sets FirstName on the AgentProperties that the Agent action placed in a child context.
	/// </summary>
	internal class RequestRenderFieldCodesAgentPropertiesFirstNameAction : IAction
	{
		/// <summary>
		/// The cast throws unless CheckConditions has confirmed an AgentProperties as
		/// CurrentObject; null is stored as null.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AgentProperties)ctx.CurrentObject).FirstName = (string)val;
            ctx.ListParsed = true;
            // Stays in the same context, so later agent fields reach the same object.
            return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Only a string or null passes.
	        return ((ctx.CurrentObject is AgentProperties) && ((val is string) || (val == null)));
		}
	}
}
