 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Sets PrimaryEmailAddress on the current ContactProperties.
	/// </summary>
	internal class RequestRenderFieldCodesContactPropertiesPrimaryEmailAddressAction : IAction
	{
		/// <summary>
		/// The string is stored without any format check; the cast throws unless CheckConditions
		/// has passed, and null stays null.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactProperties)ctx.CurrentObject).PrimaryEmailAddress = (string)val;
            ctx.ListParsed = true;
            // Keeps the same context, so the contact remains current.
            return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Accepts a string or null only.
	        return ((ctx.CurrentObject is ContactProperties) && ((val is string) || (val == null)));
		}
	}
}
