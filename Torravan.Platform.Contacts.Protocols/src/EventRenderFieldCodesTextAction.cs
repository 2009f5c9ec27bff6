 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Copies a string value onto the Text of an EventRenderFieldCodes being unmarshalled, writing
	/// into the existing object without opening a child context.
	/// </summary>
	internal class EventRenderFieldCodesTextAction : IAction
	{
		/// <summary>
		/// PerformAction is only valid after CheckConditions has returned true; if CurrentObject is
		/// not an EventRenderFieldCodes, the cast throws InvalidCastException.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Events.EventRenderFieldCodes)ctx.CurrentObject).Text = (string)val;
            ctx.ListParsed = true;
            // Returns the same context, so the event stays the target for the keys that follow.
            return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Null passes as well as a string, and it then sets Text to null.
	        return ((ctx.CurrentObject is Events.EventRenderFieldCodes) && ((val is string) || (val == null)));
		}
	}
}
