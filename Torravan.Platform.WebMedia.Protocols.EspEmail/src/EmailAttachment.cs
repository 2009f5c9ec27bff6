using System;
using System.Text;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Attachment of a web email: a file name, a content type and the raw bytes. Every field may
	/// stay null, and the factory's marshaling leaves null fields out.
	/// </summary>
	[Serializable]
	public class EmailAttachment : AbstractPrintable
	{
		private string fileName = null;		
		private string contentType = null;		
		private byte[] content = null;	

		/// <summary>
		/// The file name of the attachment.
		/// </summary>
		[XmlSerializable]
		public string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				this.fileName = value;
			}
		}
		/// <summary>
		/// The content type of the attachment.
		/// </summary>
		[XmlSerializable]
		public string ContentType
		{
			get
			{
				return this.contentType;
			}
			set
			{
				this.contentType = value;
			}
		}
		/// <summary>
		/// The content of the attachment.
		/// </summary>
		[XmlSerializable]
		public byte[] Content
		{
			get
			{
				return this.content;
			}
			set
			{
				this.content = value;
			}
		}
		/// <summary>
		/// Returns a string that represents the current object. Replacement for java.lang.Object.toString()
		/// </summary>
		public override String ToString() 
		{
			return ToString(0);	
		}

		/// <summary>
		/// Returns a string that represents the current object. Replacement for java.lang.Object.toString()
		/// </summary>
		/// <param name="ident"> The indentation level </param>
		/// <returns> Returns the string representation of the object.</returns>
		public override String ToString(int ident) 
		{
			// The text starts with a newline, so a nested attachment prints on its own lines under
			// its parent key.
			StringBuilder sb = new StringBuilder();
			sb.Append("\n");
			StringBuilder indentStr = ToStringHelper.CreateIndentBuffer(ident);

			if (this.fileName != null)
			{
				sb.AppendFormat("{0}FileName={1}\n", indentStr, fileName.ToString());
			}
			if (this.contentType != null)
			{
				sb.AppendFormat("{0}ContentType={1}\n", indentStr, contentType.ToString());
			}	
			// This prints the array's type name, not its bytes, so large attachments never flood a
			// log.
			if (this.content != null)
			{
				sb.AppendFormat("{0}Content={1}\n", indentStr, content.ToString());
			}			
			return sb.ToString();	
		} 
	}
}
