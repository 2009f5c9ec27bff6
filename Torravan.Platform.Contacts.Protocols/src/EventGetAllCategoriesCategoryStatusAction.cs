using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'EventGetAllCategories' inner attribute 'Status'.
	/// </summary>
	class EventGetAllCategoriesCategoryStatusAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Category)ctx.CurrentObject).Status=(String)val;
			// Flags the entry as parsed. The same context is returned, so later keys still target
			// this Category.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// Same guard as the other Category string fields: the current object must be a Category
		/// and the value a string or null.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is Category && (val is String || val==null);
		}
	}
}
