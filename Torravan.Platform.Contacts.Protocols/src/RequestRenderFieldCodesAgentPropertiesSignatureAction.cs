 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Sets Signature on the current AgentProperties from a string value.
	/// </summary>
	internal class RequestRenderFieldCodesAgentPropertiesSignatureAction : IAction
	{
		/// <summary>
		/// Relies on CheckConditions having passed; the cast throws for any other CurrentObject.
		/// The string is stored unchanged, and null stays null.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((AgentProperties)ctx.CurrentObject).Signature = (string)val;
            ctx.ListParsed = true;
            // Returns the same context so the agent keeps receiving fields.
            return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Passes only for a string or null.
	        return ((ctx.CurrentObject is AgentProperties) && ((val is string) || (val == null)));
		}
	}
}
