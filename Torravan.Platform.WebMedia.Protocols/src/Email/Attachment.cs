using System;
using System.Text;
using System.Runtime;
using Torravan.Platform.WebMedia.Protocols;

using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.Email
{
	/// <summary>
	/// (Optional) Additional Email Context.
	/// </summary>
	/// <p class="note"><b>Note: </b> Functional Area: E-Mail</p>
	public	class Attachment : AbstractPrintable
	{
		/// <summary>
		/// (Optional) Attachment Name.
		/// </summary>
		private	string name; 

		/// <summary>
		/// (Optional) Attachment Content.
		/// </summary>
		private	string content; 

		/// <summary>
		/// (Optional) Attachment Type.
		/// </summary>
		private	string contentType;
		
		/// <summary>
		/// (Optional) Attachment Name.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		
		/// <summary>
		/// (Optional) Attachment Type.
		/// </summary>
		public string ContentType
		{
			get
			{
				return contentType;
			}
			set
			{
				contentType = value;
			}
		}
		
		/// <summary>
		/// (Optional) Attachment Content.
		/// </summary>
		public string Content
		{
			get
			{
				return content;
			}
			set
			{
				content = value;
			}
		}
		
		public override string ToString()
		{
			return ToString(0);
		}
		
		/// <summary>
		/// Fields are printed in the order name, content type, content, which differs from the
		/// declaration order. Fields that are null are left out.
		/// </summary>
		public override string ToString(int ident)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("\n");
			StringBuilder padding = ToStringHelper.CreateIndentBuffer(ident);
			if (name != null)
			{
				sb.AppendFormat("{0}Name={1}\n", padding, name.ToString());
			}
			if (contentType != null)
			{
				sb.AppendFormat("{0}ContentType={1}\n", padding, contentType.ToString());
			}
			if (content != null)
			{
				sb.AppendFormat("{0}Content={1}\n", padding, content.ToString());
			}
			return sb.ToString();		
		}
	}
}
