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
	/// Requests that this refresh request start refreshing the persistent custom-contact-level item with the specified index name.
	/// </summary>
	internal class RequestRefreshIndexNameAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		public Torravan.Platform.Commons.Collections.Binding.UnmarshalContext PerformAction(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRefresh)ctx.CurrentObject).IndexName = IndexNameTypeEnumConverter.ToEnum((string)val);
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			// Each RequestRefresh action checks both the target type and the value type, so a key
			// only binds when the current object is a RequestRefresh.
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRefresh && ((val is string) || val == null);
		}
	}

	/// <summary >
	/// Set to a non-empty value to request that this refresh request start refreshing the persistent custom-contact-level items whose index names are listed.
	/// </summary>
	internal class RequestRefreshPersistentsAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		public Torravan.Platform.Commons.Collections.Binding.UnmarshalContext PerformAction(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRefresh)ctx.CurrentObject).Persistents = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRefresh && ((val is string) || val == null);
		}
	}

	/// <summary >
	/// Identifies the file that stores a non-persistent custom-contact-level item that this refresh request wants to refresh.
	/// </summary>
	internal class RequestRefreshFileAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		public Torravan.Platform.Commons.Collections.Binding.UnmarshalContext PerformAction(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRefresh)ctx.CurrentObject).File = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRefresh && ((val is string) || val == null);
		}
	}

	/// <summary >
	/// Specifies the filtering that causes Contact Server to refresh a non-persistent custom-contact-level item and a shared item that is a filtering query.
	/// </summary>
	internal class RequestRefreshQueryAction : Torravan.Platform.Commons.Collections.Binding.IAction
	{
		public Torravan.Platform.Commons.Collections.Binding.UnmarshalContext PerformAction(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			((Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRefresh)ctx.CurrentObject).Query = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, Torravan.Platform.Commons.Collections.Binding.UnmarshalContext ctx)
		{
			return ctx.CurrentObject is Torravan.Platform.Contacts.Protocols.ContactServer.Requests.RequestRefresh && ((val is string) || val == null);
		}
	}

}
