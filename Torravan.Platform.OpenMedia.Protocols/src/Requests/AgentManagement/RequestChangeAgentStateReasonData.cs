/*
 * Holds a change-agent-state-reason request, whose data are ProxyClientId, Extension, Reason and a
 * ReferenceId, as entries in a per-instance dictionary keyed by property name. The static
 * attrsInfo table lists the same names, giving each a type, a name and an id string. Extension and
 * the indexer call the CodecLazyParser, while the other getters read the dictionary directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement
{
	[Serializable]
	internal sealed class RequestChangeAgentStateReasonData
		: RequestChangeAgentStateReason
		, IDataSupport
		, IEndpointSupport
		, IProtocolDescriptionSupport
		, IUpdatableProtocolId
		, IReferenceable
	{
		#region Private Attributes

		/// <summary>
		/// Filled once by the static constructor and shared by all instances. Each key is also the
		/// key its value is stored under in properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		private readonly CodecLazyParser lazyParser;

		private ArrayList packagers = null;

		#endregion
		#region Properties and Indexer

		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

        public string GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

		#endregion
		#region Internal Members Access interface
		/// <summary>
		/// Created empty by its initializer, before the constructor body runs, so the lazy parser
		/// and the constructors below can rely on it.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		#endregion
		#region Constructors
		public RequestChangeAgentStateReasonData()
		{
			lazyParser= new CodecLazyParser(this);



		}

		/// <summary>
		/// Assigns all three arguments even when they are null. A null extension is still stored
		/// under its key, which stops the Extension getter from consulting the parser later.
		/// </summary>
		public RequestChangeAgentStateReasonData(int proxyClientId, KeyValueCollection extension, ReasonInfo reason)
			: this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["Reason"] = reason;
		}

		#endregion

		static RequestChangeAgentStateReasonData()
		{
			attrsInfo = new Hashtable();

			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);

			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);

			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);

			// Reason has no id string and a shorter argument list than the other entries. The
			// indexer setter has no branch for it, so it is set through a constructor or the
			// Reason setter.
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);

		}


		/// <summary>
		/// Sets only Reason, so ProxyClientId reads as the NullValues default for int. Extension
		/// comes from the parser or its default.
		/// </summary>
		public RequestChangeAgentStateReasonData(ReasonInfo reason)
			: this()
		{
			properties["Reason"] = reason;
		}


		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
					return (int)properties["ReferenceId"];

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ReferenceId"] = value; }
		}
		public override int ProxyClientId
		{
			get
			{
				if (properties.Contains("ProxyClientId"))
					return (int)properties["ProxyClientId"];

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ProxyClientId"] = value; }
		}
		public override KeyValueCollection Extension
		{
			get
			{
				// The parser is asked only when it knows the attribute and nothing is stored yet.
				// The result is whatever Parse left in properties.
				if (lazyParser.HasAttribute("Extension") && false == properties.Contains("Extension"))
					lazyParser.Parse("Extension");

				if (properties.Contains("Extension"))
					return (KeyValueCollection)properties["Extension"];

				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["Extension"] = value; }
		}
		public override ReasonInfo Reason //Attributes property
		{
			get
			{
				if (properties.Contains("Reason"))
					return (ReasonInfo)properties["Reason"];

				return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
			}
			set { properties["Reason"] = value; }
		}


		#region IDataSupport Members


		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#endregion


		#region IEndpointSupport Members

		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set { end_point = value; }
		}

		#endregion


		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}


		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}


        public IList CustomPackagers
        {
            get { return packagers; }
        }

		public object RetrieveReference()
		{
			if (false == properties.Contains("ReferenceId"))
				return null;

			return ReferenceId;
		}


		/// <summary>
		/// Ignores null, so an existing ReferenceId is kept. Any non-int object fails the unboxing
		/// cast with InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;

			ReferenceId = (int)reference;
		}

		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];	// null if name not present
			}
			set
			{
				// Reason and any unlisted name fall through, so nothing is stored for them.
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

			}
		}



		/// <summary>
		/// Also counts an attribute the parser can still decode, so true here does not mean the
		/// dictionary already holds the value.
		/// </summary>
		public override bool Contains(string name)
		{
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}


		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
