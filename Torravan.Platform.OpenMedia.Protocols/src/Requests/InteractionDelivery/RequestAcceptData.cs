#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionDelivery
{
	/// <summary>
	///This class represents the request data that is based on a key-value implementation.
	///This class is an auto-generated implementation of a protocol message type representation.
	///This class also implements the IDataSupport interface, which is used internally by the core API solution.</summary>
	[Serializable]
	internal sealed class RequestAcceptData : RequestAccept, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region IDataSupport implementation.

		/// <summary>
		/// One table per type, built by the static constructor, giving the protocol layer each
		/// property's wire name, attribute id and codec.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		private readonly CodecLazyParser lazyParser = null;
		
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		
		public string GetEnumDescription(System.Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		
		private readonly System.Collections.IDictionary properties = new HybridDictionary();

		/// <summary>
		///  Initializes a new instance of the <see cref="RequestAcceptData"/> message type.
		///This class is an auto-generated implementation of a protocol message type representation.
		///This class also implements the IDataSupport interface, which is used internally by the core API solution.</summary>
		public RequestAcceptData() : base()
		{
			// The lazy parser is tied to this instance and writes the attributes it decodes into
			// this property store.
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		///  Initializes a new instance of the <see cref="RequestAcceptData"/> message type
		///This class is an auto-generated implementation of a protocol message type representation.
		///This class also implements the IDataSupport interface, which is used internally by the core API solution.</summary>
		/// <param name="proxyClientId"><see cref="RequestAccept.ProxyClientId"/></param>
		/// <param name="extension"><see cref="RequestAccept.Extension"/></param>
		/// <param name="ticketId"><see cref="RequestAccept.TicketId"/></param>
		/// <param name="interactionId"><see cref="RequestAccept.InteractionId"/></param>
		/// <param name="initialInFocusState"><see cref="RequestAccept.InitialInFocusState"/></param>
		public RequestAcceptData(
			int proxyClientId,
			KeyValueCollection extension,
			int ticketId,
			string interactionId,
			bool initialInFocusState) : this()
		{
			// All five values are stored, including a null extension and a false focus state, so
			// their keys count as set.
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["TicketId"] = ticketId;
			properties["InteractionId"] = interactionId;
			properties["InitialInFocusState"] = initialInFocusState;
		}

		#endregion
		#region AttributesInfo

		/// <summary>
		/// Table keys must equal the property-store keys; the protocol layer matches metadata to
		/// values by these names.
		/// </summary>
		static RequestAcceptData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof (int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof (int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "attr_extension", "89", false, false, true, false);
			// TicketId and InitialInFocusState are described here only, since the unlock and
			// release messages carry neither.
			attrsInfo["TicketId"] = new AttributeInfo(typeof (int), "attr_ticket_id", "34", false, false, true, false);
			attrsInfo["InteractionId"] = new AttributeInfo(typeof (string), "attr_itx_id", "3", false, false, true, false);
			attrsInfo["InitialInFocusState"] = new AttributeInfo(typeof (bool), "attr_initial_in_focus_state", "132", false, false, true, false);
		}

		/// <summary>
		///  Initializes a new instance of the <see cref="RequestAcceptData"/> message type
		///This class is an auto-generated implementation of a protocol message type representation.
		///This class also implements the IDataSupport interface, which is used internally by the core API solution.</summary>
		/// <param name="ticketId"><see cref="RequestAccept.TicketId"/></param>
		/// <param name="interactionId"><see cref="RequestAccept.InteractionId"/></param>
		public RequestAcceptData(
			int ticketId,
			string interactionId) : this()
		{
			properties["TicketId"] = ticketId;
			properties["InteractionId"] = interactionId;
		}

		#endregion
		#region Accessors

		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
				{
					return (int)properties["ReferenceId"];
				}
				return (int)NullValues.GetDefault(typeof (int));
			}
			set { properties["ReferenceId"] = value; }
		}

		public override int ProxyClientId
		{
			get
			{
				if (properties.Contains("ProxyClientId"))
				{
					return (int)properties["ProxyClientId"];
				}
				return (int)NullValues.GetDefault(typeof (int));
			}
			set { properties["ProxyClientId"] = value; }
		}

		public override KeyValueCollection Extension
		{
			get
			{
				// Parsing runs only when the parser holds Extension and the store lacks it, so a
				// value set directly is never overwritten.
				if (LazyParser.HasAttribute("Extension") &&
					!properties.Contains("Extension"))
				{
					LazyParser.Parse("Extension");
				}
				if (properties.Contains("Extension"))
				{
					return (KeyValueCollection)properties["Extension"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set { properties["Extension"] = value; }
		}

		public override int TicketId
		{
			get
			{
				if (properties.Contains("TicketId"))
				{
					return (int)properties["TicketId"];
				}
				return (int)NullValues.GetDefault(typeof (int));
			}
			set { properties["TicketId"] = value; }
		}

		public override string InteractionId
		{
			get
			{
				if (properties.Contains("InteractionId"))
				{
					return (string)properties["InteractionId"];
				}
				return (string)NullValues.GetDefault(typeof (string));
			}
			set { properties["InteractionId"] = value; }
		}

		public override bool InitialInFocusState
		{
			get
			{
				if (properties.Contains("InitialInFocusState"))
				{
					return (bool)properties["InitialInFocusState"];
				}
				// An absent focus state reads as the registered default for bool, which can't be
				// told apart from an explicit false.
				return (bool)NullValues.GetDefault(typeof (bool));
			}
			set { properties["InitialInFocusState"] = value; }
		}

		#endregion
		#region ProtocolDescription related code
		public System.Collections.IDictionary Properties
		{
			get { return properties; }
		}

		public System.Collections.IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			set { end_point = value; }
		}
		
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
#region private data
		private System.Collections.ArrayList packagers = null;
		
		public System.Collections.IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		
#endregion
		
#endregion

		public object RetrieveReference()
		{
			// Returns null when ReferenceId was never stored, letting callers tell an unset
			// reference from an id of zero.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		
		public void UpdateReference(object reference)
		{
			// Null leaves ReferenceId untouched; any other value must be a boxed int.
			if (reference == null)
			{
				return;
			}
			ReferenceId = (int)reference;
		}
		
		public override object this [string name]
		{
			get
			{
				// Stored values are returned first; pending lazy attributes are decoded on demand,
				// and unknown names give null.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (LazyParser.HasAttribute(name))
				{
					LazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// A value of the wrong type throws InvalidCastException before storing, and a name
				// not listed below is silently ignored.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				
				if (string.Compare(name, "ProxyClientId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				
				if (string.Compare(name, "Extension") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				
				if (string.Compare(name, "TicketId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				
				if (string.Compare(name, "InteractionId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				
				if (string.Compare(name, "InitialInFocusState") == 0)
				{
					properties[name] = (bool)value;
					return;
				}
			}
		}

		public override bool Contains(string name)
		{
			// True also for attributes the parser holds but has not decoded yet.
			return properties.Contains(name) || LazyParser.HasAttribute(name);
		}

		//to string implementation
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

#pragma warning restore 1591
