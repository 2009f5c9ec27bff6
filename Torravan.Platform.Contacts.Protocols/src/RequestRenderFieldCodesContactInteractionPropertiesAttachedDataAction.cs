 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Appends one Property to the AttachedData of a ContactInteractionProperties for each matching
	/// entry.
	/// </summary>
	internal class RequestRenderFieldCodesContactInteractionPropertiesAttachedDataAction : IAction
	{
		/// <summary>
		/// val is not read; the Property is created empty and filled through the child context.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// Creates the list only on first use, so repeated entries accumulate; three entries
			// leave three Properties in the order they arrived.
			if (((ContactInteractionProperties)ctx.CurrentObject).AttachedData == null)
			{
				((ContactInteractionProperties)ctx.CurrentObject).AttachedData = new PropertyList();
			}
			// The child's CurrentObject is the new Property, which the Property Name and Value
			// actions accept.
			UnmarshalContext childCtx = ctx.CreateChildContext();
			childCtx.CurrentObject = new Property();
			((ContactInteractionProperties)ctx.CurrentObject).AttachedData.Add((Property)childCtx.CurrentObject);
			// Returning the child sends the following keys to this Property rather than to the
			// interaction object.
			return childCtx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Requires a ContactInteractionProperties as current object and a KeyValueCollection
	        // or null.
	        return ((ctx.CurrentObject is ContactInteractionProperties) && ((val is KeyValueCollection) || (val == null)));
		}
	}
}
