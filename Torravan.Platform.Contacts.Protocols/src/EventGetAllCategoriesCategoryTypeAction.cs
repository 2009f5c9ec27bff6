using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'EventGetAllCategories' inner attribute 'Type'.
	/// </summary>
	class EventGetAllCategoriesCategoryTypeAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((Category)ctx.CurrentObject).Type=(NullableInt)(Int32)val;
			// The value is unboxed to Int32 and then wrapped as NullableInt before assignment. A
			// short or byte would not unbox as Int32.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The type check allows only a boxed Int32 or null. A long or a numeric string fails here
		/// and never reaches the unboxing cast below.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is Category && (val is Int32 || val==null);
		}
	}
}
