/*
 * Creates an empty StandardResponse, makes it the StandardResponse of a
 * RequestAddStandardResponse, and returns a child context that holds it, so the nested keys fill
 * the response rather than the request.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting StandardResponse in Object RequestAddStandardResponse
	internal class RequestAddStandardResponseStandardResponseAction : IAction
	{
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// The parent context keeps the request as its current object, and the assignment below
			// depends on that.
			var childContext = ctx.CreateChildContext();

			var obj = new StandardResponse();
			childContext.CurrentObject = obj;

			((RequestAddStandardResponse) ctx.CurrentObject).StandardResponse = obj;

			return childContext;
		}

        /// <summary>
        /// val is not read, so a repeated key replaces the StandardResponse with a new empty one.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is RequestAddStandardResponse) && ((val is KeyValueCollection) || (val == null));
		}
	}
}
