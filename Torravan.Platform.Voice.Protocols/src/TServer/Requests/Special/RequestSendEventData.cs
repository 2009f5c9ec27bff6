/*
 * Holds a request that sends a user event on behalf of a client id, with ClientID, UserEvent and
 * ReferenceID kept in a per-instance dictionary and read through typed properties or a string
 * indexer. The typed getters never call the lazy parser; the indexer calls it only for names the
 * parser holds. Missing values read as NullValues defaults.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

using System.Collections;


namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Special
{
    using Torravan.Platform.Voice.Protocols.Internal;

    [Serializable]
#pragma warning disable 612
	internal sealed class RequestSendEventData : RequestSendEvent, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
#pragma warning restore 612
	{
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		} 

		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		public RequestSendEventData()
			: base()
		{
            lazyParser = new CodecLazyParser(this);
		}

		public RequestSendEventData(int clientID, CommonProperties userEvent)
            : this()
        {
			// clientID is boxed into the dictionary, so ClientID reads back through an unboxing
			// cast.
			properties["ClientID"] = clientID;
			properties["UserEvent"] = userEvent;
        }

		static RequestSendEventData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["UserEvent"] = new AttributeInfo(typeof(CommonProperties), "UserEvent", "", false, true);
		}

		/// <summary>
		/// Leaves UserEvent absent, so its getter returns the NullValues default until a value is
		/// assigned.
		/// </summary>
		public RequestSendEventData(int clientID)
            : this()
        {
			properties["ClientID"] = clientID;
        }

		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
				{
					return (int)properties["ReferenceID"];
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}
		/// <summary>
		/// An unset ClientID and one explicitly set to the int default read alike here; only
		/// Contains("ClientID") or Properties tells them apart.
		/// </summary>
		public override int ClientID
		{
			get
			{
				if (properties.Contains("ClientID"))
				{
					return (int)properties["ClientID"];
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ClientID"] = value;
			}
		}
		public override CommonProperties UserEvent
		{
			get
			{
				if (properties.Contains("UserEvent"))
				{
					return (CommonProperties)properties["UserEvent"];
				}
				
				return (CommonProperties)NullValues.GetDefault(typeof(CommonProperties));
			}
			set
			{
				properties["UserEvent"] = value;
			}
		}

		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#region IEndpointSupport Members

		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
		}

		#endregion

		#region IProtocolDescriptionSupport Members

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		#endregion

		#region Custom packagers

		private ArrayList packagers;
		public IList CustomPackagers
		{
			get { return packagers; }
		}

		#endregion

		
		#region IReferenceable Members

		public object RetrieveReference()
		{
			// Checks the dictionary rather than the ReferenceID getter, which would return a
			// default instead of null.
			if (!properties.Contains("ReferenceID"))
				return null;
			return ReferenceID;
		}

		public void UpdateReference(object reference)
		{
			// A null reference is ignored; otherwise the value must be a boxed int.
			if (reference == null)
				return;

			ReferenceID = (int)reference;
		}

		#endregion

		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					// Stored entries win over anything the parser holds.
					return properties[name];
				}
				
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}

				return properties[name];			
			}
			set
			{
				// Both accepted names need a value that unboxes to int, so null or a boxed long
				// throws; UserEvent and any other name are ignored.
				if (string.Compare(name, "ReferenceID") == 0)
				{
					properties[name] = (int)value;
				}
				if (string.Compare(name, "ClientID") == 0)
				{
					properties[name] = (int)value;
				}
			}
		}

        public override bool Contains(string name)
		{
			// Example: with nothing stored and the parser holding ClientID, this returns true
			// while ClientID itself still reads the default, since that getter does not parse.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is left to ToStringHelper; hide and truncate are passed through
			// unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
