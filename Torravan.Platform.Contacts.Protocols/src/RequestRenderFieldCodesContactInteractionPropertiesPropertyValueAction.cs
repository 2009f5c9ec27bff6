 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Sets the Value of the Property that is the current object, whichever list it belongs to.
	/// </summary>
	internal class RequestRenderFieldCodesContactInteractionPropertiesPropertyValueAction : IAction
	{
		/// <summary>
		/// Stored as a string without conversion; the cast throws unless CheckConditions has
		/// confirmed a Property as CurrentObject.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Property)ctx.CurrentObject).Value = (string)val;
            ctx.ListParsed = true;
            // Returns the same context so Name can still be set on this Property.
            return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Strings and null pass; other types are refused.
	        return ((ctx.CurrentObject is Property) && ((val is string) || (val == null)));
		}
	}
}
