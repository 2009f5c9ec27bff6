 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Appends one Property to CustomProperties.Properties for each matching entry.
	/// </summary>
	internal class RequestRenderFieldCodesCustomPropertiesOtherPropertyAction : IAction
	{
		/// <summary>
		/// val is ignored; each entry starts as an empty Property.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// Creates the list only on the first entry, so later entries add to it; three entries
			// leave three Properties in the order they arrived.
			if (((CustomProperties)ctx.CurrentObject).Properties == null)
			{
				((CustomProperties)ctx.CurrentObject).Properties = new PropertyList();
			}
			// The child context targets the new Property, so the Property Name and Value actions
			// can fill it.
			UnmarshalContext childCtx = ctx.CreateChildContext();
			childCtx.CurrentObject = new Property();
			((CustomProperties)ctx.CurrentObject).Properties.Add((Property)childCtx.CurrentObject);
			// Returning the child sends the following keys to this Property.
			return childCtx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Needs a CustomProperties as CurrentObject and a KeyValueCollection or null.
	        return ((ctx.CurrentObject is CustomProperties) && ((val is KeyValueCollection) || (val == null)));
		}
	}
}
