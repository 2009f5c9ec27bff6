 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Adds one Property to AgentProperties.OtherProperties for each matching entry.
	/// </summary>
	internal class RequestRenderFieldCodesAgentPropertiesOtherPropertyAction : IAction
	{
		/// <summary>
		/// val is ignored; the new Property starts empty and is filled by later keys.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// Creates the list only on first use, so later entries append instead of replacing it;
			// two entries give a list of two Properties in arrival order.
			if (((AgentProperties)ctx.CurrentObject).OtherProperties == null)
			{
				((AgentProperties)ctx.CurrentObject).OtherProperties = new PropertyList();
			}
			// The new Property becomes the child's CurrentObject, where the Property Name and
			// Value actions set its fields.
			UnmarshalContext childCtx = ctx.CreateChildContext();
			childCtx.CurrentObject = new Property();
			((AgentProperties)ctx.CurrentObject).OtherProperties.Add((Property)childCtx.CurrentObject);
			// Returning the child moves the following keys onto this Property until the caller
			// leaves it.
			return childCtx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Needs the agent as current object and a KeyValueCollection or null value.
	        return ((ctx.CurrentObject is AgentProperties) && ((val is KeyValueCollection) || (val == null)));
		}
	}
}
