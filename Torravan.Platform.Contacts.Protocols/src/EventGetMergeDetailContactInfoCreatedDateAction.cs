/*
 * Sets a ContactInfo's CreatedDate by passing the string value through
 * DateTimeConverter.ToDateTime, then keeps the same context.
 */
using System;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting CreatedDate in Object ContactInfo from EventGetMergeDetail
	internal class EventGetMergeDetailContactInfoCreatedDateAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactInfo) ctx.CurrentObject).CreatedDate = DateTimeConverter.ToDateTime((string)(val));
			ctx.ListParsed = true;
			return ctx;
		}

		/// <summary>
		/// This check guards the casts in PerformAction: the current object must be a ContactInfo
		/// and the value a string or null.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is ContactInfo) && 
				((val is string) || (val == null));
		}
	}
}
