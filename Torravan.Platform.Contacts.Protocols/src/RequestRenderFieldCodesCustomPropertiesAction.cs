 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Opens a nested CustomProperties object under a RequestRenderFieldCodes.
	/// </summary>
	internal class RequestRenderFieldCodesCustomPropertiesAction : IAction
	{
		/// <summary>
		/// val is not read: even a null val yields a new, empty CustomProperties, and it replaces
		/// any CustomProperties already on the request.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// The child context holds the new object, which the CustomProperties OtherProperty
			// action then expects as CurrentObject.
			UnmarshalContext childCtx = ctx.CreateChildContext();
			CustomProperties value = new CustomProperties();
			childCtx.CurrentObject = value;

			((RequestRenderFieldCodes)ctx.CurrentObject).CustomProperties = value;
			// Returning the child moves the following keys onto the custom properties object.
			return childCtx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Requires a KeyValueCollection or null as the value.
	        return ((ctx.CurrentObject is RequestRenderFieldCodes) && ((val is KeyValueCollection) || (val == null)));
		}
	}
}
