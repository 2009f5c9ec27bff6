 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Sets Id on the current ContactProperties from a string value.
	/// </summary>
	internal class RequestRenderFieldCodesContactPropertiesIdAction : IAction
	{
		/// <summary>
		/// The cast requires CheckConditions to have confirmed a ContactProperties first; a null
		/// val leaves Id null.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactProperties)ctx.CurrentObject).Id = (string)val;
            ctx.ListParsed = true;
            // Returns the same context, so other contact fields follow on this object.
            return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Accepts a string or null; other types fail.
	        return ((ctx.CurrentObject is ContactProperties) && ((val is string) || (val == null)));
		}
	}
}
