using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestAddDocument' inner attribute 'DocumentId'.
	/// </summary>
	class RequestAddDocumentDocumentIdAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestAddDocument)ctx.CurrentObject).DocumentId=(String)val;
			// Returning the same context, not a child, keeps later keys on this request.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// Every RequestAddDocument action shares this shape: the current object must be that
		/// request, and the value must match the property's wire type or be null.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestAddDocument && (val is String || val==null);
		}
	}
	/// <summary>
	/// Provides an action to parse a message for the 'RequestAddDocument' inner attribute 'MimeType'.
	/// </summary>
	class RequestAddDocumentMimeTypeAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestAddDocument)ctx.CurrentObject).MimeType=(String)val;
			// Flags the key consumed.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The MIME type is text. A string or null is accepted.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestAddDocument && (val is String || val==null);
		}
	}
	/// <summary>
	/// Provides an action to parse a message for the 'RequestAddDocument' inner attribute 'TheName'.
	/// </summary>
	class RequestAddDocumentTheNameAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestAddDocument)ctx.CurrentObject).TheName=(String)val;
			// Flags the key consumed.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The name is stored under 'TheName'. A string or null is accepted.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestAddDocument && (val is String || val==null);
		}
	}
	/// <summary>
	/// Provides an action to parse a message for the 'RequestAddDocument' inner attribute 'Description'.
	/// </summary>
	class RequestAddDocumentDescriptionAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestAddDocument)ctx.CurrentObject).Description=(String)val;
			// Flags the key consumed.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The description may be null. Other types are rejected.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestAddDocument && (val is String || val==null);
		}
	}
	/// <summary>
	/// Provides an action to parse a message for the 'RequestAddDocument' inner attribute 'TheSize'.
	/// </summary>
	class RequestAddDocumentTheSizeAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestAddDocument)ctx.CurrentObject).TheSize=(NullableInt)(Int32)val;
			// Flags the key consumed.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The size must be a boxed Int32 or null, matching the unboxing cast below.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestAddDocument && (val is Int32 || val==null);
		}
	}
	/// <summary>
	/// Provides an action to parse a message for the 'RequestAddDocument' inner attribute 'Content'.
	/// </summary>
	class RequestAddDocumentContentAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestAddDocument)ctx.CurrentObject).Content=(byte[])val;
			// Flags the key consumed. The array is stored by reference.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// Binary content must be a byte array or null. Text content does not match.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestAddDocument && (val is byte[] || val==null);
		}
	}
}
