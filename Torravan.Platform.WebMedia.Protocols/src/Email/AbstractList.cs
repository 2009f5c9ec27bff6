/*
 * Base for Email collections that keep items in a protected ArrayList filled by subclasses. It
 * exposes count, removal, enumeration and copying straight through to that list. It prints
 * elements with nested indentation and releases the list on Dispose. After Dispose the list field
 * is null, so any further member call fails.
 */
using System;
using System.Text;
using System.Collections;

using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.Email
{
	public abstract class AbstractList : ICollection, IPrintable, IDisposable
	{
		private bool disposing;

		protected AbstractList()
		{
		}

		public void Remove(int idx)
		{
			list.RemoveAt(idx);
		}

		#region ICollection implementation
		public int Count { get { return list.Count; } }

		#endregion


		#region Object override
		public override string ToString()
		{
			return ToString(0);
		}

		/// <summary>
		/// Elements are written one level deeper than ident, and nested IPrintable elements get two
		/// levels. For example, ToString() starts at 0, writes "element[i]" lines at level 1 and
		/// calls the element's ToString(2).
		/// </summary>
		public virtual string ToString(int ident)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("collection:\n");
			ident++;
			StringBuilder spacesBuf = ToStringHelper.CreateIndentBuffer(ident);
			// The second increment only affects the level passed down to nested printables;
			// spacesBuf was already built at the first level.
			ident++;
			for (int i = 0; i < list.Count; ++i)
			{
				builder.Append(spacesBuf);
				object o = list[i];
				if (o is IPrintable)
				{
					builder.AppendFormat( "element[{0}] = {1}\n", i, ((IPrintable)o).ToString(ident));
				}
				else
				{
					builder.AppendFormat( "element[{0}] = {1}\n", i, o);
				}
			}
			return builder.ToString();
		}
		#endregion

		#region IEnumerable impl
		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}

		#endregion
		#region ICollection members
		public void CopyTo(Array array, int index)
		{
			list.CopyTo(array, index);
		}

		public bool IsSynchronized { get { return list.IsSynchronized; } }

		public object SyncRoot { get { return list.SyncRoot; } }
		#endregion

		#region IDisposable members
		/// <summary>
		/// The disposing flag makes repeated calls do nothing, so the list is cleared and dropped
		/// only once.
		/// </summary>
		public  void Dispose()
		{
			if( !disposing ) 
			{
				disposing = true;

				list.Clear();
				list = null;
				GC.SuppressFinalize(this);
			}
		}
		#endregion

		/// <summary>
		/// Created at construction, so it is non-null until Dispose sets it to null.
		/// </summary>
		protected ArrayList list = new ArrayList();

	}
}
