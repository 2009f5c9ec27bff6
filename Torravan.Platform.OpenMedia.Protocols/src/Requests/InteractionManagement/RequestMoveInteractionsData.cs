using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
	
	/// <summary>
	/// This class is part of an automatically-generated code.
	/// </summary>
	[Serializable]
	internal sealed class RequestMoveInteractionsData : RequestMoveInteractions, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Constants and Variables

		/// <summary>
		/// Attributes information
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo = new Hashtable();

		/// <summary>
		/// Queue and SnapshotId are plain attributes, read as stored. Only Extension goes through
		/// the codec and is decoded lazily.
		/// </summary>
		static RequestMoveInteractionsData()
		{
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["SnapshotId"] = new AttributeInfo(typeof(System.Int32), "attr_snapshot_id", "67", false, false, true, false);
			attrsInfo["Queue"] = new AttributeInfo(typeof(System.String), "attr_queue", "8", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec> (typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false);
		}

		
		private readonly CodecLazyParser lazyParser;

		private System.Collections.ArrayList packagers;

		/// <summary>
		/// Lazy parser
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}
		
		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}


		/// <summary>
		/// The storage for properties of this RequestMoveInteractionsData message
		/// </summary>
		private readonly System.Collections.IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Initializes a new instance of the "RequestMoveInteractionsData" class.
		/// </summary>
		public RequestMoveInteractionsData()
		{
			// Every constructor chains here so the lazy parser is never null when a getter runs.
			lazyParser = new CodecLazyParser((IDataSupport)this);		}

		/// <summary>
		/// Initializes a new instance of the "RequestMoveInteractionsData" class.
		/// </summary>
		/// <param name="proxyClientId">  </param>
		/// <param name="snapshotId">  </param>
		/// <param name="queue">  </param>
		/// <param name="extension">  </param>
		public RequestMoveInteractionsData(System.Int32 proxyClientId, System.Int32 snapshotId, System.String queue, Torravan.Platform.Commons.Collections.KeyValueCollection extension) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["SnapshotId"] = snapshotId;
			properties["Queue"] = queue;
			properties["Extension"] = extension;
		}

		/// <summary>
		/// Initializes a new instance of the "RequestMoveInteractionsData" class.
		/// </summary>
		/// <param name="snapshotId">  </param>
		/// <param name="queue">  </param>
		public RequestMoveInteractionsData(System.Int32 snapshotId, System.String queue) : this()
		{
			// This overload leaves ProxyClientId unset, so it reads back as the Int32 default.
			properties["SnapshotId"] = snapshotId;
			properties["Queue"] = queue;
		}

		/// <summary>
		/// Gets or sets the correlation ID associated with this request.
		/// </summary>
		/// <value>The correlation ID associated with this request.</value>
		public override System.Int32 ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
				{
					return (System.Int32)properties["ReferenceId"];
				}
				return (System.Int32)NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}

		/// <summary>
		///  (Mandatory)
		/// </summary>
		/// <value>(Mandatory) </value>
		public override System.Int32 ProxyClientId
		{
			get
			{
				if (properties.Contains("ProxyClientId"))
				{
					return (System.Int32)properties["ProxyClientId"];
				}
				return (System.Int32)NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties["ProxyClientId"] = value;
			}
		}

		/// <summary>
		///  (Mandatory)
		/// </summary>
		/// <value>(Mandatory) </value>
		public override System.Int32 SnapshotId
		{
			get
			{
				if (properties.Contains("SnapshotId"))
				{
					return (System.Int32)properties["SnapshotId"];
				}
				return (System.Int32)NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties["SnapshotId"] = value;
			}
		}

		/// <summary>
		///  (Mandatory)
		/// </summary>
		/// <value>(Mandatory) </value>
		public override System.String Queue
		{
			get
			{
				if (properties.Contains("Queue"))
				{
					return (System.String)properties["Queue"];
				}
				return (System.String)NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties["Queue"] = value;
			}
		}

		/// <summary>
		///  (Optional)
		/// </summary>
		/// <value>(Optional) </value>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extension
		{
			get
			{
				// The stored value takes precedence. The encoded Extension is parsed at most once,
				// on first read.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension")) lazyParser.Parse("Extension");
				if (properties.Contains("Extension"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extension"];
				}
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof (Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				properties["Extension"] = value;
			}
		}

		#endregion

		#region IDataSupport Members

		/// <summary>
		/// Gets the properties of this RequestMoveInteractionsData message
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Gets the attributes information of this RequestMoveInteractionsData message
		/// </summary>
		public System.Collections.IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		#endregion

		
		#region IEndpointSupport Members
		
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				this.end_point = value;
			}
		}
		
		#endregion

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Sets the ProtocolDescription.
		/// </summary>
		/// <param name="pd">The Protocol Description.</param>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		#endregion

		#region IUpdatableProtocolId Members

		/// <summary>
		/// Sets the protocol id.
		/// </summary>
		/// <param name="prot_id">The protocol id.</param>
		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}

		#endregion

		#region IDataSupport Members

		/// <summary>
		/// Gets the custom packagers.
		/// </summary>
		/// <value>The custom packagers.</value>
		public System.Collections.IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}

		#endregion


		#region IReferenceable Members

		/// <summary>
		///  Return correlarion ID if it is present inside the message.
		/// </summary>
		/// <returns> Correlarion ID or null if it is not present.</returns>
		public object RetrieveReference()
		{
			// The dictionary is checked rather than ReferenceId, so an absent ID returns null
			// instead of 0.
			if (!properties.Contains("ReferenceId")) return null;
			return this.ReferenceId;
		}

		/// <summary>
		/// Update correlation ID.
		/// </summary>
		/// <param name="reference"> New correlation ID.</param>
		public void UpdateReference(object reference)
		{
			// Null is ignored. A non-Int32 object throws on unboxing.
			if (reference == null) return ;
			ReferenceId = (System.Int32)reference;
		}

		#endregion


		#region Indexer

		/// <summary>
		/// Gets or sets the property value of this RequestMoveInteractionsData message.
		/// </summary>
		/// <value>The property value.</value>
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name) == true)
				{
					return properties[name];
				}
				// Names unknown to the parser return null without parsing.
				if (lazyParser.HasAttribute(name)) lazyParser.Parse(name);
				return properties[name];
			}
			set
			{
				// Setting an unlisted or miscased name has no effect and raises no error.
				if (String.Compare(name, "ReferenceId", false) == 0)
				{
					properties[name] = (System.Int32)value; return;
				}
				if (String.Compare(name, "ProxyClientId", false) == 0)
				{
					properties[name] = (System.Int32)value; return;
				}
				if (String.Compare(name, "SnapshotId", false) == 0)
				{
					properties[name] = (System.Int32)value; return;
				}
				if (String.Compare(name, "Queue", false) == 0)
				{
					properties[name] = (System.String)value; return;
				}
				if (String.Compare(name, "Extension", false) == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; return;
				}

			}
		}

		/// <summary>
		/// Determines whether the RequestMoveInteractionsData contains a specific key.
		/// </summary>
		/// <param name="name">The key to locate.</param>
		/// <returns>True if the RequestMoveInteractionsData contains an element with the specified key; otherwise, false.</returns>
		public override bool Contains(string name)
		{
			// This is true for unparsed encoded attributes as well as stored ones.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		#endregion

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

}
