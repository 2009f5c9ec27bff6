/*
 * Stores the string value as the Keys of a RequestGetProperties, as a single unsplit string.
 */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting Keys in Object  RequestGetProperties
	internal class RequestGetPropertiesKeysAction : IAction
	{
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestGetProperties) ctx.CurrentObject).Keys = (string) val;
			ctx.ListParsed = true;
			return ctx;
		}

        /// <summary>
        /// This check guards the casts in PerformAction: a RequestGetProperties current object and
        /// a string or null value.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is RequestGetProperties) && 
				((val is string) || (val == null));
		}
	}
}
