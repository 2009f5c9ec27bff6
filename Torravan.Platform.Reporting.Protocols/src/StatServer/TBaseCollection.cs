using System;

using Torravan.Platform.Reporting.Protocols.Internal;


namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	/// <summary>
	/// Generic base collection.
	/// </summary> 
	public abstract class TBaseCollection<T> : BaseCollection
	{
		#region Public_methods

		/// <summary>
		/// Operator [].
		/// </summary>
		/// <param name="i">Item index.</param>
		/// <returns>Item.</returns>
		/// <exception cref="ArgumentOutOfRangeException">If <c>i</c> out of range.</exception>
		public T this[Int32 i]
		{
			// The cast throws InvalidCastException if an element of another type was added through
			// the base items list.
			get { return (T)items[i]; }
		}

		#endregion


		#region Internal_methods

		/// <summary>
		/// Adds the specified element to the collection.
		/// </summary>
		/// <param name="elm">The element.</param>
		internal int Add(T elm)
		{
			// This returns the index of the new element. Being internal, only this assembly can
			// fill the collection.
			return items.Add(elm);
		}

    /// <summary>
    /// Returns type of the element stored in collection
    /// </summary>
    /// <returns>Element type</returns>
    public override Type GetElementType()
		{
			// DecodeFromXml uses this type to rebuild each element, so T must be something
			// StatObjectXmlEngine can create.
			return typeof(T);
		}

		#endregion
	}
}
