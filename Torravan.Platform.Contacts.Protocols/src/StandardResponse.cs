/*
 * Carries one standard response record: identifiers, per-channel usage type strings, a category
 * link, body text in plain and structured form, validity dates, owner and tenant numbers, a
 * version and a nested attachment list. Every property reads and writes its own private field
 * without validation or conversion, so any of them may be left null. ToString(int) emits one
 * indented "Name=value" line per non-null field in declaration order. Only the attachment list is
 * rendered by its own ToString(int), one indent level deeper. ToString() gives the top-level form
 * at indent 0.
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
	public class StandardResponse : AbstractPrintable
	{
		/// <summary>
		/// Kept separately from id; setting either one leaves the other unchanged, and both are
		/// printed when set.
		/// </summary>
		private string standardResponseId;
		/// <summary>
		/// The usage type fields are free strings, and nothing here restricts them to a fixed set
		/// of values.
		/// </summary>
		private string ackUsageType;
		private string agentDesktopUsageType;
		private string autoRespUsageType;
		private string emailOutUsageType;
		private string voiceAutoRespUsageType;
		private string wSSUsageType;
		/// <summary>
		/// Holds a category id as text only, and nothing here checks that a matching Category
		/// exists.
		/// </summary>
		private string categoryId;
		private string body;
		/// <summary>
		/// Kept as one unparsed string, so any structure inside it is left to callers.
		/// </summary>
		private string customFieldCodes;
		private string description;
		/// <summary>
		/// The expiration and start dates are stored independently, and no ordering between them is
		/// enforced here.
		/// </summary>
		private NullableDateTime expirationDate;
		private string id;
		/// <summary>
		/// Null means unset and is omitted from the output; only a value that was actually set is
		/// printed.
		/// </summary>
		private NullableBool isActive;
		private string lang;
		private string mimeType;
		private NullableDateTime modifiedDate;
		/// <summary>
		/// The owner and tenant numbers are nullable, and a null one is omitted from the output
		/// rather than printed as zero.
		/// </summary>
		private NullableInt ownerId;
		private NullableDateTime startDate;
		private string status;
		private string structuredBody;
		private string subject;
		private string theName;
		private NullableInt tenantId;
		/// <summary>
		/// Stored as given; nothing here increments or compares versions.
		/// </summary>
		private NullableInt version;
		/// <summary>
		/// Nested list of attachment records; when set, it is printed one indent level deeper than
		/// this response.
		/// </summary>
		private AttachmentList attachments;

		[XmlSerializable]
		public string StandardResponseId
		{
			get {return standardResponseId;}
			set {standardResponseId = value;}
		}

		[XmlSerializable]
		public string AckUsageType
		{
			get {return ackUsageType;}
			set {ackUsageType = value;}
		}

		[XmlSerializable]
		public string AgentDesktopUsageType
		{
			get {return agentDesktopUsageType;}
			set {agentDesktopUsageType = value;}
		}

		[XmlSerializable]
		public string AutoRespUsageType
		{
			get {return autoRespUsageType;}
			set {autoRespUsageType = value;}
		}

		[XmlSerializable]
		public string EmailOutUsageType
		{
			get {return emailOutUsageType;}
			set {emailOutUsageType = value;}
		}

		[XmlSerializable]
		public string VoiceAutoRespUsageType
		{
			get {return voiceAutoRespUsageType;}
			set {voiceAutoRespUsageType = value;}
		}

		[XmlSerializable]
		public string WSSUsageType
		{
			get {return wSSUsageType;}
			set {wSSUsageType = value;}
		}

		[XmlSerializable]
		public string CategoryId
		{
			get {return categoryId;}
			set {categoryId = value;}
		}

		[XmlSerializable]
		public string Body
		{
			get {return body;}
			set {body = value;}
		}

		[XmlSerializable]
		public string CustomFieldCodes
		{
			get {return customFieldCodes;}
			set {customFieldCodes = value;}
		}

		[XmlSerializable]
		public string Description
		{
			get {return description;}
			set {description = value;}
		}

		[XmlSerializable]
		public NullableDateTime ExpirationDate
		{
			get {return expirationDate;}
			set {expirationDate = value;}
		}

		[XmlSerializable]
		public string Id
		{
			get {return id;}
			set {id = value;}
		}

		[XmlSerializable]
		public NullableBool IsActive
		{
			get {return isActive;}
			set {isActive = value;}
		}

		[XmlSerializable]
		public string Lang
		{
			get {return lang;}
			set {lang = value;}
		}

		[XmlSerializable]
		public string MimeType
		{
			get {return mimeType;}
			set {mimeType = value;}
		}

		[XmlSerializable]
		public NullableDateTime ModifiedDate
		{
			get {return modifiedDate;}
			set {modifiedDate = value;}
		}

		[XmlSerializable]
		public NullableInt OwnerId
		{
			get {return ownerId;}
			set {ownerId = value;}
		}

		[XmlSerializable]
		public NullableDateTime StartDate
		{
			get {return startDate;}
			set {startDate = value;}
		}

		[XmlSerializable]
		public string Status
		{
			get {return status;}
			set {status = value;}
		}

		[XmlSerializable]
		public string StructuredBody
		{
			get {return structuredBody;}
			set {structuredBody = value;}
		}

		[XmlSerializable]
		public string Subject
		{
			get {return subject;}
			set {subject = value;}
		}

		[XmlSerializable]
		public string TheName
		{
			get {return theName;}
			set {theName = value;}
		}

		[XmlSerializable]
		public NullableInt TenantId
		{
			get {return tenantId;}
			set {tenantId = value;}
		}

		[XmlSerializable]
		public NullableInt Version
		{
			get {return version;}
			set {version = value;}
		}

		[XmlSerializable]
		public AttachmentList Attachments
		{
			get {return attachments;}
			set {attachments = value;}
		}

		public override string ToString() 
		{
			// Indent level 0 marks the top of the printed tree.
			return ToString(0);
		}

		public override string ToString(int ident) 
		{
			StringBuilder retStr = new StringBuilder();
			// Because of the leading line break, a response with no fields set prints as just
			// "\n", and text placed after a label starts on its own line.
			retStr.Append("\n");
			// The same indent buffer is reused for every line written at this level.
			StringBuilder indent = ToStringHelper.CreateIndentBuffer(ident);
			if (standardResponseId != null)
			{
				retStr.AppendFormat("{0}StandardResponseId={1}\n", indent, standardResponseId.ToString());
			}
			if (ackUsageType != null)
			{
				retStr.AppendFormat("{0}AckUsageType={1}\n", indent, ackUsageType.ToString());
			}
			if (agentDesktopUsageType != null)
			{
				retStr.AppendFormat("{0}AgentDesktopUsageType={1}\n", indent, agentDesktopUsageType.ToString());
			}
			if (autoRespUsageType != null)
			{
				retStr.AppendFormat("{0}AutoRespUsageType={1}\n", indent, autoRespUsageType.ToString());
			}
			if (emailOutUsageType != null)
			{
				retStr.AppendFormat("{0}EmailOutUsageType={1}\n", indent, emailOutUsageType.ToString());
			}
			if (voiceAutoRespUsageType != null)
			{
				retStr.AppendFormat("{0}VoiceAutoRespUsageType={1}\n", indent, voiceAutoRespUsageType.ToString());
			}
			if (wSSUsageType != null)
			{
				retStr.AppendFormat("{0}WSSUsageType={1}\n", indent, wSSUsageType.ToString());
			}
			if (categoryId != null)
			{
				retStr.AppendFormat("{0}CategoryId={1}\n", indent, categoryId.ToString());
			}
			if (body != null)
			{
				// Body is inserted verbatim, so line breaks inside it spread this one field across
				// several output lines, and StructuredBody behaves the same way.
				retStr.AppendFormat("{0}Body={1}\n", indent, body.ToString());
			}
			if (customFieldCodes != null)
			{
				retStr.AppendFormat("{0}CustomFieldCodes={1}\n", indent, customFieldCodes.ToString());
			}
			if (description != null)
			{
				retStr.AppendFormat("{0}Description={1}\n", indent, description.ToString());
			}
			if (expirationDate != null)
			{
				retStr.AppendFormat("{0}ExpirationDate={1}\n", indent, expirationDate.ToString());
			}
			if (id != null)
			{
				retStr.AppendFormat("{0}Id={1}\n", indent, id.ToString());
			}
			if (isActive != null)
			{
				retStr.AppendFormat("{0}IsActive={1}\n", indent, isActive.ToString());
			}
			if (lang != null)
			{
				retStr.AppendFormat("{0}Lang={1}\n", indent, lang.ToString());
			}
			if (mimeType != null)
			{
				retStr.AppendFormat("{0}MimeType={1}\n", indent, mimeType.ToString());
			}
			if (modifiedDate != null)
			{
				retStr.AppendFormat("{0}ModifiedDate={1}\n", indent, modifiedDate.ToString());
			}
			if (ownerId != null)
			{
				retStr.AppendFormat("{0}OwnerId={1}\n", indent, ownerId.ToString());
			}
			if (startDate != null)
			{
				retStr.AppendFormat("{0}StartDate={1}\n", indent, startDate.ToString());
			}
			if (status != null)
			{
				retStr.AppendFormat("{0}Status={1}\n", indent, status.ToString());
			}
			if (structuredBody != null)
			{
				retStr.AppendFormat("{0}StructuredBody={1}\n", indent, structuredBody.ToString());
			}
			if (subject != null)
			{
				retStr.AppendFormat("{0}Subject={1}\n", indent, subject.ToString());
			}
			if (theName != null)
			{
				retStr.AppendFormat("{0}TheName={1}\n", indent, theName.ToString());
			}
			if (tenantId != null)
			{
				retStr.AppendFormat("{0}TenantId={1}\n", indent, tenantId.ToString());
			}
			if (version != null)
			{
				retStr.AppendFormat("{0}Version={1}\n", indent, version.ToString());
			}
			// Example: at ident 2, the "Attachments=" label uses the level-2 indent while the list
			// renders its contents at level 3.
			if (attachments != null)
			{
				retStr.AppendFormat("{0}Attachments={1}\n", indent, attachments.ToString(ident+1));
			}

			return retStr.ToString();
		}


	}
}
