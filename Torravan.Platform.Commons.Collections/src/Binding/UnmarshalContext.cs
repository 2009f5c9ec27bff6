/*
 * Tracks one level of an unmarshal: its parent, the object being built, the list being walked and
 * an accumulated log; BindingEngine moves between contexts through ParentContext.
 */
using System;
namespace Torravan.Platform.Commons.Collections.Binding {
	public class UnmarshalContext : IDisposable {
		private UnmarshalContext parentContext = null;
		private object currentObject = null;
		private	KeyValueCollection kvlist;
		private	string log = "";
		private bool listParsed = false;
		private bool canBeEmpty = false;
		
		/// <summary>
		/// Private, so contexts come only from CreateRootContext, which has no parent, or
		/// CreateChildContext, which links to this one.
		/// </summary>
		private UnmarshalContext() {
		}
	
		public UnmarshalContext ParentContext {
			get{
				return parentContext;
			}
		}
		public UnmarshalContext CreateChildContext()	{
			UnmarshalContext context = new UnmarshalContext();
			context.parentContext = this;
			return context;
		}

		public static UnmarshalContext CreateRootContext() {
			UnmarshalContext context = new UnmarshalContext();
			return context;
		}

		public object CurrentObject	{
			get {
				return currentObject;
			}
			set {
				currentObject = value;
			}
		}
		public KeyValueCollection KvList{
			get {
				return kvlist;
			}
		}
		internal void SetKvList(KeyValueCollection kvlist)	{
			this.kvlist = kvlist;
		}
		
		[ Obsolete("Will be removed in next release") ]
		public int Index {
			get {
				return 0;
			}
		}
		public string Log {
			get {
				return log;
			}
			set {
				log = value;
			}
		}
		/// <summary>
		/// When an action sets this true, the engine does not recurse into a nested collection
		/// value itself.
		/// </summary>
		public bool ListParsed {
			get {
				return listParsed;
			}
			set {
				listParsed = value;
			}
		}
		public bool CanBeEmpty {
			get {
				return canBeEmpty;
			}
			set {
				canBeEmpty = value;
			}
		}


		/// <summary>
		/// Log and the flags are kept; only references are cleared.
		/// </summary>
		public void Dispose() {
			parentContext = null;
			currentObject = null;
			kvlist = null;
		}
	}
}
