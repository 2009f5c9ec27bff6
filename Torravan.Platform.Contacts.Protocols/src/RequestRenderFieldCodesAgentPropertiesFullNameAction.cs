 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Sets FullName on the AgentProperties held by the current child context.
	/// </summary>
	internal class RequestRenderFieldCodesAgentPropertiesFullNameAction : IAction
	{
		/// <summary>
		/// Requires CheckConditions to have passed first; otherwise the cast throws. The value is
		/// stored as given, with no join of the first and last names.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AgentProperties)ctx.CurrentObject).FullName = (string)val;
            ctx.ListParsed = true;
            // Returns the same context, so the agent stays current.
            return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Strings and null pass; other types are refused.
	        return ((ctx.CurrentObject is AgentProperties) && ((val is string) || (val == null)));
		}
	}
}
