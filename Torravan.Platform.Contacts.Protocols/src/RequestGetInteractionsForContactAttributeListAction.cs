/*
 * Collects string values into the AttributeList of a RequestGetInteractionsForContact, creating
 * the StringList on first use.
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
  class RequestGetInteractionsForContactAttributeListAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// Each accepted string is appended, so repeated keys build the list in arrival order: "a"
	  /// then "b" gives ["a", "b"]. A KeyValueCollection only ensures the list exists. Unlike the
	  /// scalar actions, this leaves ListParsed untouched and returns the same context.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  var l = ((RequestGetInteractionsForContact)ctx.CurrentObject).AttributeList ??
				(((RequestGetInteractionsForContact)ctx.CurrentObject).AttributeList = new StringList());
	  if (!(val is KeyValueCollection)) l.Add((string)val);
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // A KeyValueCollection passes the check and is not itself appended. Null is
		  // appended as a null entry.
		  return ctx.CurrentObject is RequestGetInteractionsForContact &&
			 	 (val is KeyValueCollection || val == null || val is string);
	  }
	  #endregion
  }
}
