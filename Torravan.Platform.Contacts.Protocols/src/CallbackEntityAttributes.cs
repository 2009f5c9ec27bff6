/*
 * Holds the callback-specific attributes of an interaction as thirteen separate fields, each
 * exposed through an XmlSerializable property. Every property setter stores its value and then
 * tells the shared NullAttributesManager whether that value was null, using a name string equal to
 * the property name. ToString reads the same names back from the manager. It prints a field that
 * holds a value, prints "<null>" for a field the manager reports as null, and skips the field
 * otherwise. GetNullAttributes and the NullManager property give callers the same manager through
 * the two nullable-attribute interfaces.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using SI = Torravan.Platform.Contacts.Protocols.ContactServer.InteractionAttributes;


namespace Torravan.Platform.Contacts.Protocols.ContactServer {
	/// <summary>
	/// The nullManager field is not marked NonSerialized, so it is part of the serialized state
	/// along with the thirteen value fields.
	/// </summary>
	[Serializable]
	public class CallbackEntityAttributes : BaseEntityAttributes, INullableAttributes, INullableAttributesEx

	{
		/// <summary>
		/// Delegates to the manager, so the result reflects only what the property setters
		/// reported; assigning a backing field directly, without its property, leaves that name
		/// out.
		/// </summary>
		public string[] GetNullAttributes()
		{
			return nullManager.GetNullAttributes();
		}

		/// <summary>
		/// Implemented explicitly, so callers must go through INullableAttributesEx to reach it; it
		/// returns the object held in nullManager, not a new one.
		/// </summary>
		object INullableAttributesEx.NullManager
		{
			get { return nullManager; }
		}


		/// <summary>
		/// Backing fields start as null. A null here does not by itself mean "explicitly null";
		/// that is known only from the manager's record under the matching name.
		/// </summary>
		private NullableInt callBackStatus;
		private string detailedDescription;
		private string customData;
		private NullableInt desiredResponseType;
		private NullableDateTime startTime;
		private NullableDateTime endTime;
		private string customerNumber;
		private NullableInt attempts;
		private string dN;
		private string location;
		private string callbackServerID;
		private NullableInt callResult;
		private NullableInt theType;

	
		[XmlSerializable ]
		public NullableInt CallBackStatus
		{
			get { return callBackStatus; }
			// Both steps must run. Assigning null passes true to the manager and any non-null
			// value passes false, so the last assignment decides what the manager was told for
			// CallBackStatus.
			set
			{
			  callBackStatus = value;
			  nullManager.SetValueFor("CallBackStatus", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string DetailedDescription
		{
			get { return detailedDescription; }
			set
			{
			  detailedDescription = value;
			  nullManager.SetValueFor("DetailedDescription", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string CustomData
		{
			get { return customData; }
			set
			{
			  customData = value;
			  nullManager.SetValueFor("CustomData", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public NullableInt DesiredResponseType
		{
			get { return desiredResponseType; }
			set
			{
			  desiredResponseType = value;
			  nullManager.SetValueFor("DesiredResponseType", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public NullableDateTime StartTime
		{
			get { return startTime; }
			set
			{
			  startTime = value;
			  nullManager.SetValueFor("StartTime", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public NullableDateTime EndTime
		{
			get { return endTime; }
			set
			{
			  endTime = value;
			  nullManager.SetValueFor("EndTime", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string CustomerNumber
		{
			get { return customerNumber; }
			set
			{
			  customerNumber = value;
			  nullManager.SetValueFor("CustomerNumber", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public NullableInt Attempts
		{
			get { return attempts; }
			set
			{
			  attempts = value;
			  nullManager.SetValueFor("Attempts", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string DN
		{
			get { return dN; }
			set
			{
			  dN = value;
			  nullManager.SetValueFor("DN", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string Location
		{
			get { return location; }
			set
			{
			  location = value;
			  nullManager.SetValueFor("Location", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public string CallbackServerID
		{
			get { return callbackServerID; }
			set
			{
			  callbackServerID = value;
			  nullManager.SetValueFor("CallbackServerID", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public NullableInt CallResult
		{
			get { return callResult; }
			set
			{
			  callResult = value;
			  nullManager.SetValueFor("CallResult", value == null);
			}
		}
	
			
		[XmlSerializable ]
		public NullableInt TheType
		{
			get { return theType; }
			set
			{
			  theType = value;
			  nullManager.SetValueFor("TheType", value == null);
			}
		}
	

		/// <summary>
		/// Renders at indent depth 0 by delegating to the overload.
		/// </summary>
		public override string ToString()
		{
		  return ToString(0);
		}

		/// <summary>
		/// Builds a multi-line dump that starts with a newline, then adds one "Name=value" line per
		/// attribute in declaration order, each prefixed by the indent buffer built from ident.
		/// </summary>
		public override string ToString(int ident)
		{
		  System.Text.StringBuilder sb = new System.Text.StringBuilder();
		  sb.Append("\n");
		  System.Text.StringBuilder indent = ToStringHelper.CreateIndentBuffer(ident);
			// Each field has three cases: a value prints it, a null the manager reports as null
			// prints "<null>", and a null never reported prints no line. For example, with only
			// CustomerNumber set to "A1" and Location set to null, the result is a newline, then
			// indent plus "CustomerNumber=A1", then indent plus "Location=<null>", each line
			// ending in a newline.
			if (callBackStatus != null)
			  sb.AppendFormat("{0}CallBackStatus={1}\n", indent, callBackStatus);
			else if (nullManager.IsNull("CallBackStatus"))
			  sb.AppendFormat("{0}CallBackStatus={1}\n", indent, "<null>");
			// The explicit ToString() on string fields runs only inside the non-null branch, so it
			// cannot throw.
			if (detailedDescription != null)
			  sb.AppendFormat("{0}DetailedDescription={1}\n", indent, detailedDescription.ToString());
			else if (nullManager.IsNull("DetailedDescription"))
			  sb.AppendFormat("{0}DetailedDescription={1}\n", indent, "<null>");
			if (customData != null)
			  sb.AppendFormat("{0}CustomData={1}\n", indent, customData.ToString());
			else if (nullManager.IsNull("CustomData"))
			  sb.AppendFormat("{0}CustomData={1}\n", indent, "<null>");
			if (desiredResponseType != null)
			  sb.AppendFormat("{0}DesiredResponseType={1}\n", indent, desiredResponseType);
			else if (nullManager.IsNull("DesiredResponseType"))
			  sb.AppendFormat("{0}DesiredResponseType={1}\n", indent, "<null>");
			if (startTime != null)
			  sb.AppendFormat("{0}StartTime={1}\n", indent, startTime);
			else if (nullManager.IsNull("StartTime"))
			  sb.AppendFormat("{0}StartTime={1}\n", indent, "<null>");
			if (endTime != null)
			  sb.AppendFormat("{0}EndTime={1}\n", indent, endTime);
			else if (nullManager.IsNull("EndTime"))
			  sb.AppendFormat("{0}EndTime={1}\n", indent, "<null>");
			if (customerNumber != null)
			  sb.AppendFormat("{0}CustomerNumber={1}\n", indent, customerNumber.ToString());
			else if (nullManager.IsNull("CustomerNumber"))
			  sb.AppendFormat("{0}CustomerNumber={1}\n", indent, "<null>");
			if (attempts != null)
			  sb.AppendFormat("{0}Attempts={1}\n", indent, attempts);
			else if (nullManager.IsNull("Attempts"))
			  sb.AppendFormat("{0}Attempts={1}\n", indent, "<null>");
			if (dN != null)
			  sb.AppendFormat("{0}DN={1}\n", indent, dN.ToString());
			else if (nullManager.IsNull("DN"))
			  sb.AppendFormat("{0}DN={1}\n", indent, "<null>");
			if (location != null)
			  sb.AppendFormat("{0}Location={1}\n", indent, location.ToString());
			else if (nullManager.IsNull("Location"))
			  sb.AppendFormat("{0}Location={1}\n", indent, "<null>");
			if (callbackServerID != null)
			  sb.AppendFormat("{0}CallbackServerID={1}\n", indent, callbackServerID.ToString());
			else if (nullManager.IsNull("CallbackServerID"))
			  sb.AppendFormat("{0}CallbackServerID={1}\n", indent, "<null>");
			if (callResult != null)
			  sb.AppendFormat("{0}CallResult={1}\n", indent, callResult);
			else if (nullManager.IsNull("CallResult"))
			  sb.AppendFormat("{0}CallResult={1}\n", indent, "<null>");
			if (theType != null)
			  sb.AppendFormat("{0}TheType={1}\n", indent, theType);
			else if (nullManager.IsNull("TheType"))
			  sb.AppendFormat("{0}TheType={1}\n", indent, "<null>");
		  return sb.ToString();
		}
		
		/// <summary>
		/// Created at declaration, so it exists before any constructor body or setter runs. All
		/// setters, ToString, GetNullAttributes and NullManager share this one instance per object.
		/// </summary>
		private NullAttributesManager nullManager = new NullAttributesManager();
		
	}
}
