/*
 * Sets the Action of a RequestUpdateInteraction by converting the incoming string with
 * CoBrowseActionEnumConverter.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using System;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /**
	 * This code was automatically generated.
	 * Do not modify!
	 */
	internal class RequestUpdateInteractionActionAction : IAction
	{
		/// <summary>
		/// The enum value is derived here from text, so the property never holds the raw string.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((RequestUpdateInteraction)ctx.CurrentObject).Action = CoBrowseActionEnumConverter.ToEnum((string)val);
			ctx.ListParsed = true;
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Requires a RequestUpdateInteraction as current object and a string or null value.
			return (ctx.CurrentObject is RequestUpdateInteraction) && (val is string || val == null);
		}
	}
}
