/*
 * Builds objects from key-value lists: a subclass registers actions, the resolver supplies a
 * starting context, and BindingEngine walks the list.
 */
using System;
using Torravan.Platform.Commons.Collections.Binding.Internal;

namespace Torravan.Platform.Commons.Collections.Binding {
	public abstract class AbstractBindingFactory : IBindingFactory, IDisposable
	{
		protected ActionsTable actions = new ActionsTable();
		private IResolver resolver;
		private bool disposing = false;

		protected abstract void FillActions();
		public abstract KeyValueCollection Marshal(Object obj);
		/// <summary>
		/// FillActions runs before any derived constructor body, so it cannot rely on fields set
		/// there.
		/// </summary>
		public AbstractBindingFactory(IResolver resolver) {
			this.resolver = resolver;
			FillActions();
		}
		public Object Unmarshal(KeyValueCollection kvvalue) {
			return Unmarshal(null, kvvalue);
		}
		public Object Unmarshal(string key, KeyValueCollection kvlist)	{
			if(resolver != null)
			{				
				UnmarshalContext ctx = resolver.Resolve(key, kvlist);
				// The engine may replace ctx by reference; null is returned when no entry was
				// applied or no resolver is set.
				if(BindingEngine.Unmarshal(kvlist, actions, ref ctx))
				{
					return ctx.CurrentObject;
				}
			}
			return null;
		}
		public void Dispose() {
			if(!disposing)
			{
				disposing = true;
				actions.Dispose();
				actions = null;
				resolver = null;
				GC.SuppressFinalize(this);
			}
		}
	}

}
