 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Sets LastName on the current ContactProperties.
	/// </summary>
	internal class RequestRenderFieldCodesContactPropertiesLastNameAction : IAction
	{
		/// <summary>
		/// Relies on CheckConditions having passed; the cast throws for any other CurrentObject.
		/// Null is stored as null.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactProperties)ctx.CurrentObject).LastName = (string)val;
            ctx.ListParsed = true;
            // Returns the unchanged context for the next contact field.
            return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // A string or null is required.
	        return ((ctx.CurrentObject is ContactProperties) && ((val is string) || (val == null)));
		}
	}
}
