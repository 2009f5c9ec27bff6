/*
 * Binds a received value to the Time property of an EventGetServerTime while a message is
 * unmarshalled. CheckConditions decides whether this action applies to the current object and
 * value. PerformAction then converts the string to a DateTime and stores it.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.Internal;
namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// -------------------------------------------------------
	//  .Net wrappers on Response Event definitions
	// -------------------------------------------------------
	using System.ComponentModel;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Contacts.Protocols.ContactServer;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;
	using Torravan.Platform.Contacts.Protocols.Internal;
	/// <summary >
	/// Indicates when the requested action was performed.
	/// </summary>
	internal class EventGetServerTimeTimeAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		/// <summary>
		/// Casts the context's current object and the value without checking them again, so it
		/// relies on CheckConditions having passed first. It hands back the same context it was
		/// given.
		/// </summary>
		public Torravan.Platform.Commons.Collections.Binding.UnmarshalContext PerformAction(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			((Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetServerTime)ctx.CurrentObject).Time = Torravan.Platform.Commons.Protocols.Internal.Custom.DateTimeConverter.ToDateTime((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			// A null value also passes, and it then reaches the date converter as a null string.
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Events.EventGetServerTime && ((val is string) || val == null);
		}
	}

}
