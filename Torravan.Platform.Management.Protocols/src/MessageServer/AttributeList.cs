/*
 * A serializable string-to-string dictionary that can be written to logs as one indented "key =
 * value" line per entry and compared by content. Two lists are equal when they hold the same keys
 * with the same values, whatever their insertion order, and the hash is built to agree with that.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.MessageServer
{
	[Serializable]
	public class AttributeList : Dictionary<string, string>
	{
		public AttributeList()
		{
		}

		protected AttributeList(SerializationInfo info, StreamingContext context) :
			base(info, context)
		{
		}

		public override string ToString()
		{
			var aa = new StringBuilder();
			ToString(aa, 0, false, false);
			return aa.ToString();
		}

		/// <summary>
		/// Starts with a newline, then writes each entry on its own line, indented at level ident +
		/// 1.
		/// </summary>
		internal void ToString(StringBuilder buf, int ident, bool truncate, bool hide)
		{
			buf.Append("\n");
			var identStr = ToStringHelper.CreateIndentBuffer(ident + 1).ToString();
			foreach (var pair in this)
				buf.Append(identStr).AppendFormat("{0} = {1}\n", pair.Key, pair.Value);
		}

		public override Boolean Equals(Object obj)
		{
			if (obj == null)
				return false;
			if (this == obj)
				return true;

			var that = obj as AttributeList;
			if (that == null)
				return false;

			if (this.Count != that.Count)
				return false;

			foreach (var pair in that)
			{
				if (!this.ContainsKey(pair.Key))
					return false;
				else
				{
					var otherValue = this[pair.Key];
					if (!string.Equals(otherValue, pair.Value))
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// XOR is order-independent, so lists that are equal under Equals hash alike in any
		/// enumeration order; a null value adds nothing to the hash.
		/// </summary>
		public override Int32 GetHashCode()
		{
			int hashCode = this.GetType().GetHashCode();

			foreach (var pair in this)
			{
				if (pair.Key != null)
					hashCode ^= 13 * pair.Key.GetHashCode();
				if (pair.Value != null)
					hashCode ^= 17 * pair.Value.GetHashCode();
			}

			return hashCode;
		}
	}
}
