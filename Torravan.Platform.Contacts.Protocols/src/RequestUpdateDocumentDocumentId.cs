using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestUpdateDocument' inner attribute 'DocumentId'.
	/// </summary>
	class RequestUpdateDocumentDocumentIdAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestUpdateDocument)ctx.CurrentObject).DocumentId=(String)val;
			// Same context returned, so later keys still update this request.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// Every RequestUpdateDocument action checks the current object type first, then the
		/// value's wire type or null.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestUpdateDocument && (val is String || val==null);
		}
	}
	/// <summary>
	/// Provides an action to parse a message for the 'RequestUpdateDocument' inner attribute 'MimeType'.
	/// </summary>
	class RequestUpdateDocumentMimeTypeAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestUpdateDocument)ctx.CurrentObject).MimeType=(String)val;
			// Flags the key consumed.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The MIME type must be a string or null.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestUpdateDocument && (val is String || val==null);
		}
	}
	/// <summary>
	/// Provides an action to parse a message for the 'RequestUpdateDocument' inner attribute 'TheName'.
	/// </summary>
	class RequestUpdateDocumentTheNameAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestUpdateDocument)ctx.CurrentObject).TheName=(String)val;
			// Flags the key consumed.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The name ('TheName') must be a string or null.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestUpdateDocument && (val is String || val==null);
		}
	}
	/// <summary>
	/// Provides an action to parse a message for the 'RequestUpdateDocument' inner attribute 'Description'.
	/// </summary>
	class RequestUpdateDocumentDescriptionAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestUpdateDocument)ctx.CurrentObject).Description=(String)val;
			// Flags the key consumed.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The description must be a string or null.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestUpdateDocument && (val is String || val==null);
		}
	}
	/// <summary>
	/// Provides an action to parse a message for the 'RequestUpdateDocument' inner attribute 'TheSize'.
	/// </summary>
	class RequestUpdateDocumentTheSizeAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestUpdateDocument)ctx.CurrentObject).TheSize=(NullableInt)(Int32)val;
			// Flags the key consumed.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The size must be a boxed Int32 or null to match the unboxing cast.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestUpdateDocument && (val is Int32 || val==null);
		}
	}
	/// <summary>
	/// Provides an action to parse a message for the 'RequestUpdateDocument' inner attribute 'Content'.
	/// </summary>
	class RequestUpdateDocumentContentAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestUpdateDocument)ctx.CurrentObject).Content=(byte[])val;
			// Flags the key consumed. The array is assigned by reference.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// Content must be a byte array or null.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestUpdateDocument && (val is byte[] || val==null);
		}
	}
}
