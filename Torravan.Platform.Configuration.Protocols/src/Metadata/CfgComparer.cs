using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Linq;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
	/// <summary>
	/// Class used to compare object, structure and or keyvalue collection/list.
	/// </summary>
	public abstract class CfgComparer : IEqualityComparer, IEqualityComparer<XNode>
	{
		#region IEqualityComparer<XNode> Members

		/// <summary>
		/// Implementations must return equal hashes for elements that equals2 treats as equal, or
		/// LINQ set operators will miss matches.
		/// </summary>
		protected internal abstract int getHashCode2(XNode obj);

		protected internal abstract bool equals2(XElement x, XElement y);

		/// <summary>
		/// Indicates whether two objects are semantically equal.
		/// </summary>
		/// <param name="x">One object to compare.</param>
		/// <param name="y">Another object to compare.</param>
		public bool Equals(XNode x, XNode y)
		{
			// Both nodes are cast to XElement, so any other node kind throws InvalidCastException.
			return equals2((XElement) x, (XElement) y);
		}

		/// <summary>
		/// Returns a hash code for an element value.
		/// </summary>
		/// <param name="obj">The element for which a hash code is to be returned.</param>
		/// <returns>  A 32-bit signed integer hash code.</returns>
		public int GetHashCode(XNode obj)
		{
			return getHashCode2(obj);
		}

		#endregion

		#region IEqualityComparer Members

		/// <summary>
		/// Returns a hash code for an element value.
		/// </summary>
		/// <param name="obj">The element for which a hash code is to be returned.</param>
		/// <returns>  A 32-bit signed integer hash code.</returns>
		/// <exception cref="System.ArgumentException">
		/// <paramref name="obj"/> is not type of <see cref="XNode"/>
		/// </exception>
		int IEqualityComparer.GetHashCode(object obj)
		{
            // Null passes through unchanged; only a non-null object that is not an XNode is
            // rejected.
            XNode n = obj as XNode;
            if (n == null && obj != null)
                throw new System.ArgumentException();
			return GetHashCode(n);
		}

		/// <summary>
		/// Indicates whether two objects are semantically equal.
		/// </summary>
		/// <param name="x">One object to compare.</param>
		/// <param name="y">Another object to compare.</param>
		/// <exception cref="System.ArgumentException">
		/// Returned when either <paramref name="x"/> or <paramref name="y"/> is not type of <see cref="XNode"/>
		/// </exception>
		bool IEqualityComparer.Equals(object x, object y)
		{
            // Each argument is checked on its own: null is allowed, but a non-XNode object throws
            // ArgumentException.
            XNode n1 = x as XNode;
            if (n1 == null && x != null)
                throw new System.ArgumentException();
            XNode n2 = y as XNode;
            if (n2 == null && y != null)
                throw new System.ArgumentException();

			return Equals(n1, n2);
		}

		#endregion
	}

	/// <summary>
    /// Describes a compare/equal algorithm implementation for three standard use cases:
    /// <list type="bullet">
	/// <item>Based on semantic comparison between two objects, see <see cref="XNodeEqualityComparer"/>.</item>
	/// <item>Based on element name and keys comparison.</item>
	/// <item>Based on element name comparison.</item>
	/// </list>
	/// Note that concrete instances of this class should be compared with <see cref="CfgComparer"/>, not
	/// with XElement.
	/// </summary>
	/// <remarks>
	/// This comparer is supposed to be used in LINQ queries for such operators as <c>Distinct</c>,
	/// <c>Join</c>, <c>Intersect</c>, and others
	/// As general rule <c>GetHashCode()</c> is called first and then <c>Equals()</c>
	/// </remarks>
	public class CfgBaseComparer : CfgComparer
	{
		internal CfgBaseComparer()
		{
		}

		#region Overrides of CfgComparer

		protected internal override int getHashCode2(XNode obj)
		{
			// Uses the LINQ to XML deep comparer, which takes names, attributes and all descendant
			// content into account.
			return XNode.EqualityComparer.GetHashCode(obj);
		}

		protected internal override bool equals2(XElement x, XElement y)
		{
			return XNode.EqualityComparer.Equals(x, y);
		}

		#endregion
	}

	/// <summary>
    /// Describes a compare/equal algorithm implementation which analyses XML element name and
    /// element's key field values.
	/// </summary>
	/// <remarks>
	/// You can consider the, that two objects are semantically equal if they both belong
	/// to <c>Person</c> class and have attribute value set (for the attribute marked
	/// as a key) equal to <c>user1</c>.
	/// </remarks>
    /// <example>
    /// <para>The first object might have the following XML representation:</para>
    /// <code>
	/// &lt;ConfData transaction="Transact1"&gt;
	///   &lt;Person user_name="user1" &gt;
	///     &lt;annex&gt;
	///       &lt;section name='0' isDelta='true' /&gt;
	///     &lt;/annex&gt;
	///   &lt;/Person&gt;
	///     &lt;Person user_name="user2"/&gt;
	/// &lt;/ConfData&gt;
    /// </code>
    /// <para>The second one:</para>
    /// <code>
	/// &lt;ConfData transaction="Transact2"&gt;
	///   &lt;Person user_name="user1" &gt;
	///     &lt;annex&gt;
	///       &lt;section name='1' isDelta='true' /&gt;
	///     &lt;/annex&gt;
	///   &lt;/Person&gt;
	///     &lt;Person user_name="user3"/&gt;
	/// &lt;/ConfData&gt;
    /// </code>
    /// <para>The example of comparison code:</para>
    /// <code title="C#">
    /// using System;
    /// using System.IO;
    /// using System.Linq;
    /// using System.Xml.Linq;
    /// using Torravan.Platform.Configuration.Protocols.Metadata;
    /// 
    /// public class Program
    /// {
    ///     public static void Main()
    ///     {
    ///         XElement confdata1 = XElement.Load(new FileStream("b1.xml", FileMode.Open, FileAccess.Read));
    ///         XElement confdata2 = XElement.Load(new FileStream("b2.xml", FileMode.Open, FileAccess.Read));
    ///     
    ///         // Create config objects
    ///         IConfigObject co1 = ConfigObject.CreateConfigObject(confdata1.Elements().Single(), confdata1);
    ///         IConfigObject co2 = ConfigObject.CreateConfigObject(confdata2.Elements().Single(), confdata2);
    /// 
    ///         var comparer = new CfgKeysComparer(co1.ClassAsDescription);
    /// 
    ///         // Inspect specified objects
    ///         foreach (var pair in from object1 in confdata1.Elements()
    ///                              join object2 in confdata2.Elements()
    ///                              on object1 equals object2.Element("annex") into objects
    ///                              from obj in objects.DefaultIfEmpty()
    ///                              select new { object1, obj })
    ///         {
    ///             // Equal!
    ///             System.Console.WriteLine(pair.object1 + " <===> "  
    ///                                      + (pair.obj == null ? "Not found" : pair.obj.ToString()));
    ///         }
    ///     }
    /// }
    /// </code>
    /// </example>
    /// <seealso cref="ConfigObject"/>
	/// <seealso cref="CfgDescriptionClass"/>
	/// <seealso cref="CfgDescriptionAttribute"/>
	/// <seealso cref="CfgDescriptionCollection"/>
	/// <seealso cref="CfgDescriptionKeyValueCollection"/>
	/// <seealso cref="CfgDescriptionKeyValueList"/>
	public sealed class CfgKeysComparer : CfgBaseComparer
	{
		private readonly CfgDescriptionClass description;

        /// <summary>
        /// Initializes a new instance of the <see cref="CfgKeysComparer"/> class.
        /// </summary>
        /// <param name="description">Class description to be use for supplement
        /// comparison functionality.</param>
		internal CfgKeysComparer(CfgDescriptionClass description)
		{
			this.description = description;
		}

		#region Overrides of CfgComparer

		/// <summary>
		/// Returns the comparer's own hash for every non-null node, so all nodes fall into one
		/// bucket and matching is decided by equals2 alone.
		/// </summary>
		protected internal override int getHashCode2(XNode obj)
		{
			return obj == null ? 0 : GetHashCode();
		}

		/// <summary>
		/// Elements must have the same name and key sequences that are equal in order, compared
		/// with the deep XNode comparer.
		/// </summary>
		protected internal override bool equals2(XElement x, XElement y)
		{
			if (x.Name != y.Name)
			{
				return false;
			}

			// Keys are taken from the class description given at construction, so both elements
			// are read as that same class.
			IEnumerable<XNode> a = description.GetKeys<XNode>(x);
			IEnumerable<XNode> b = description.GetKeys<XNode>(y);

			return a.SequenceEqual(b, XNode.EqualityComparer);
		}

		#endregion
	}

	/// <summary>
	/// Describes a compare/equal algorithm implementation which analyses XML element names.
	/// </summary>
	/// <remarks>
	/// You can consider the, that two objects are semantically equal if they both belong
	/// to <c>Person</c> class.
	/// </remarks>
    /// <example>
    /// <para>The first object might have the following XML representation:</para>
    /// <code>
	/// &lt;ConfData transaction="Transact1"&gt;
	///   &lt;Person user_name="user1" &gt;
	///     &lt;annex&gt;
	///       &lt;section name='0' isDelta='true' /&gt;
	///     &lt;/annex&gt;
	///   &lt;/Person&gt;
	///     &lt;Person user_name="user2"/&gt;
	/// &lt;/ConfData&gt;
    /// </code>
    /// <para>The second one:</para>
    /// <code>
	/// &lt;ConfData transaction="Transact2"&gt;
	///   &lt;Person user_name="user1" &gt;
	///     &lt;annex&gt;
	///       &lt;section name='1' isDelta='true' /&gt;
	///     &lt;/annex&gt;
	///   &lt;/Person&gt;
	///     &lt;Person user_name="user3"/&gt;
	/// &lt;/ConfData&gt;
    /// </code>
    /// <para>The example of comparison code:</para>
    /// <code title="C#">
    /// using System;
    /// using System.IO;
    /// using System.Linq;
    /// using System.Xml.Linq;
    /// using Torravan.Platform.Configuration.Protocols.Metadata;
    /// 
    /// public class Program
    /// {
    ///     public static void Main()
    ///     {
    ///         XElement confdata1 = XElement.Load(new FileStream("b1.xml", FileMode.Open, FileAccess.Read));
    ///         XElement confdata2 = XElement.Load(new FileStream("b2.xml", FileMode.Open, FileAccess.Read));
    ///     
    ///         // Create config objects
    ///         IConfigObject co1 = ConfigObject.CreateConfigObject(confdata1.Elements().Single(), confdata1);
    ///         IConfigObject co2 = ConfigObject.CreateConfigObject(confdata2.Elements().Single(), confdata2);
    /// 
    ///         var comparer = new CfgNameComparer();
    /// 
    ///         // Inspect specified objects
    ///         foreach (var pair in from object1 in confdata1.Elements()
    ///                              join object2 in confdata2.Elements()
    ///                              on object1 equals object2 into objects
    ///                              from obj in objects.DefaultIfEmpty()
    ///                              select new { object1, obj })
    ///         {
    ///             // Equal!
    ///             System.Console.WriteLine(pair.object1 + " <===> "  
    ///                                      + (pair.obj == null ? "Not found" : pair.obj.ToString()));
    ///         }
    ///     }
    /// }
    /// </code>
    /// </example>
	/// <seealso cref="ConfigObject"/>
	/// <seealso cref="CfgDescriptionClass"/>
	/// <seealso cref="CfgDescriptionAttribute"/>
	/// <seealso cref="CfgDescriptionCollection"/>
	/// <seealso cref="CfgDescriptionKeyValueCollection"/>
	/// <seealso cref="CfgDescriptionKeyValueList"/>
	public sealed class CfgNameComparer : CfgBaseComparer
	{
		internal CfgNameComparer()
		{
		}

		#region Overrides of CfgComparer

		/// <summary>
		/// Hashing by name alone is consistent with equals2, which compares only the names.
		/// </summary>
		protected internal override int getHashCode2(XNode obj)
		{
			return obj == null ? 0 : ((XElement) obj).Name.GetHashCode();
		}

		protected internal override bool equals2(XElement x, XElement y)
		{
			return x.Name == y.Name;
		}

		#endregion
	}

	/// <summary>
	/// Describes a compare/equal algorithm implementation which analyses XML element name and value of the
	/// first attribute.
	/// </summary>
	/// <remarks>
    /// The following example applies the comparer defined by this class to compare two objects
    /// of <see cref="CfgDescriptionKeyValueCollection"/> type.
    /// <para>The first collection is represented by the following XML:</para>
    /// <code>
    ///   &lt;data pair="false"&gt;
    ///     &lt;option name="id" value="101"/&gt;
    ///     &lt;option name="overwrite" value="false" /&gt;
    ///   &lt;/data&gt;
    /// </code>
    /// <para>The second one:</para>
    /// <code>
    ///   &lt;data pair="false"&gt;
    ///     &lt;option name="id" value="1" /&gt;
    ///     &lt;option name="handling" value="false" /&gt;
    ///   &lt;/data&gt;
    /// </code>
    /// <para>C# code:</para>
    /// <code>
    /// KeyValueCollection newData = ParseData(State.GetString());
    /// KeyValueCollection oldData = (KeyValueCollection) uniqueObj.GetValue(AttributeId).Clone();
	/// 
    /// var comparer = new CfgKvKeysComparer();
    /// 
    /// foreach (var pair in from newPair in newData
    ///                      join oldPair in oldData
    ///                      on newPair equals oldPair into items
    ///                      from oldItem in items.DefaultIfEmpty()
    ///                      select new { newPair, oldItem })
    /// {
    ///     // Equal!
    ///     KeyValuePair p1 = pair.newPair;
    ///     KeyValuePair p2 = pair.oldItem;
    ///     System.Console.WriteLine(p1 + " <===> "  + (p2 == null ? "Not found" : p2.ToString()));
    /// }
    /// </code>
	/// </remarks>
	/// <seealso cref="ConfigObject"/>
	/// <seealso cref="CfgDescriptionClass"/>
	/// <seealso cref="CfgDescriptionAttribute"/>
	/// <seealso cref="CfgDescriptionCollection"/>
	/// <seealso cref="CfgDescriptionKeyValueCollection"/>
	/// <seealso cref="CfgDescriptionKeyValueList"/>
	public sealed class CfgKvKeysComparer : CfgBaseComparer
	{
		internal CfgKvKeysComparer()
		{
		}

		#region Overrides of CfgComparer

		/// <summary>
		/// Hashes the first attribute's name and value, while equals2 compares the element name and
		/// the first attribute's value; an element with no attributes throws
		/// NullReferenceException.
		/// </summary>
		protected internal override int getHashCode2(XNode obj)
		{
			return obj == null ? 0 : ((XElement) obj).FirstAttribute.Name.GetHashCode() ^
				((XElement) obj).FirstAttribute.Value.GetHashCode();
		}

		/// <summary>
		/// Only the first attribute is compared, so for example option name="id" value="101" and
		/// option name="id" value="1" are equal.
		/// </summary>
		protected internal override bool equals2(XElement x, XElement y)
		{
			return x.Name == y.Name && x.FirstAttribute.Value == y.FirstAttribute.Value;
		}

		#endregion
	}

	/// <summary>
	/// Describes a compare/equal algorithm implementation which analyses
	/// value of the first attribute in the XML element.
	/// </summary>
	/// <remarks>
	/// This implementation may be useful to compare two collection objects derived from
	/// <see cref="CfgDescriptionListBase"/>.
	/// </remarks>
	/// <seealso cref="ConfigObject"/>
	/// <seealso cref="CfgDescriptionClass"/>
	/// <seealso cref="CfgDescriptionAttribute"/>
	/// <seealso cref="CfgDescriptionCollection"/>
	/// <seealso cref="CfgDescriptionKeyValueCollection"/>
	/// <seealso cref="CfgDescriptionKeyValueList"/>
	public sealed class CfgValueComparer : CfgBaseComparer
	{
		internal CfgValueComparer()
		{
		}

		#region Overrides of CfgComparer

		protected internal override int getHashCode2(XNode obj)
		{
			// The element name is ignored, so elements with different names but the same
			// first-attribute value are equal.
			return obj == null ? 0 : ((XElement) obj).FirstAttribute.Value.GetHashCode();
		}

		protected internal override bool equals2(XElement x, XElement y)
		{
			return x.FirstAttribute.Value == y.FirstAttribute.Value;
		}

		#endregion
	}
}
