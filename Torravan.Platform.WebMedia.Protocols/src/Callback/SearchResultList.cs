/*
 * Provides a typed collection of SearchResult items plus the XML codec that fills one from a
 * message attribute. During decoding the codec asks CreateList for an empty SearchResultList and
 * CreateComplexType for each element. Its GetList also accepts a list stored under the "req" key
 * when nothing is found under the given attribute id.
 */
using System;
using System.Text;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Connection.Xml;

namespace Torravan.Platform.WebMedia.Protocols.Callback
{
	/// <summary>
	/// The typed members write InnerList directly, so CollectionBase's validation hooks run only
	/// for changes made through the non-generic IList interface.
	/// </summary>
	public class SearchResultList : CollectionBase
	{
		#region Public Properties
	
		public SearchResult this[int index]
		{
			get { return (SearchResult)InnerList[index]; }
			set { InnerList[index] = value; }
		}
		#endregion

    
		#region Public Methods
	
		/// <summary>
		/// Returns the index the item was stored at; duplicates and null are accepted because
		/// InnerList does no checks.
		/// </summary>
		public int Add(SearchResult value)
		{
			return InnerList.Add(value);
		}

		public int IndexOf(SearchResult value)
		{
			return InnerList.IndexOf(value);
		}

		public void Insert(int index, SearchResult value)
		{
			InnerList.Insert(index, value);
		}

		public void Remove(SearchResult value)
		{
			InnerList.Remove(value);
		}

		public bool Contains(SearchResult value)
		{
			return InnerList.Contains(value);
		}

		#endregion

		#region CollectionBase overrides
		/// <summary>
		/// Reached for IList-based inserts and sets. The base call rejects null with
		/// ArgumentNullException before the type check rejects any other type with
		/// ArgumentException.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate (value);
			if(! (value is SearchResult))
			{
				throw new ArgumentException("value must be of type SearchResult.", "value");
			}
		}
		#endregion

    #region Object methods
    /// <summary>
    /// The 4096-character starting buffer only sizes the builder; formatting is done by
    /// ToStringHelper at indent level 0 with both hide and truncate off.
    /// </summary>
    public override string ToString()
    {
      StringBuilder buf = new StringBuilder(4096);
      ToStringHelper.AppendLogValue( buf, this, 0, false, false );
      return buf.ToString();
    }
    #endregion
	
	}

  /// <summary>
  /// Stateless apart from the three hooks below; the list type and element factory it returns
  /// decide what a decoded SearchResultList attribute holds.
  /// </summary>
  class SearchResultListCodec : XmlComplexTypeListCodec
  {
    #region List operations
    override protected IComplexClass CreateComplexType(object state, string attributeId)
    {
      return SearchResult.Create();
    }

    override protected IList CreateList(object state, string attributeId)
    {
      return new SearchResultList();
    }

    /// <summary>
    /// Null-coalescing fallback: if nothing is stored under attributeId, the list under "req" (the
    /// XML name EventSearchResultData registers for this attribute) is used.
    /// </summary>
    override protected IList GetList(object state, string attributeId)
    {
      return base.GetList(state, attributeId) ?? base.GetList(state, "req");
    }
    #endregion

		#region Logging
		/// <summary>
		/// Fixed type label the logging output shows for this list.
		/// </summary>
		public override string GetLogType()
		{
			return "SearchResultList";
}
		#endregion
  }
}
