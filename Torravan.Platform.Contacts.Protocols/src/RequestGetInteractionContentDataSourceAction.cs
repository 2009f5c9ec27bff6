/*
 * Sets the DataSource of a RequestGetInteractionContent by converting the incoming string with
 * DataSourceTypeEnumConverter.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /**
	 * This code was automatically generated.
	 * Do not modify!
	 */
	internal class RequestGetInteractionContentDataSourceAction : IAction
	{
		/// <summary>
		/// The enum value is derived here from text, so the property never holds the raw string.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((RequestGetInteractionContent)ctx.CurrentObject).DataSource = DataSourceTypeEnumConverter.ToEnum((string)val);
			ctx.ListParsed = true;
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Matches a string or null value, the type the converter is given.
			return (ctx.CurrentObject is RequestGetInteractionContent) && (val is string || val == null);
		}
	}
}
