 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Appends one Property to the OtherProperties of a ContactInteractionProperties, separate from
	/// its AttachedData list.
	/// </summary>
	internal class RequestRenderFieldCodesContactInteractionPropertiesOtherPropertyAction : IAction
	{
		/// <summary>
		/// val is ignored; each call adds a new, empty Property.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// Makes the list lazily on the first entry and keeps it afterwards, so two entries
			// produce two Properties rather than one replacing the other.
			if (((ContactInteractionProperties)ctx.CurrentObject).OtherProperties == null)
			{
				((ContactInteractionProperties)ctx.CurrentObject).OtherProperties = new PropertyList();
			}
			// The child context targets the new Property, so the Property Name and Value actions
			// can fill it.
			UnmarshalContext childCtx = ctx.CreateChildContext();
			childCtx.CurrentObject = new Property();
			((ContactInteractionProperties)ctx.CurrentObject).OtherProperties.Add((Property)childCtx.CurrentObject);
			// Returning the child redirects the following keys to this Property.
			return childCtx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Needs the interaction object as CurrentObject and a KeyValueCollection or null.
	        return ((ctx.CurrentObject is ContactInteractionProperties) && ((val is KeyValueCollection) || (val == null)));
		}
	}
}
