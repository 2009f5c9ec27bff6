 /* Generated source from template. ECalcStyleClass.CLASS XCalcStyle.BODY_STRINGS/FIELD_GETTER_SETTER/TO_STRING/POST_SERIALIZE/POST_PARSE */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Sets the Name of the Property that is the current object.
	/// </summary>
	internal class RequestRenderFieldCodesContactInteractionPropertiesPropertyNameAction : IAction
	{
		/// <summary>
		/// The check tests only the Property type, so this serves Properties from any of the lists
		/// here (AttachedData, OtherProperties or Properties); null stores null.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Property)ctx.CurrentObject).Name = (string)val;
            ctx.ListParsed = true;
            // Keeps the same context so Value can follow on the same Property.
            return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
	        // Accepts a string or null only.
	        return ((ctx.CurrentObject is Property) && ((val is string) || (val == null)));
		}
	}
}
