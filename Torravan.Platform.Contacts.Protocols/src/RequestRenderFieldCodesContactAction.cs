 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Opens a nested ContactProperties object under a RequestRenderFieldCodes.
	/// </summary>
	internal class RequestRenderFieldCodesContactAction : IAction
	{
		/// <summary>
		/// val is not read: a new ContactProperties is made even for a null val, and it replaces
		/// any Contact already set on the request.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// The child context holds the new object, which the ContactProperties field actions
			// (Id, Title, OtherProperty and others) then expect as CurrentObject.
			UnmarshalContext childCtx = ctx.CreateChildContext();
			ContactProperties value = new ContactProperties();
			childCtx.CurrentObject = value;

			((RequestRenderFieldCodes)ctx.CurrentObject).Contact = value;
			// Returning the child moves the following keys onto the contact rather than the
			// request.
			return childCtx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Needs a KeyValueCollection or null, since the value is a nested structure.
	        return ((ctx.CurrentObject is RequestRenderFieldCodes) && ((val is KeyValueCollection) || (val == null)));
		}
	}
}
