using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'EventGetAllCategories' inner attribute 'Name'.
	/// </summary>
	class EventGetAllCategoriesCategoryNameAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Category)ctx.CurrentObject).Name=(String)val;
			// Marks the value as consumed so the context records the list entry as parsed.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// Accepts a null value as well as a string, so a Category name may be cleared. The cast in
		/// PerformAction relies on this check having passed first.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is Category && (val is String || val==null);
		}
	}
}
