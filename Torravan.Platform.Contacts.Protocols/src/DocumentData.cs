/*
 * Holds one search document entry: an index number, a boost factor and a key-value collection of
 * fields. Each property reads and writes its own private field directly, and ToString renders only
 * the fields that are set.
 */
#pragma warning disable 1591
using System;
using System.Text;

using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	[Serializable]
	public class DocumentData : AbstractPrintable
	{
	
		public DocumentData()  : base()
		{
		}
		
		[XmlSerializable]
		public NullableInt DocumentIndex
		{
			get { return documentIndex; }
			set { documentIndex = value; }
		}

		[XmlSerializable]
		public NullableInt BoostFactor
		{
			get { return boostFactor; }
			set { boostFactor = value; }
		}

		[XmlSerializable]
		public KeyValueCollection Fields
		{
			get { return Fields_; }
			set { Fields_ = value; }
		}

		#region ToString()
		public override string ToString()
		{
			return ToString(0);
		}
		
		/// <summary>
		/// Starts with a newline, then adds an indented Name=value line for each non-null field.
		/// With only BoostFactor set at level 0, the result is a newline, the level-0 indent,
		/// BoostFactor=, its value and a newline.
		/// </summary>
		public override string ToString(int ident)
		{
			StringBuilder retValue = new StringBuilder();
			retValue.Append("\n");
			StringBuilder indentBuilder = ToStringHelper.CreateIndentBuffer(ident);
			if  (this.documentIndex != null)
			{
				retValue.AppendFormat("{0}DocumentIndex={1}\n",  indentBuilder, this.documentIndex.ToString());
			}
			if  (this.boostFactor != null)
			{
				retValue.AppendFormat("{0}BoostFactor={1}\n",  indentBuilder, this.boostFactor.ToString());
			}
			// Unlike the lines above, Fields is written without the indent prefix or a trailing
			// newline, using the collection's parameterless ToString.
			if  (this.Fields != null)
			{
				retValue.AppendFormat("Fields={0}", this.Fields.ToString());
			}
			return retValue.ToString();
		}
		#endregion


		NullableInt documentIndex;
		NullableInt boostFactor;
		KeyValueCollection Fields_;

	}
}
