/*
 * Defines three data classes for contact-server interactions: general interaction attributes,
 * interaction content, and inbound e-mail attributes. They all work the same way. Each property
 * setter stores its value in a private field and also tells the instance's NullAttributesManager,
 * under the property's own name, whether the value was null. GetNullAttributes and the NullManager
 * property expose that record. ToString(int) reads both the fields and the record, so it can tell
 * a property assigned null (printed as <null>) from one left out of the output. The name string
 * passed to SetValueFor must match the one passed to IsNull for every property.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Holds interaction attributes. Every property except OtherFields records its null state in
	/// nullManager, so a caller can later see which attributes were set to null on purpose.
	/// </summary>
	[Serializable]
		public class InteractionAttributes
			: AbstractPrintableNullableClass, INullableAttributes, INullableAttributesEx
		{
		/// <summary>
		/// Backing fields, one for each property below. A null field alone does not tell whether
		/// null was assigned or nothing was set; the matching flag in nullManager records that.
		/// </summary>
		private NullableBool canBeParent;
		private NullableInt creatorAppId;
		private NullableInt timeshift;
		private NullableEntityTypes entityTypeId;
		private string id;
		private string mediaTypeId;
		private string parentId;
		private NullableDateTime startDate;
		private NullableStatuses status;
		private string subject;
		private NullableInt tenantId;
		private string subscriberId;
		private string typeId;
		private string categoryId;
		private string subtypeId;
		private string externalId;
		private string threadId;
		private NullableBool isCategoryApproved;
		private string stoppedReason;
		private string contactId;
		private string lang;
		private string queueName;
		private NullableBool isSpam;
		private string webSafeEmailStatus;
		private NullableInt ownerId;
		private string theComment;
		private NullableDateTime endDate;
		/// <summary>
		/// Backing field for AllAttributes. Unlike OtherFields_, its null state is tracked in
		/// nullManager.
		/// </summary>
		private KeyValueCollection allAttributes;
		/// <summary>
		/// Backing field for OtherFields. Its setter never calls nullManager, so it never shows in
		/// GetNullAttributes and ToString never prints &lt;null&gt; for it.
		/// </summary>
		private KeyValueCollection OtherFields_;

		/// <summary>
		/// Indicates whether interactions of this type can have child interactions.
		/// (The ID of the parent’s interaction type must also be included in order for this to be true.)
		/// </summary>
		[XmlSerializable]
		public NullableBool CanBeParent
		{
			get { return canBeParent; }
			set 
			{
				canBeParent = value;
				// Passes the flag value == null under the key "CanBeParent". Every setter below
				// follows this pattern with its own property name. A new property needs this call
				// and a matching IsNull check in ToString(int), spelled the same way in both.
				nullManager.SetValueFor("CanBeParent", value == null);
			}
		}

		/// <summary>
		/// Identifier of the application that created this interaction.
		/// </summary>
		[XmlSerializable]
		public NullableInt CreatorAppId
		{
			get { return creatorAppId; }
			set 
			{
				creatorAppId = value;
				nullManager.SetValueFor("CreatorAppId", value == null);
			}
		}

		/// <summary>
		/// Difference in minutes between the time zone where the interaction originated and Coordinated Universal Time (the time standard commonly used across the world).
		/// </summary>
		[XmlSerializable]
		public NullableInt Timeshift
		{
			get { return timeshift; }
			set 
			{
				timeshift = value;
				nullManager.SetValueFor("Timeshift", value == null);
			}
		}

		/// <summary>
		/// The unique ID associated with the type of object this attribute is associated with—in this case, interactions.
		/// </summary>
		[XmlSerializable]
		public NullableEntityTypes EntityTypeId
		{
			get { return entityTypeId; }
			set 
			{
				entityTypeId = value;
				nullManager.SetValueFor("EntityTypeId", value == null);
			}
		}

		/// <summary>
		/// Main identifier of the interaction, or the value of the unique ID of the interaction derived from the media type system. For example, if this interaction is an email, this attribute’s value should be the value of the unique identifier assigned to the email by the email server.
		/// </summary>
		[XmlSerializable]
		public string Id
		{
			get { return id; }
			set 
			{
				id = value;
				nullManager.SetValueFor("Id", value == null);
			}
		}

		/// <summary>
		/// Value of a media type, such as voice, fax, email, chat and video. Values are defined in MediaTypeId in the Standard Values Reference.
		/// </summary>
		[XmlSerializable]
		public string MediaTypeId
		{
			get { return mediaTypeId; }
			set 
			{
				mediaTypeId = value;
				nullManager.SetValueFor("MediaTypeId", value == null);
			}
		}

		/// <summary>
		/// ID of the parent interaction.
		/// </summary>
		[XmlSerializable]
		public string ParentId
		{
			get { return parentId; }
			set 
			{
				parentId = value;
				nullManager.SetValueFor("ParentId", value == null);
			}
		}

		/// <summary>
		/// Interaction start date.
		/// </summary>
		[XmlSerializable]
		public NullableDateTime StartDate
		{
			get { return startDate; }
			set 
			{
				startDate = value;
				// Setting StartDate to null records the flag, so ToString prints StartDate=<null>
				// instead of leaving the line out.
				nullManager.SetValueFor("StartDate", value == null);
			}
		}

		/// <summary>
		/// Current status of the interaction. Values are defined in ContactStatus in the Standard Values Reference.
		/// </summary>
		[XmlSerializable]
		public NullableStatuses Status
		{
			get { return status; }
			set 
			{
				status = value;
				nullManager.SetValueFor("Status", value == null);
			}
		}

		/// <summary>
		/// Generic name for any object of an interaction.
		/// </summary>
		[XmlSerializable]
		public string Subject
		{
			get { return subject; }
			set 
			{
				subject = value;
				nullManager.SetValueFor("Subject", value == null);
			}
		}

		/// <summary>
		/// ID of the tenant.
		/// </summary>
		[XmlSerializable]
		public NullableInt TenantId
		{
			get { return tenantId; }
			set 
			{
				tenantId = value;
				nullManager.SetValueFor("TenantId", value == null);
			}
		}

		/// <summary>
		/// The unique identifier of the customer or customer object (like contact interaction) that this interaction is associated with.
		/// </summary>
		[XmlSerializable]
		public string SubscriberId
		{
			get { return subscriberId; }
			set 
			{
				subscriberId = value;
				nullManager.SetValueFor("SubscriberId", value == null);
			}
		}

		/// <summary>
		/// The ID of the type of activity the contact is involved in.
		/// </summary>
		[XmlSerializable]
		public string TypeId
		{
			get { return typeId; }
			set 
			{
				typeId = value;
				nullManager.SetValueFor("TypeId", value == null);
			}
		}

		/// <summary>
		/// Identifier of the specific reason that is associated with this entity or value. Category values are tenant specific and must be configured on a per tenant basis.
		/// </summary>
		[XmlSerializable]
		public string CategoryId
		{
			get { return categoryId; }
			set 
			{
				categoryId = value;
				nullManager.SetValueFor("CategoryId", value == null);
			}
		}

		/// <summary>
		/// If the InteractionType is “Private,” this attribute is ignored. For other interaction types, this attribute indicates the initial routing objective. The CategoryUsage attribute’s Usage and reasons values contain the enumerated list of possible values.
		/// </summary>
		[XmlSerializable]
		public string SubtypeId
		{
			get { return subtypeId; }
			set 
			{
				subtypeId = value;
				nullManager.SetValueFor("SubtypeId", value == null);
			}
		}

		/// <summary>
		/// Attribute containing the ID of the external service (e-mail application, chat room, and so forth) associated with this interaction.
		/// </summary>
		[XmlSerializable]
		public string ExternalId
		{
			get { return externalId; }
			set 
			{
				externalId = value;
				nullManager.SetValueFor("ExternalId", value == null);
			}
		}

		/// <summary>
		/// If multiple interactions from the source are part of a thread, then this attribute contains the unique ID of the thread to which this interaction belongs
		/// </summary>
		[XmlSerializable]
		public string ThreadId
		{
			get { return threadId; }
			set 
			{
				threadId = value;
				nullManager.SetValueFor("ThreadId", value == null);
			}
		}

		/// <summary>
		/// Indicates whether the CategoryID associated with this interaction is approved for Resource selection.
		/// </summary>
		[XmlSerializable]
		public NullableBool IsCategoryApproved
		{
			get { return isCategoryApproved; }
			set 
			{
				isCategoryApproved = value;
				nullManager.SetValueFor("IsCategoryApproved", value == null);
			}
		}

		/// <summary>
		/// If this interaction’s Status is Stopped, this attribute gives the ID of the reason the interaction was stopped.
		/// </summary>
		[XmlSerializable]
		public string StoppedReason
		{
			get { return stoppedReason; }
			set 
			{
				stoppedReason = value;
				nullManager.SetValueFor("StoppedReason", value == null);
			}
		}

		/// <summary>
		/// Unique contact identifier. May be null if unknown.
		/// </summary>
		[XmlSerializable]
		public string ContactId
		{
			get { return contactId; }
			set 
			{
				contactId = value;
				nullManager.SetValueFor("ContactId", value == null);
			}
		}

		/// <summary>
		/// Language in which the interaction should occur. Values are defined in Language in the Standard Values Reference.
		/// </summary>
		[XmlSerializable]
		public string Lang
		{
			get { return lang; }
			set 
			{
				lang = value;
				nullManager.SetValueFor("Lang", value == null);
			}
		}

		/// <summary>
		/// The name of the queue to which this interaction was delivered.
		/// </summary>
		[XmlSerializable]
		public string QueueName
		{
			get { return queueName; }
			set 
			{
				queueName = value;
				nullManager.SetValueFor("QueueName", value == null);
			}
		}

		/// <summary>
		/// Flag identifying if interaction is spam
		/// </summary>
		[XmlSerializable]
		public NullableBool IsSpam
		{
			get { return isSpam; }
			set 
			{
				isSpam = value;
				nullManager.SetValueFor("IsSpam", value == null);
			}
		}

		/// <summary>
		/// String indicating the WebSafe status of this email. (See the WebSafeEmailStatus in the Standard Values Reference document for values.)
		/// </summary>
		[XmlSerializable]
		public string WebSafeEmailStatus
		{
			get { return webSafeEmailStatus; }
			set 
			{
				webSafeEmailStatus = value;
				nullManager.SetValueFor("WebSafeEmailStatus", value == null);
			}
		}

		/// <summary>
		/// OwnerId, TheComment, EndDate and AllAttributes use the same store-and-record setter as
		/// the documented properties above.
		/// </summary>
		[XmlSerializable]
		public NullableInt OwnerId
		{
			get { return ownerId; }
			set 
			{
				ownerId = value;
				nullManager.SetValueFor("OwnerId", value == null);
			}
		}

		[XmlSerializable]
		public string TheComment
		{
			get { return theComment; }
			set 
			{
				theComment = value;
				nullManager.SetValueFor("TheComment", value == null);
			}
		}

		[XmlSerializable]
		public NullableDateTime EndDate
		{
			get { return endDate; }
			set 
			{
				endDate = value;
				nullManager.SetValueFor("EndDate", value == null);
			}
		}

		[XmlSerializable]
		public KeyValueCollection AllAttributes
		{
			get { return allAttributes; }
			set 
			{
				allAttributes = value;
				// The flag is keyed "AllAttributes". It is the same name that ToString(int) checks
				// before printing <null> for this collection.
				nullManager.SetValueFor("AllAttributes", value == null);
			}
		}

		[XmlSerializable]
		public KeyValueCollection OtherFields
		{
			get { return OtherFields_; }
			// Stores the value only and records no null flag. This is the one property in the
			// class that skips nullManager.
			set { OtherFields_ = value; }
		}

		/// <summary>
		/// Returns whatever names nullManager reports as null. The list is built only from
		/// SetValueFor calls made by the setters above, so OtherFields can never be among them.
		/// </summary>
		public string[] GetNullAttributes()
		{
			return nullManager.GetNullAttributes();
		}

		/// <summary>
		/// Explicit interface member, reachable only through an INullableAttributesEx reference. It
		/// returns the per-instance manager typed as object, so the caller must cast it to use it.
		/// </summary>
		object INullableAttributesEx.NullManager
		{
			get { return nullManager; }
		}

		/// <summary>
		/// Prints at indent level 0 by delegating to ToString(int).
		/// </summary>
		public override string ToString()
		{
			return ToString(0);
		}

		/// <summary>
		/// Builds one line per property, in field declaration order. A property with a value prints
		/// as prefix, name, equals sign, value and newline. A null property prints as
		/// name=&lt;null&gt; only when nullManager.IsNull reports its name; otherwise it is left
		/// out. For example, after Id = "42" and Subject = null, the output has an Id=42 line and a
		/// Subject=&lt;null&gt; line, but no line for Lang, which was never assigned.
		/// </summary>
		public override string ToString(int ident)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// The leading newline puts the first attribute on its own line, even when this text is
			// appended after a parent's "Name=" on an existing line.
			sb.Append("\n");
			// The indent buffer comes from ToStringHelper for the given level and is placed before
			// every attribute line built below.
			System.Text.StringBuilder identBuf = ToStringHelper.CreateIndentBuffer(ident);
			// The non-null branch is tested first. A property that was set to null and then to a
			// value therefore prints its value, whatever flag was recorded earlier.
			if (canBeParent != null)
			{
				sb.AppendFormat("{0}CanBeParent={1}\n",identBuf, canBeParent.ToString());
			}
			else  if (nullManager.IsNull("CanBeParent"))
			{
				sb.AppendFormat("{0}CanBeParent={1}\n", identBuf, "<null>");
			}
			if (creatorAppId != null)
			{
				sb.AppendFormat("{0}CreatorAppId={1}\n",identBuf, creatorAppId.ToString());
			}
			else  if (nullManager.IsNull("CreatorAppId"))
			{
				sb.AppendFormat("{0}CreatorAppId={1}\n", identBuf, "<null>");
			}
			if (timeshift != null)
			{
				sb.AppendFormat("{0}Timeshift={1}\n",identBuf, timeshift.ToString());
			}
			else  if (nullManager.IsNull("Timeshift"))
			{
				sb.AppendFormat("{0}Timeshift={1}\n", identBuf, "<null>");
			}
			if (entityTypeId != null)
			{
				sb.AppendFormat("{0}EntityTypeId={1}\n",identBuf, entityTypeId.ToString());
			}
			else  if (nullManager.IsNull("EntityTypeId"))
			{
				sb.AppendFormat("{0}EntityTypeId={1}\n", identBuf, "<null>");
			}
			if (id != null)
			{
				sb.AppendFormat("{0}Id={1}\n",identBuf, id.ToString());
			}
			else  if (nullManager.IsNull("Id"))
			{
				sb.AppendFormat("{0}Id={1}\n", identBuf, "<null>");
			}
			if (mediaTypeId != null)
			{
				sb.AppendFormat("{0}MediaTypeId={1}\n",identBuf, mediaTypeId.ToString());
			}
			else  if (nullManager.IsNull("MediaTypeId"))
			{
				sb.AppendFormat("{0}MediaTypeId={1}\n", identBuf, "<null>");
			}
			if (parentId != null)
			{
				sb.AppendFormat("{0}ParentId={1}\n",identBuf, parentId.ToString());
			}
			else  if (nullManager.IsNull("ParentId"))
			{
				sb.AppendFormat("{0}ParentId={1}\n", identBuf, "<null>");
			}
			if (startDate != null)
			{
				sb.AppendFormat("{0}StartDate={1}\n",identBuf, startDate.ToString());
			}
			else  if (nullManager.IsNull("StartDate"))
			{
				sb.AppendFormat("{0}StartDate={1}\n", identBuf, "<null>");
			}
			if (status != null)
			{
				sb.AppendFormat("{0}Status={1}\n",identBuf, status.ToString());
			}
			else  if (nullManager.IsNull("Status"))
			{
				sb.AppendFormat("{0}Status={1}\n", identBuf, "<null>");
			}
			if (subject != null)
			{
				sb.AppendFormat("{0}Subject={1}\n",identBuf, subject.ToString());
			}
			else  if (nullManager.IsNull("Subject"))
			{
				sb.AppendFormat("{0}Subject={1}\n", identBuf, "<null>");
			}
			if (tenantId != null)
			{
				sb.AppendFormat("{0}TenantId={1}\n",identBuf, tenantId.ToString());
			}
			else  if (nullManager.IsNull("TenantId"))
			{
				sb.AppendFormat("{0}TenantId={1}\n", identBuf, "<null>");
			}
			if (subscriberId != null)
			{
				sb.AppendFormat("{0}SubscriberId={1}\n",identBuf, subscriberId.ToString());
			}
			else  if (nullManager.IsNull("SubscriberId"))
			{
				sb.AppendFormat("{0}SubscriberId={1}\n", identBuf, "<null>");
			}
			if (typeId != null)
			{
				sb.AppendFormat("{0}TypeId={1}\n",identBuf, typeId.ToString());
			}
			else  if (nullManager.IsNull("TypeId"))
			{
				sb.AppendFormat("{0}TypeId={1}\n", identBuf, "<null>");
			}
			if (categoryId != null)
			{
				sb.AppendFormat("{0}CategoryId={1}\n",identBuf, categoryId.ToString());
			}
			else  if (nullManager.IsNull("CategoryId"))
			{
				sb.AppendFormat("{0}CategoryId={1}\n", identBuf, "<null>");
			}
			if (subtypeId != null)
			{
				sb.AppendFormat("{0}SubtypeId={1}\n",identBuf, subtypeId.ToString());
			}
			else  if (nullManager.IsNull("SubtypeId"))
			{
				sb.AppendFormat("{0}SubtypeId={1}\n", identBuf, "<null>");
			}
			if (externalId != null)
			{
				sb.AppendFormat("{0}ExternalId={1}\n",identBuf, externalId.ToString());
			}
			else  if (nullManager.IsNull("ExternalId"))
			{
				sb.AppendFormat("{0}ExternalId={1}\n", identBuf, "<null>");
			}
			if (threadId != null)
			{
				sb.AppendFormat("{0}ThreadId={1}\n",identBuf, threadId.ToString());
			}
			else  if (nullManager.IsNull("ThreadId"))
			{
				sb.AppendFormat("{0}ThreadId={1}\n", identBuf, "<null>");
			}
			if (isCategoryApproved != null)
			{
				sb.AppendFormat("{0}IsCategoryApproved={1}\n",identBuf, isCategoryApproved.ToString());
			}
			else  if (nullManager.IsNull("IsCategoryApproved"))
			{
				sb.AppendFormat("{0}IsCategoryApproved={1}\n", identBuf, "<null>");
			}
			if (stoppedReason != null)
			{
				sb.AppendFormat("{0}StoppedReason={1}\n",identBuf, stoppedReason.ToString());
			}
			else  if (nullManager.IsNull("StoppedReason"))
			{
				sb.AppendFormat("{0}StoppedReason={1}\n", identBuf, "<null>");
			}
			if (contactId != null)
			{
				sb.AppendFormat("{0}ContactId={1}\n",identBuf, contactId.ToString());
			}
			else  if (nullManager.IsNull("ContactId"))
			{
				sb.AppendFormat("{0}ContactId={1}\n", identBuf, "<null>");
			}
			if (lang != null)
			{
				sb.AppendFormat("{0}Lang={1}\n",identBuf, lang.ToString());
			}
			else  if (nullManager.IsNull("Lang"))
			{
				sb.AppendFormat("{0}Lang={1}\n", identBuf, "<null>");
			}
			if (queueName != null)
			{
				sb.AppendFormat("{0}QueueName={1}\n",identBuf, queueName.ToString());
			}
			else  if (nullManager.IsNull("QueueName"))
			{
				sb.AppendFormat("{0}QueueName={1}\n", identBuf, "<null>");
			}
			if (isSpam != null)
			{
				sb.AppendFormat("{0}IsSpam={1}\n",identBuf, isSpam.ToString());
			}
			else  if (nullManager.IsNull("IsSpam"))
			{
				sb.AppendFormat("{0}IsSpam={1}\n", identBuf, "<null>");
			}
			if (webSafeEmailStatus != null)
			{
				sb.AppendFormat("{0}WebSafeEmailStatus={1}\n",identBuf, webSafeEmailStatus.ToString());
			}
			else  if (nullManager.IsNull("WebSafeEmailStatus"))
			{
				sb.AppendFormat("{0}WebSafeEmailStatus={1}\n", identBuf, "<null>");
			}
			if (ownerId != null)
			{
				sb.AppendFormat("{0}OwnerId={1}\n",identBuf, ownerId.ToString());
			}
			else  if (nullManager.IsNull("OwnerId"))
			{
				sb.AppendFormat("{0}OwnerId={1}\n", identBuf, "<null>");
			}
			if (theComment != null)
			{
				sb.AppendFormat("{0}TheComment={1}\n",identBuf, theComment.ToString());
			}
			else  if (nullManager.IsNull("TheComment"))
			{
				sb.AppendFormat("{0}TheComment={1}\n", identBuf, "<null>");
			}
			if (endDate != null)
			{
				sb.AppendFormat("{0}EndDate={1}\n",identBuf, endDate.ToString());
			}
			else  if (nullManager.IsNull("EndDate"))
			{
				sb.AppendFormat("{0}EndDate={1}\n", identBuf, "<null>");
			}
			if (allAttributes != null)
			{
				// Nested collection. Its own ToString text is inserted after the equals sign,
				// without this object's indent level being passed down.
				sb.AppendFormat("{0}AllAttributes={1}\n",identBuf, allAttributes.ToString());
			}
			else  if (nullManager.IsNull("AllAttributes"))
			{
				sb.AppendFormat("{0}AllAttributes={1}\n", identBuf, "<null>");
			}
			// Tested through the property, not nullManager, so nothing is printed when OtherFields
			// is null. When present, it is written last, with no indent prefix and no trailing
			// newline.
			if (OtherFields != null)
{
  sb.AppendFormat("OtherFields={0}", OtherFields.ToString());
}
			// Returns the text, which starts with the newline added at the beginning.
			return sb.ToString();
		}

		/// <summary>
		/// Declared last, but field initializers run before any constructor body. Each instance
		/// therefore has its own manager ready before a setter can run.
		/// </summary>
		private NullAttributesManager nullManager = new NullAttributesManager();
	}
}

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Holds interaction content: raw bytes plus text forms and their MIME types. Nullability is
	/// tracked per property through nullManager, exactly as in InteractionAttributes.
	/// </summary>
	[Serializable]
		public class InteractionContent
			: AbstractPrintableNullableClass, INullableAttributes, INullableAttributesEx
		{
		private Byte[] content;
		private string mimeType;
		private string structuredText;
		private string structTextMimeType;
		private string text;

		/// <summary>
		/// Raw content bytes. The array is stored as given, and only its null state is recorded.
		/// </summary>
		[XmlSerializable]
		public Byte[] Content
		{
			get { return content; }
			set 
			{
				content = value;
				// Records the flag under "Content". This is the key that ToString(int) checks for
				// Content=<null>.
				nullManager.SetValueFor("Content", value == null);
			}
		}

		[XmlSerializable]
		public string MimeType
		{
			get { return mimeType; }
			set 
			{
				mimeType = value;
				nullManager.SetValueFor("MimeType", value == null);
			}
		}

		[XmlSerializable]
		public string StructuredText
		{
			get { return structuredText; }
			set 
			{
				structuredText = value;
				// StructuredText, StructTextMimeType and Text each record under their own property
				// name. ToString(int) must use the same spelling.
				nullManager.SetValueFor("StructuredText", value == null);
			}
		}

		[XmlSerializable]
		public string StructTextMimeType
		{
			get { return structTextMimeType; }
			set 
			{
				structTextMimeType = value;
				nullManager.SetValueFor("StructTextMimeType", value == null);
			}
		}

		[XmlSerializable]
		public string Text
		{
			get { return text; }
			set 
			{
				text = value;
				nullManager.SetValueFor("Text", value == null);
			}
		}

		/// <summary>
		/// Lists the names nullManager reports as null. All five properties feed it, because each
		/// setter calls SetValueFor.
		/// </summary>
		public string[] GetNullAttributes()
		{
			return nullManager.GetNullAttributes();
		}

		/// <summary>
		/// Explicit interface member that exposes this instance's manager as object to
		/// INullableAttributesEx callers.
		/// </summary>
		object INullableAttributesEx.NullManager
		{
			get { return nullManager; }
		}

		/// <summary>
		/// Prints at indent level 0.
		/// </summary>
		public override string ToString()
		{
			return ToString(0);
		}

		/// <summary>
		/// Same printing rules as InteractionAttributes.ToString(int): a value prints, an explicit
		/// null prints as &lt;null&gt;, and anything else is left out. The order is Content,
		/// MimeType, StructuredText, StructTextMimeType, Text.
		/// </summary>
		public override string ToString(int ident)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("\n");
			System.Text.StringBuilder identBuf = ToStringHelper.CreateIndentBuffer(ident);
			if (content != null)
			{
				// Object.ToString on a byte array returns the array's type name. This line
				// therefore shows that content is present, not the bytes themselves.
				sb.AppendFormat("{0}Content={1}\n",identBuf, content.ToString());
			}
			else  if (nullManager.IsNull("Content"))
			{
				sb.AppendFormat("{0}Content={1}\n", identBuf, "<null>");
			}
			if (mimeType != null)
			{
				sb.AppendFormat("{0}MimeType={1}\n",identBuf, mimeType.ToString());
			}
			else  if (nullManager.IsNull("MimeType"))
			{
				sb.AppendFormat("{0}MimeType={1}\n", identBuf, "<null>");
			}
			if (structuredText != null)
			{
				sb.AppendFormat("{0}StructuredText={1}\n",identBuf, structuredText.ToString());
			}
			else  if (nullManager.IsNull("StructuredText"))
			{
				sb.AppendFormat("{0}StructuredText={1}\n", identBuf, "<null>");
			}
			if (structTextMimeType != null)
			{
				sb.AppendFormat("{0}StructTextMimeType={1}\n",identBuf, structTextMimeType.ToString());
			}
			else  if (nullManager.IsNull("StructTextMimeType"))
			{
				sb.AppendFormat("{0}StructTextMimeType={1}\n", identBuf, "<null>");
			}
			if (text != null)
			{
				sb.AppendFormat("{0}Text={1}\n",identBuf, text.ToString());
			}
			else  if (nullManager.IsNull("Text"))
			{
				sb.AppendFormat("{0}Text={1}\n", identBuf, "<null>");
			}
			// Returns the text, which starts with a newline and has one line for each printed
			// property.
			return sb.ToString();
		}

		/// <summary>
		/// One manager per instance, created before any constructor body runs so every setter can
		/// use it.
		/// </summary>
		private NullAttributesManager nullManager = new NullAttributesManager();
	}
}

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Holds inbound e-mail attributes on top of BaseEntityAttributes. Its own nullManager covers
	/// only the ten properties declared here.
	/// </summary>
	[Serializable]
		public class EmailInEntityAttributes
			: BaseEntityAttributes, INullableAttributes, INullableAttributesEx
		{
		/// <summary>
		/// Address fields are single strings. Nothing here splits or checks lists of several
		/// recipients.
		/// </summary>
		private string fromAddress;
		private string fromPersonal;
		private string replyToAddress;
		private string toAddresses;
		private string ccAddresses;
		private string bccAddresses;
		private NullableDateTime sentDate;
		private string mailbox;
		private string whichRuleMatched;
		private string emailOutId;

		[XmlSerializable]
		public string FromAddress
		{
			get { return fromAddress; }
			set 
			{
				fromAddress = value;
				// Records the null flag under "FromAddress". Each setter in this class uses its
				// property name as the key.
				nullManager.SetValueFor("FromAddress", value == null);
			}
		}

		[XmlSerializable]
		public string FromPersonal
		{
			get { return fromPersonal; }
			set 
			{
				fromPersonal = value;
				nullManager.SetValueFor("FromPersonal", value == null);
			}
		}

		[XmlSerializable]
		public string ReplyToAddress
		{
			get { return replyToAddress; }
			set 
			{
				replyToAddress = value;
				nullManager.SetValueFor("ReplyToAddress", value == null);
			}
		}

		[XmlSerializable]
		public string ToAddresses
		{
			get { return toAddresses; }
			set 
			{
				toAddresses = value;
				nullManager.SetValueFor("ToAddresses", value == null);
			}
		}

		[XmlSerializable]
		public string CcAddresses
		{
			get { return ccAddresses; }
			set 
			{
				ccAddresses = value;
				nullManager.SetValueFor("CcAddresses", value == null);
			}
		}

		[XmlSerializable]
		public string BccAddresses
		{
			get { return bccAddresses; }
			set 
			{
				bccAddresses = value;
				nullManager.SetValueFor("BccAddresses", value == null);
			}
		}
		
		[XmlSerializable]
		public NullableDateTime SentDate
		{
			// SentDate has the same recording rule as the string properties. Assigning null prints
			// SentDate=<null>.
			get { return sentDate; }
			set 
			{
				sentDate = value;
				nullManager.SetValueFor("SentDate", value == null);
			}
		}

		[XmlSerializable]
		public string Mailbox
		{
			get { return mailbox; }
			set 
			{
				mailbox = value;
				nullManager.SetValueFor("Mailbox", value == null);
			}
		}

		[XmlSerializable]
		public string WhichRuleMatched
		{
			get { return whichRuleMatched; }
			set 
			{
				whichRuleMatched = value;
				nullManager.SetValueFor("WhichRuleMatched", value == null);
			}
		}

		[XmlSerializable]
		public string EmailOutId
		{
			get { return emailOutId; }
			set 
			{
				emailOutId = value;
				nullManager.SetValueFor("EmailOutId", value == null);
			}
		}

		/// <summary>
		/// Names reported null by this class's manager. Because the base class is not consulted
		/// here, the list covers only the properties declared in this class.
		/// </summary>
		public string[] GetNullAttributes()
		{
			return nullManager.GetNullAttributes();
		}

		/// <summary>
		/// Explicit interface member that returns this class's manager, not one belonging to the
		/// base type.
		/// </summary>
		object INullableAttributesEx.NullManager
		{
			get { return nullManager; }
		}

		/// <summary>
		/// Prints at indent level 0.
		/// </summary>
		public override string ToString()
		{
			return ToString(0);
		}

		/// <summary>
		/// Prints only the ten e-mail properties and does not call the base ToString(int). It
		/// follows the same value, &lt;null&gt; or left-out rule as the other two classes.
		/// </summary>
		public override string ToString(int ident)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("\n");
			// The prefix is built once and reused for every line of this call.
			System.Text.StringBuilder identBuf = ToStringHelper.CreateIndentBuffer(ident);
			if (fromAddress != null)
			{
				sb.AppendFormat("{0}FromAddress={1}\n",identBuf, fromAddress.ToString());
			}
			else  if (nullManager.IsNull("FromAddress"))
			{
				sb.AppendFormat("{0}FromAddress={1}\n", identBuf, "<null>");
			}
			if (fromPersonal != null)
			{
				sb.AppendFormat("{0}FromPersonal={1}\n",identBuf, fromPersonal.ToString());
			}
			else  if (nullManager.IsNull("FromPersonal"))
			{
				sb.AppendFormat("{0}FromPersonal={1}\n", identBuf, "<null>");
			}
			if (replyToAddress != null)
			{
				sb.AppendFormat("{0}ReplyToAddress={1}\n",identBuf, replyToAddress.ToString());
			}
			else  if (nullManager.IsNull("ReplyToAddress"))
			{
				sb.AppendFormat("{0}ReplyToAddress={1}\n", identBuf, "<null>");
			}
			if (toAddresses != null)
			{
				sb.AppendFormat("{0}ToAddresses={1}\n",identBuf, toAddresses.ToString());
			}
			else  if (nullManager.IsNull("ToAddresses"))
			{
				sb.AppendFormat("{0}ToAddresses={1}\n", identBuf, "<null>");
			}
			if (ccAddresses != null)
			{
				sb.AppendFormat("{0}CcAddresses={1}\n",identBuf, ccAddresses.ToString());
			}
			else  if (nullManager.IsNull("CcAddresses"))
			{
				sb.AppendFormat("{0}CcAddresses={1}\n", identBuf, "<null>");
			}
			if (bccAddresses != null)
			{
				sb.AppendFormat("{0}BccAddresses={1}\n",identBuf, bccAddresses.ToString());
			}
			else  if (nullManager.IsNull("BccAddresses"))
			{
				sb.AppendFormat("{0}BccAddresses={1}\n", identBuf, "<null>");
			}
			if (sentDate != null)
			{
				sb.AppendFormat("{0}SentDate={1}\n",identBuf, sentDate.ToString());
			}
			else  if (nullManager.IsNull("SentDate"))
			{
				sb.AppendFormat("{0}SentDate={1}\n", identBuf, "<null>");
			}
			if (mailbox != null)
			{
				sb.AppendFormat("{0}Mailbox={1}\n",identBuf, mailbox.ToString());
			}
			else  if (nullManager.IsNull("Mailbox"))
			{
				sb.AppendFormat("{0}Mailbox={1}\n", identBuf, "<null>");
			}
			if (whichRuleMatched != null)
			{
				sb.AppendFormat("{0}WhichRuleMatched={1}\n",identBuf, whichRuleMatched.ToString());
			}
			else  if (nullManager.IsNull("WhichRuleMatched"))
			{
				sb.AppendFormat("{0}WhichRuleMatched={1}\n", identBuf, "<null>");
			}
			if (emailOutId != null)
			{
				sb.AppendFormat("{0}EmailOutId={1}\n",identBuf, emailOutId.ToString());
			}
			else  if (nullManager.IsNull("EmailOutId"))
			{
				sb.AppendFormat("{0}EmailOutId={1}\n", identBuf, "<null>");
			}
			// Returns the text, which starts with a newline.
			return sb.ToString();
		}

		/// <summary>
		/// Declared after the members that use it, but initialized before any constructor body. It
		/// is separate from any manager in the base type.
		/// </summary>
		private NullAttributesManager nullManager = new NullAttributesManager();
	}
}
