/*
 * Holds one interaction's attributes as independent mutable fields, each exposed through a plain
 * get/set property with no validation and no link between fields. ToString() delegates to
 * ToString(int), which walks the fields in declaration order and writes one indented "Name=value"
 * line for each field that is not null. The key-value collections and the byte array are held as
 * whatever object the caller passes in. There is no required order of calls: any property may be
 * set or read at any time, and the text reflects the state at the moment it is built.
 */
using Torravan.Platform.Commons.Collections;
using System.Collections.Generic;
using System.Text;

namespace Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes
{
	/// <summary>
	/// Mutable attribute holder with no constructor logic, so every field starts as null and stays
	/// so until its property is set; ToString treats null as "absent" and omits it.
	/// </summary>
	public class InteractionAttributes
	{
		/// <summary>
		/// Every backing field maps one-to-one to the property of the same name, and the
		/// declaration order here is the order in which ToString(int) emits lines.
		/// </summary>
		private string interactionId;

		private string parentId;

		private string externalId;

		/// <summary>
		/// The Nullable* wrapper types let numeric, boolean and time attributes be absent; ToString
		/// skips any such field that compares equal to null.
		/// </summary>
		private NullableInt tenantId;

		private string mediaType;

		private string interactionType;

		private string interactionSubtype;

		private NullableBool isOnline;

		private NullableInt interactionState;

		private NullableBool isLocked;

		private string isLockOwner;

		private string queue;

		private string workbin;

		private string workbinAgentId;

		private string workbinAgentGroupId;

		private string workbinPlaceId;

		private string workbinPlaceGroupId;

		private string submittedBy;

		private NullableInt priority;

		private NullableDateTime receivedAt;

		private NullableDateTime submittedAt;

		private NullableDateTime deliveredAt;

		private NullableDateTime submittedToRouterAt;

		private NullableDateTime placedInQueueAt;

		private NullableDateTime movedToQueueAt;

		private NullableDateTime abandonedAt;

		private string customerSegment;

		private string contactId;

		private string serviceType;

		private string serviceObjective;

		private string categoryId;

		private string caseId;

		private string reasonCode;

		private string dispositionCode;

		/// <summary>
		/// Held as a raw byte array whose contents this class neither parses nor checks.
		/// </summary>
		private byte[] flexibleProperties;

		private string subject;

		private string fromPersonal;

		private string mailbox;

		private string fromAddress;

		/// <summary>
		/// The InQueues and OutQueues collections are stored exactly as assigned; this class never
		/// creates, copies or merges them.
		/// </summary>
		private KeyValueCollection inQueues;

		private KeyValueCollection outQueues;

		private NullableInt inviting;

		/// <summary>
		/// The catch-all collection, named with a trailing underscore; ToString reads it through
		/// the OtherFields property rather than directly.
		/// </summary>
		private KeyValueCollection OtherFields_;

		/// <summary>
		/// The property accessors below only read or write their backing field; none checks, trims
		/// or converts the value.
		/// </summary>
		public string InteractionId
		{
			get
			{
				return interactionId;
			}
			set
			{
				interactionId = value;
			}
		}

		public string ParentId
		{
			get
			{
				return parentId;
			}
			set
			{
				parentId = value;
			}
		}

		public string ExternalId
		{
			get
			{
				return externalId;
			}
			set
			{
				externalId = value;
			}
		}

		public NullableInt TenantId
		{
			get
			{
				return tenantId;
			}
			set
			{
				tenantId = value;
			}
		}

		public string MediaType
		{
			get
			{
				return mediaType;
			}
			set
			{
				mediaType = value;
			}
		}

		public string InteractionType
		{
			get
			{
				return interactionType;
			}
			set
			{
				interactionType = value;
			}
		}

		public string InteractionSubtype
		{
			get
			{
				return interactionSubtype;
			}
			set
			{
				interactionSubtype = value;
			}
		}

		public NullableBool IsOnline
		{
			get
			{
				return isOnline;
			}
			set
			{
				isOnline = value;
			}
		}

		public NullableInt InteractionState
		{
			get
			{
				return interactionState;
			}
			set
			{
				interactionState = value;
			}
		}

		public NullableBool IsLocked
		{
			get
			{
				return isLocked;
			}
			set
			{
				isLocked = value;
			}
		}

		public string IsLockOwner
		{
			get
			{
				return isLockOwner;
			}
			set
			{
				isLockOwner = value;
			}
		}

		public string Queue
		{
			get
			{
				return queue;
			}
			set
			{
				queue = value;
			}
		}

		public string Workbin
		{
			get
			{
				return workbin;
			}
			set
			{
				workbin = value;
			}
		}

		public string WorkbinAgentId
		{
			get
			{
				return workbinAgentId;
			}
			set
			{
				workbinAgentId = value;
			}
		}

		public string WorkbinAgentGroupId
		{
			get
			{
				return workbinAgentGroupId;
			}
			set
			{
				workbinAgentGroupId = value;
			}
		}

		public string WorkbinPlaceId
		{
			get
			{
				return workbinPlaceId;
			}
			set
			{
				workbinPlaceId = value;
			}
		}

		public string WorkbinPlaceGroupId
		{
			get
			{
				return workbinPlaceGroupId;
			}
			set
			{
				workbinPlaceGroupId = value;
			}
		}

		public string SubmittedBy
		{
			get
			{
				return submittedBy;
			}
			set
			{
				submittedBy = value;
			}
		}

		public NullableInt Priority
		{
			get
			{
				return priority;
			}
			set
			{
				priority = value;
			}
		}

		public NullableDateTime ReceivedAt
		{
			get
			{
				return receivedAt;
			}
			set
			{
				receivedAt = value;
			}
		}

		public NullableDateTime SubmittedAt
		{
			get
			{
				return submittedAt;
			}
			set
			{
				submittedAt = value;
			}
		}

		public NullableDateTime DeliveredAt
		{
			get
			{
				return deliveredAt;
			}
			set
			{
				deliveredAt = value;
			}
		}

		public NullableDateTime SubmittedToRouterAt
		{
			get
			{
				return submittedToRouterAt;
			}
			set
			{
				submittedToRouterAt = value;
			}
		}

		public NullableDateTime PlacedInQueueAt
		{
			get
			{
				return placedInQueueAt;
			}
			set
			{
				placedInQueueAt = value;
			}
		}

		public NullableDateTime MovedToQueueAt
		{
			get
			{
				return movedToQueueAt;
			}
			set
			{
				movedToQueueAt = value;
			}
		}

		public NullableDateTime AbandonedAt
		{
			get
			{
				return abandonedAt;
			}
			set
			{
				abandonedAt = value;
			}
		}

		public string CustomerSegment
		{
			get
			{
				return customerSegment;
			}
			set
			{
				customerSegment = value;
			}
		}

		public string ContactId
		{
			get
			{
				return contactId;
			}
			set
			{
				contactId = value;
			}
		}

		public string ServiceType
		{
			get
			{
				return serviceType;
			}
			set
			{
				serviceType = value;
			}
		}

		public string ServiceObjective
		{
			get
			{
				return serviceObjective;
			}
			set
			{
				serviceObjective = value;
			}
		}

		public string CategoryId
		{
			get
			{
				return categoryId;
			}
			set
			{
				categoryId = value;
			}
		}

		public string CaseId
		{
			get
			{
				return caseId;
			}
			set
			{
				caseId = value;
			}
		}

		public string ReasonCode
		{
			get
			{
				return reasonCode;
			}
			set
			{
				reasonCode = value;
			}
		}

		public string DispositionCode
		{
			get
			{
				return dispositionCode;
			}
			set
			{
				dispositionCode = value;
			}
		}

		/// <summary>
		/// The setter stores the array reference itself, so bytes the caller changes in that array
		/// afterwards show through this property and in ToString output.
		/// </summary>
		public byte[] FlexibleProperties
		{
			get
			{
				return flexibleProperties;
			}
			set
			{
				flexibleProperties = value;
			}
		}

		public string Subject
		{
			get
			{
				return subject;
			}
			set
			{
				subject = value;
			}
		}

		public string FromPersonal
		{
			get
			{
				return fromPersonal;
			}
			set
			{
				fromPersonal = value;
			}
		}

		public string Mailbox
		{
			get
			{
				return mailbox;
			}
			set
			{
				mailbox = value;
			}
		}

		public string FromAddress
		{
			get
			{
				return fromAddress;
			}
			set
			{
				fromAddress = value;
			}
		}

		public KeyValueCollection InQueues
		{
			get
			{
				return inQueues;
			}
			set
			{
				inQueues = value;
			}
		}

		public KeyValueCollection OutQueues
		{
			get
			{
				return outQueues;
			}
			set
			{
				outQueues = value;
			}
		}

		public NullableInt Inviting
		{
			get
			{
				return inviting;
			}
			set
			{
				inviting = value;
			}
		}

		/// <summary>
		/// Exposes OtherFields_ under the name ToString prints for it.
		/// </summary>
		public KeyValueCollection OtherFields
		{
			get
			{
				return OtherFields_;
			}
			set
			{
				OtherFields_ = value;
			}
		}

		/// <summary>
		/// Same as ToString(0): no leading spaces on any attribute line.
		/// </summary>
		public override string ToString()
		{
			return ToString(0);
		}

		/// <summary>
		/// The ident parameter is a nesting level, not a character count. The result is built by
		/// testing each field against null in declaration order and appending "prefix + Name=value"
		/// plus a newline for each one present. With every field null the method returns an empty
		/// string.
		/// </summary>
		public string ToString(int ident)
		{
			StringBuilder stringBuilder = new StringBuilder();
			// Each level adds eight spaces, for example ident 2 gives a 16-space prefix. A
			// negative ident makes the string constructor throw ArgumentOutOfRangeException, so
			// callers must pass zero or more.
			string text = new string(' ', ident * 8);
			// Each block below follows the same pattern: skip the field when it is null, otherwise
			// append one line. Value formatting is left to AppendFormat, which uses the value's
			// own ToString.
			if (interactionId != null)
			{
				stringBuilder.AppendFormat("{0}InteractionId={1}\n", text, interactionId);
			}
			if (parentId != null)
			{
				stringBuilder.AppendFormat("{0}ParentId={1}\n", text, parentId);
			}
			if (externalId != null)
			{
				stringBuilder.AppendFormat("{0}ExternalId={1}\n", text, externalId);
			}
			// NullableInt values go through the same AppendFormat call, so their printed text
			// comes from that type's own ToString rather than from this class.
			if (tenantId != null)
			{
				stringBuilder.AppendFormat("{0}TenantId={1}\n", text, tenantId);
			}
			if (mediaType != null)
			{
				stringBuilder.AppendFormat("{0}MediaType={1}\n", text, mediaType);
			}
			if (interactionType != null)
			{
				stringBuilder.AppendFormat("{0}InteractionType={1}\n", text, interactionType);
			}
			if (interactionSubtype != null)
			{
				stringBuilder.AppendFormat("{0}InteractionSubtype={1}\n", text, interactionSubtype);
			}
			if (isOnline != null)
			{
				stringBuilder.AppendFormat("{0}IsOnline={1}\n", text, isOnline);
			}
			if (interactionState != null)
			{
				stringBuilder.AppendFormat("{0}InteractionState={1}\n", text, interactionState);
			}
			if (isLocked != null)
			{
				stringBuilder.AppendFormat("{0}IsLocked={1}\n", text, isLocked);
			}
			if (isLockOwner != null)
			{
				stringBuilder.AppendFormat("{0}IsLockOwner={1}\n", text, isLockOwner);
			}
			if (queue != null)
			{
				stringBuilder.AppendFormat("{0}Queue={1}\n", text, queue);
			}
			if (workbin != null)
			{
				stringBuilder.AppendFormat("{0}Workbin={1}\n", text, workbin);
			}
			if (workbinAgentId != null)
			{
				stringBuilder.AppendFormat("{0}WorkbinAgentId={1}\n", text, workbinAgentId);
			}
			if (workbinAgentGroupId != null)
			{
				stringBuilder.AppendFormat("{0}WorkbinAgentGroupId={1}\n", text, workbinAgentGroupId);
			}
			if (workbinPlaceId != null)
			{
				stringBuilder.AppendFormat("{0}WorkbinPlaceId={1}\n", text, workbinPlaceId);
			}
			if (workbinPlaceGroupId != null)
			{
				stringBuilder.AppendFormat("{0}WorkbinPlaceGroupId={1}\n", text, workbinPlaceGroupId);
			}
			if (submittedBy != null)
			{
				stringBuilder.AppendFormat("{0}SubmittedBy={1}\n", text, submittedBy);
			}
			if (priority != null)
			{
				stringBuilder.AppendFormat("{0}Priority={1}\n", text, priority);
			}
			// The seven timestamp fields print in declaration order, ReceivedAt through
			// AbandonedAt, not sorted by their time values.
			if (receivedAt != null)
			{
				stringBuilder.AppendFormat("{0}ReceivedAt={1}\n", text, receivedAt);
			}
			if (submittedAt != null)
			{
				stringBuilder.AppendFormat("{0}SubmittedAt={1}\n", text, submittedAt);
			}
			if (deliveredAt != null)
			{
				stringBuilder.AppendFormat("{0}DeliveredAt={1}\n", text, deliveredAt);
			}
			if (submittedToRouterAt != null)
			{
				stringBuilder.AppendFormat("{0}SubmittedToRouterAt={1}\n", text, submittedToRouterAt);
			}
			if (placedInQueueAt != null)
			{
				stringBuilder.AppendFormat("{0}PlacedInQueueAt={1}\n", text, placedInQueueAt);
			}
			if (movedToQueueAt != null)
			{
				stringBuilder.AppendFormat("{0}MovedToQueueAt={1}\n", text, movedToQueueAt);
			}
			if (abandonedAt != null)
			{
				stringBuilder.AppendFormat("{0}AbandonedAt={1}\n", text, abandonedAt);
			}
			if (customerSegment != null)
			{
				stringBuilder.AppendFormat("{0}CustomerSegment={1}\n", text, customerSegment);
			}
			if (contactId != null)
			{
				stringBuilder.AppendFormat("{0}ContactId={1}\n", text, contactId);
			}
			if (serviceType != null)
			{
				stringBuilder.AppendFormat("{0}ServiceType={1}\n", text, serviceType);
			}
			if (serviceObjective != null)
			{
				stringBuilder.AppendFormat("{0}ServiceObjective={1}\n", text, serviceObjective);
			}
			if (categoryId != null)
			{
				stringBuilder.AppendFormat("{0}CategoryId={1}\n", text, categoryId);
			}
			if (caseId != null)
			{
				stringBuilder.AppendFormat("{0}CaseId={1}\n", text, caseId);
			}
			if (reasonCode != null)
			{
				stringBuilder.AppendFormat("{0}ReasonCode={1}\n", text, reasonCode);
			}
			if (dispositionCode != null)
			{
				stringBuilder.AppendFormat("{0}DispositionCode={1}\n", text, dispositionCode);
			}
			// The array is passed to AppendFormat as a single object, so the line shows the
			// array's own ToString text rather than its individual bytes.
			if (flexibleProperties != null)
			{
				stringBuilder.AppendFormat("{0}FlexibleProperties={1}\n", text, flexibleProperties);
			}
			if (subject != null)
			{
				stringBuilder.AppendFormat("{0}Subject={1}\n", text, subject);
			}
			if (fromPersonal != null)
			{
				stringBuilder.AppendFormat("{0}FromPersonal={1}\n", text, fromPersonal);
			}
			if (mailbox != null)
			{
				stringBuilder.AppendFormat("{0}Mailbox={1}\n", text, mailbox);
			}
			if (fromAddress != null)
			{
				stringBuilder.AppendFormat("{0}FromAddress={1}\n", text, fromAddress);
			}
			// Each collection is written as a single formatted value on its one line, with no
			// per-entry indentation added here.
			if (inQueues != null)
			{
				stringBuilder.AppendFormat("{0}InQueues={1}\n", text, inQueues);
			}
			if (outQueues != null)
			{
				stringBuilder.AppendFormat("{0}OutQueues={1}\n", text, outQueues);
			}
			if (inviting != null)
			{
				stringBuilder.AppendFormat("{0}Inviting={1}\n", text, inviting);
			}
			// OtherFields is appended last. Unlike every other line, it gets no indent prefix and
			// no trailing newline, so it ends the returned text.
			if (OtherFields != null)
			{
				stringBuilder.AppendFormat("OtherFields={0}", OtherFields);
			}
			// The text is produced fresh on each call. Nothing is cached, so a field change shows
			// in the next call.
			return stringBuilder.ToString();
		}
	}
}
