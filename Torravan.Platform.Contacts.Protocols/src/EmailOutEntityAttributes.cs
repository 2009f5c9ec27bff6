/*
 * Holds the attributes of an outgoing email interaction: sender, reply-to and recipient fields as
 * strings, a sent date, and reference, reviewer and standard-response identifiers. Every property
 * setter stores its value and tells the NullAttributesManager whether it was null, keyed by the
 * property name. Later calls can therefore tell an explicit null from a value never set. ToString
 * reads those keys back, and GetNullAttributes and the NullManager interface property give callers
 * the manager's record.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using SI = Torravan.Platform.Contacts.Protocols.ContactServer.InteractionAttributes;


namespace Torravan.Platform.Contacts.Protocols.ContactServer {
	[Serializable]
	public class EmailOutEntityAttributes : BaseEntityAttributes, INullableAttributes, INullableAttributesEx

	{
		/// <summary>
		/// The names returned are whatever the manager received through SetValueFor, which in this
		/// class happens only in the property setters.
		/// </summary>
		public string[] GetNullAttributes()
		{
			return nullManager.GetNullAttributes();
		}

		/// <summary>
		/// The explicit interface keeps the manager off the class's public surface while still
		/// returning the same instance.
		/// </summary>
		object INullableAttributesEx.NullManager
		{
			get { return nullManager; }
		}


		private string fromAddress;
		private string fromPersonal;
		private string replyToAddress;
		/// <summary>
		/// ToAddresses, CcAddresses and BccAddresses are each one string; nothing here splits,
		/// checks or normalises them.
		/// </summary>
		private string toAddresses;
		private string ccAddresses;
		private string bccAddresses;
		private NullableDateTime sentDate;
		private string referenceId;
		/// <summary>
		/// reviewerId is the only integer field. Like sentDate, it is formatted through its own
		/// ToString rather than by an explicit call.
		/// </summary>
		private NullableInt reviewerId;
		private string standardResponseId;

	
		[XmlSerializable ]
		public string FromAddress
		{
			get { return fromAddress; }
			// An empty string counts as a value, not a null, because only a null reference passes
			// true to the manager.
			set
			{
			  fromAddress = value;
			  nullManager.SetValueFor("FromAddress", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string FromPersonal
		{
			get { return fromPersonal; }
			set
			{
			  fromPersonal = value;
			  nullManager.SetValueFor("FromPersonal", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string ReplyToAddress
		{
			get { return replyToAddress; }
			set
			{
			  replyToAddress = value;
			  nullManager.SetValueFor("ReplyToAddress", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string ToAddresses
		{
			get { return toAddresses; }
			set
			{
			  toAddresses = value;
			  nullManager.SetValueFor("ToAddresses", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string CcAddresses
		{
			get { return ccAddresses; }
			set
			{
			  ccAddresses = value;
			  nullManager.SetValueFor("CcAddresses", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string BccAddresses
		{
			get { return bccAddresses; }
			set
			{
			  bccAddresses = value;
			  nullManager.SetValueFor("BccAddresses", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public NullableDateTime SentDate
		{
			get { return sentDate; }
			set
			{
			  sentDate = value;
			  nullManager.SetValueFor("SentDate", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string ReferenceId
		{
			get { return referenceId; }
			set
			{
			  referenceId = value;
			  nullManager.SetValueFor("ReferenceId", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public NullableInt ReviewerId
		{
			get { return reviewerId; }
			set
			{
			  reviewerId = value;
			  nullManager.SetValueFor("ReviewerId", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string StandardResponseId
		{
			get { return standardResponseId; }
			set
			{
			  standardResponseId = value;
			  nullManager.SetValueFor("StandardResponseId", value == null);
			}
		}
	

		public override string ToString()
		{
		  return ToString(0);
		}

		/// <summary>
		/// Lines follow the order of the field declarations, whatever order the properties were
		/// assigned in. A new field needs its own three-way block here as well as a setter that
		/// reports its name.
		/// </summary>
		public override string ToString(int ident)
		{
		  System.Text.StringBuilder sb = new System.Text.StringBuilder();
		  sb.Append("\n");
		  System.Text.StringBuilder indent = ToStringHelper.CreateIndentBuffer(ident);
			// For example, FromAddress set to "a" and CcAddresses set to null yield, after the
			// leading newline, indent plus "FromAddress=a" and indent plus "CcAddresses=<null>".
			// Unset fields add nothing.
			if (fromAddress != null)
			  sb.AppendFormat("{0}FromAddress={1}\n", indent, fromAddress.ToString());
			else if (nullManager.IsNull("FromAddress"))
			  sb.AppendFormat("{0}FromAddress={1}\n", indent, "<null>");
			if (fromPersonal != null)
			  sb.AppendFormat("{0}FromPersonal={1}\n", indent, fromPersonal.ToString());
			else if (nullManager.IsNull("FromPersonal"))
			  sb.AppendFormat("{0}FromPersonal={1}\n", indent, "<null>");
			if (replyToAddress != null)
			  sb.AppendFormat("{0}ReplyToAddress={1}\n", indent, replyToAddress.ToString());
			else if (nullManager.IsNull("ReplyToAddress"))
			  sb.AppendFormat("{0}ReplyToAddress={1}\n", indent, "<null>");
			if (toAddresses != null)
			  sb.AppendFormat("{0}ToAddresses={1}\n", indent, toAddresses.ToString());
			else if (nullManager.IsNull("ToAddresses"))
			  sb.AppendFormat("{0}ToAddresses={1}\n", indent, "<null>");
			if (ccAddresses != null)
			  sb.AppendFormat("{0}CcAddresses={1}\n", indent, ccAddresses.ToString());
			else if (nullManager.IsNull("CcAddresses"))
			  sb.AppendFormat("{0}CcAddresses={1}\n", indent, "<null>");
			if (bccAddresses != null)
			  sb.AppendFormat("{0}BccAddresses={1}\n", indent, bccAddresses.ToString());
			else if (nullManager.IsNull("BccAddresses"))
			  sb.AppendFormat("{0}BccAddresses={1}\n", indent, "<null>");
			if (sentDate != null)
			  sb.AppendFormat("{0}SentDate={1}\n", indent, sentDate);
			else if (nullManager.IsNull("SentDate"))
			  sb.AppendFormat("{0}SentDate={1}\n", indent, "<null>");
			if (referenceId != null)
			  sb.AppendFormat("{0}ReferenceId={1}\n", indent, referenceId.ToString());
			else if (nullManager.IsNull("ReferenceId"))
			  sb.AppendFormat("{0}ReferenceId={1}\n", indent, "<null>");
			if (reviewerId != null)
			  sb.AppendFormat("{0}ReviewerId={1}\n", indent, reviewerId);
			else if (nullManager.IsNull("ReviewerId"))
			  sb.AppendFormat("{0}ReviewerId={1}\n", indent, "<null>");
			if (standardResponseId != null)
			  sb.AppendFormat("{0}StandardResponseId={1}\n", indent, standardResponseId.ToString());
			else if (nullManager.IsNull("StandardResponseId"))
			  sb.AppendFormat("{0}StandardResponseId={1}\n", indent, "<null>");
		  return sb.ToString();
		}
		
		/// <summary>
		/// One manager per instance. It is created with the field so that the setters can use it at
		/// once.
		/// </summary>
		private NullAttributesManager nullManager = new NullAttributesManager();
		
	}
}
