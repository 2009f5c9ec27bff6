/*
 * Two binding actions fill a RequestDeleteStandardResponse from parsed key-values: one stores the
 * StandardResponseId string, the other the Version number. Each CheckConditions accepts only that
 * request type as the current object, with a value of the expected type or null. Each
 * PerformAction writes the value, sets ListParsed and returns the unchanged context.
 */
using System;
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
	using System;
	using Torravan.Platform.Contacts.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Contacts.Protocols.ContactServer;
	using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
	/// <summary >
	/// Deletes the specified standard response.
	/// </summary>
	internal class RequestDeleteStandardResponseStandardResponseIdAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		/// Casting null to string yields null, so a null value clears StandardResponseId.
		/// </summary>
		public Torravan.Platform.Commons.Collections.Binding.UnmarshalContext PerformAction(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDeleteStandardResponse)ctx.CurrentObject).StandardResponseId = (string)val;
			ctx.ListParsed = true;
			// Returns the same context, since the identifier is a scalar.
			return ctx;
		}

		/// <summary>
		/// Ignores the key and checks only the target type and that the value is a string or null.
		/// </summary>
		public bool CheckConditions(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDeleteStandardResponse && ((val is string) || val == null);
		}
	}

	internal class RequestDeleteStandardResponseVersionAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		/// Unboxes to int and wraps it as NullableInt; 3 stores Version = 3.
		/// </summary>
		public Torravan.Platform.Commons.Collections.Binding.UnmarshalContext PerformAction(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDeleteStandardResponse)ctx.CurrentObject).Version = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
		}

		/// <summary>
		/// Requires an int or null, so a version sent as text such as "3" is rejected.
		/// </summary>
		public bool CheckConditions(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestDeleteStandardResponse && ((val is int) || val == null);
		}
	}

}
