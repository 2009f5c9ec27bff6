using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestGetDocument' inner attribute 'DataSource'.
	/// </summary>
	class RequestGetDocumentDataSourceAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestGetDocument)ctx.CurrentObject).DataSource=DataSourceTypeEnumConverter.ToEnum((String)val);
			// Flags the key parsed once the enum value is stored.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The data source arrives as text. DataSourceTypeEnumConverter maps it to the enum, so the
		/// guard accepts a string or null.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestGetDocument && (val is String || val==null);
		}
	}
}
