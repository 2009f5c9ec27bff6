/*
 * Unlike the scalar actions, this one opens a nested object. It creates an empty StandardResponse,
 * attaches it to the RequestUpdateStandardResponse and returns a child context whose current
 * object is the new StandardResponse.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Contacts.Protocols.Internal;
namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// -------------------------------------------------------
	//  .Net wrappers on Request Event definitions
	// -------------------------------------------------------
	using Torravan.Platform.Contacts.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Contacts.Protocols.ContactServer;
	using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
	/// <summary >
	/// Updates a standard response.
	/// </summary>
	internal class RequestUpdateStandardResponseStandardResponseAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		public Torravan.Platform.Commons.Collections.Binding.UnmarshalContext PerformAction(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			// The child context is created from ctx; ctx keeps the request as its current object.
			UnmarshalContext newctx = ctx.CreateChildContext();
			Torravan.Platform.Contacts.Protocols.ContactServer.StandardResponse standardResponse = new Torravan.Platform.Contacts.Protocols.ContactServer.StandardResponse();
			// The nested object is set before the context is returned, so whatever uses newctx
			// sees the StandardResponse and not the request.
			newctx.CurrentObject = standardResponse;
			((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUpdateStandardResponse)ctx.CurrentObject).StandardResponse = standardResponse;
			// val is not read here; its contents are left to whatever processes the returned
			// context.
			return newctx;
		}

		public bool CheckConditions(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			// Accepts a KeyValueCollection or null, the shape of a nested structure.
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestUpdateStandardResponse && ((val is KeyValueCollection) || val == null);
		}
	}

}
