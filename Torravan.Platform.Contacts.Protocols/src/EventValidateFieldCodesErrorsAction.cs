 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Copies a KeyValueCollection onto the Errors of an EventValidateFieldCodes being
	/// unmarshalled.
	/// </summary>
	internal class EventValidateFieldCodesErrorsAction : IAction
	{
		/// <summary>
		/// Assigns the whole collection object in one step and creates no child context, unlike the
		/// actions here that build nested objects field by field.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Events.EventValidateFieldCodes)ctx.CurrentObject).Errors = (KeyValueCollection)val;
            ctx.ListParsed = true;
            // Returns the unchanged context, so the event remains the current object.
            return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Null is accepted, which leaves Errors null.
	        return ((ctx.CurrentObject is Events.EventValidateFieldCodes) && ((val is KeyValueCollection) || (val == null)));
		}
	}
}
