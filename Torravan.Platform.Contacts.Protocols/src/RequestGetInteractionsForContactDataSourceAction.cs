/*
 * Maps a string value onto the DataSource of a RequestGetInteractionsForContact through
 * DataSourceTypeEnumConverter.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  class RequestGetInteractionsForContactDataSourceAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// The text is cast to string and passed to DataSourceTypeEnumConverter.ToEnum, and the
	  /// converter's result is assigned.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((RequestGetInteractionsForContact)ctx.CurrentObject).DataSource = DataSourceTypeEnumConverter.ToEnum((string)val);
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Only string or null is accepted, which matches the cast made before the conversion.
		  return ctx.CurrentObject is RequestGetInteractionsForContact
			  && (val is string || val == null);
	  }

	  #endregion
  }
}
