 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Sets FullName on the current ContactProperties.
	/// </summary>
	internal class RequestRenderFieldCodesContactPropertiesFullNameAction : IAction
	{
		/// <summary>
		/// Stored exactly as given, with no join of FirstName and LastName; the cast throws unless
		/// CheckConditions has passed.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactProperties)ctx.CurrentObject).FullName = (string)val;
            ctx.ListParsed = true;
            // Keeps the context, so the next contact field reaches the same object.
            return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Only a string or null is accepted.
	        return ((ctx.CurrentObject is ContactProperties) && ((val is string) || (val == null)));
		}
	}
}
