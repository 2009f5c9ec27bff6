/*
 * Holds the phone-call attributes of an interaction: a duration as NullableInt, and the outcome,
 * phone number and TConnectionId as strings. Each setter stores the value and reports to the
 * per-instance NullAttributesManager whether it was null, under the property's name. ToString
 * handles the four in declaration order. It prints the value if set, "<null>" if the manager
 * reports the field as null, and nothing otherwise.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using SI = Torravan.Platform.Contacts.Protocols.ContactServer.InteractionAttributes;


namespace Torravan.Platform.Contacts.Protocols.ContactServer {
	[Serializable]
	public class PhoneCallEntityAttributes : BaseEntityAttributes, INullableAttributes, INullableAttributesEx

	{
		public string[] GetNullAttributes()
		{
			return nullManager.GetNullAttributes();
		}

		object INullableAttributesEx.NullManager
		{
			get { return nullManager; }
		}


		private NullableInt duration;
		private string outcome;
		private string phoneNumber;
		private string tConnectionId;

	
		[XmlSerializable ]
		public NullableInt Duration
		{
			get { return duration; }
			// Duration is stored as given; no range or unit is checked here.
			set
			{
			  duration = value;
			  nullManager.SetValueFor("Duration", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string Outcome
		{
			get { return outcome; }
			set
			{
			  outcome = value;
			  nullManager.SetValueFor("Outcome", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string PhoneNumber
		{
			get { return phoneNumber; }
			set
			{
			  phoneNumber = value;
			  nullManager.SetValueFor("PhoneNumber", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string TConnectionId
		{
			get { return tConnectionId; }
			set
			{
			  tConnectionId = value;
			  nullManager.SetValueFor("TConnectionId", value == null);
			}
		}
	

		public override string ToString()
		{
		  return ToString(0);
		}

		public override string ToString(int ident)
		{
		  System.Text.StringBuilder sb = new System.Text.StringBuilder();
		  sb.Append("\n");
		  System.Text.StringBuilder indent = ToStringHelper.CreateIndentBuffer(ident);
			// For example, if Duration was never set and PhoneNumber was set to null, the output
			// after the leading newline is just indent plus "PhoneNumber=<null>"; Duration gets no
			// line.
			if (duration != null)
			  sb.AppendFormat("{0}Duration={1}\n", indent, duration);
			else if (nullManager.IsNull("Duration"))
			  sb.AppendFormat("{0}Duration={1}\n", indent, "<null>");
			if (outcome != null)
			  sb.AppendFormat("{0}Outcome={1}\n", indent, outcome.ToString());
			else if (nullManager.IsNull("Outcome"))
			  sb.AppendFormat("{0}Outcome={1}\n", indent, "<null>");
			if (phoneNumber != null)
			  sb.AppendFormat("{0}PhoneNumber={1}\n", indent, phoneNumber.ToString());
			else if (nullManager.IsNull("PhoneNumber"))
			  sb.AppendFormat("{0}PhoneNumber={1}\n", indent, "<null>");
			if (tConnectionId != null)
			  sb.AppendFormat("{0}TConnectionId={1}\n", indent, tConnectionId.ToString());
			else if (nullManager.IsNull("TConnectionId"))
			  sb.AppendFormat("{0}TConnectionId={1}\n", indent, "<null>");
		  return sb.ToString();
		}
		
		/// <summary>
		/// Shared by all four setters, ToString and GetNullAttributes. It is created with the
		/// field, so it is never null for them.
		/// </summary>
		private NullAttributesManager nullManager = new NullAttributesManager();
		
	}
}
