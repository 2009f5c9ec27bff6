/*
 * Holds the metadata of one attachment, namely document id, MIME type, name, description and size,
 * as plain settable fields, and renders them as indented "Name=value" lines. The properties only
 * store and return their field, with no checks. ToString(int) reads the fields directly, so
 * whatever was last set is what gets printed.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	[Serializable]
	public class Attachment : AbstractPrintable
	{
		private string documentId;
		private string mimeType;
		private string theName;
		private string description;
		/// <summary>
		/// Stays null until set, and a null size is left out of the printed form rather than shown
		/// as empty.
		/// </summary>
		private NullableInt theSize;

		[XmlSerializable]
		public string DocumentId
		{
			get {return documentId;}
			set {documentId = value;}
		}

		[XmlSerializable]
		public string MimeType
		{
			get {return mimeType;}
			set {mimeType = value;}
		}

		[XmlSerializable]
		public string TheName
		{
			get {return theName;}
			set {theName = value;}
		}

		[XmlSerializable]
		public string Description
		{
			get {return description;}
			set {description = value;}
		}

		[XmlSerializable]
		public NullableInt TheSize
		{
			get {return theSize;}
			set {theSize = value;}
		}

		public override string ToString() 
		{
			return ToString(0);
		}

		public override string ToString(int ident) 
		{
			StringBuilder retStr = new StringBuilder();
			// Output always starts with a line break, so an attachment with no fields set prints
			// as just "\n".
			retStr.Append("\n");
			StringBuilder indent = ToStringHelper.CreateIndentBuffer(ident);
			if (documentId != null)
			{
				retStr.AppendFormat("{0}DocumentId={1}\n", indent, documentId.ToString());
			}
			if (mimeType != null)
			{
				retStr.AppendFormat("{0}MimeType={1}\n", indent, mimeType.ToString());
			}
			if (theName != null)
			{
				retStr.AppendFormat("{0}TheName={1}\n", indent, theName.ToString());
			}
			if (description != null)
			{
				retStr.AppendFormat("{0}Description={1}\n", indent, description.ToString());
			}
			if (theSize != null)
			{
				retStr.AppendFormat("{0}TheSize={1}\n", indent, theSize.ToString());
			}

			return retStr.ToString();
		}


	}
}
