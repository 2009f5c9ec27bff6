/*
 * Converts the IncludeBinaryContent string of a RequestGetDocument through BoolConverter and
 * stores the result on the request held as the context's current object, while CheckConditions
 * admits only that object type with a string or null value.
 */
using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestGetDocument' inner attribute 'IncludeBinaryContent'.
	/// </summary>
	class RequestGetDocumentIncludeBinaryContentAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestGetDocument)ctx.CurrentObject).IncludeBinaryContent=BoolConverter.ToBool((String)val);
			ctx.ListParsed=true;
			// Returns the same context rather than a child, since this attribute opens no nested
			// object.
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestGetDocument && (val is String || val==null);
		}
	}
}
