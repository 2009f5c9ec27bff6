 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Sets FirstName on the ContactProperties created by the Contact action.
	/// </summary>
	internal class RequestRenderFieldCodesContactPropertiesFirstNameAction : IAction
	{
		/// <summary>
		/// Valid only after CheckConditions has passed; the cast throws for any other
		/// CurrentObject. Null stores null.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactProperties)ctx.CurrentObject).FirstName = (string)val;
            ctx.ListParsed = true;
            // Returns the same context, so the contact stays current.
            return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Passes for a string or null only.
	        return ((ctx.CurrentObject is ContactProperties) && ((val is string) || (val == null)));
		}
	}
}
