 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Appends one Property to ContactProperties.OtherProperties for each matching entry.
	/// </summary>
	internal class RequestRenderFieldCodesContactPropertiesOtherPropertyAction : IAction
	{
		/// <summary>
		/// val is not read; the Property starts empty and gets its Name and Value from the keys
		/// that follow.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// Creates the list only when it is still null, so later entries append; two entries
			// give two Properties in arrival order.
			if (((ContactProperties)ctx.CurrentObject).OtherProperties == null)
			{
				((ContactProperties)ctx.CurrentObject).OtherProperties = new PropertyList();
			}
			// The new Property becomes the child's CurrentObject, as the Property Name and Value
			// actions require.
			UnmarshalContext childCtx = ctx.CreateChildContext();
			childCtx.CurrentObject = new Property();
			((ContactProperties)ctx.CurrentObject).OtherProperties.Add((Property)childCtx.CurrentObject);
			// Returning the child moves the following keys onto this Property.
			return childCtx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Needs the contact as CurrentObject and a KeyValueCollection or null.
	        return ((ctx.CurrentObject is ContactProperties) && ((val is KeyValueCollection) || (val == null)));
		}
	}
}
