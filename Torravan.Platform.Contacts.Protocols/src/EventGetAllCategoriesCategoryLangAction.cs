using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'EventGetAllCategories' inner attribute 'Lang'.
	/// </summary>
	class EventGetAllCategoriesCategoryLangAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Category)ctx.CurrentObject).Language=(String)val;
			// Marks the entry parsed and keeps the same Category as the target for further
			// attributes.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The wire attribute is named 'Lang' but fills the Language property. The check still
		/// requires a Category and a string or null.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is Category && (val is String || val==null);
		}
	}
}
