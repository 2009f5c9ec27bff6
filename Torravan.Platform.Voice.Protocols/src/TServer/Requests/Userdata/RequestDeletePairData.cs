/*
 * Represents a request to delete one user-data pair. It holds a DN, a connection ID and the data
 * key in a per-instance dictionary keyed by attribute name. A static attribute table gives each
 * entry's type and name. ConnID has its own codec and is the only attribute read through the lazy
 * parser when it is not stored. Getters otherwise return the stored value or a NullValues default.
 * The indexer, Contains and the reference methods share that dictionary with the typed properties.
 */
using Torravan.Platform.Commons.Protocols;
using System;
using System.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Userdata
{
	[Serializable]
	sealed class RequestDeletePairData : RequestDeletePair, Torravan.Platform.Commons.Protocols.Internal.IDataSupport, 
		Torravan.Platform.Commons.Protocols.IEndpointSupport, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, 
			Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, Torravan.Platform.Commons.Protocols.IReferenceable
	{
		/// <summary>
		/// Static and shared: every instance gets this one table from AttrsInfo.
		/// </summary>
		private static readonly Hashtable attrsInfo;    
		
		/// <summary>
		/// Created in the parameterless constructor, which the three-argument constructor chains to
		/// before storing its values.
		/// </summary>
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		private ArrayList packagers;
		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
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
		
		/// <summary>
		/// Per-instance values; a missing key is what makes a getter return its NullValues default.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		public RequestDeletePairData()
			: base()
		{
			this.lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		public RequestDeletePairData(System.String thisDN, 
				Torravan.Platform.Voice.Protocols.TServer.ConnectionId connID, System.String dataKey)
			: this()
		{
			// Stores all three keys even if null, so a null connID is returned as is and never
			// sent to the lazy parser.
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["DataKey"] = dataKey;
		}

		static RequestDeletePairData()
		{
			// Four entries. ConnID alone uses CodecAttributeInfo with ConnectionIdCodec; the
			// others use plain AttributeInfo with the same flags.
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.Int32), 
				"AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.String), 
				"AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), 
				"AttributeConnID", "9", false, false, true, false);
			attrsInfo["DataKey"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(System.String), 
				"AttributeDataKey", "52", false, false, true, false);
		}		    

		#region Attributes
		public override int ReferenceID
		{
			get
			{
				// Only the dictionary is read; an unset ID gives the NullValues default for Int32.
				if (properties.Contains("ReferenceID"))
				{
					return (int)properties["ReferenceID"];
				}
				else
				{
					return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}

		public override System.String ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
				{
					return (System.String)properties["ThisDN"];
				}
				else
				{
					return (System.String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ThisDN"] = value;
			}
		}

		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId ConnID
		{
			get
			{
				// Parse runs only when the parser knows ConnID and nothing is stored. The
				// dictionary is checked again afterwards, so the default is returned if Parse
				// stored nothing.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				if (properties.Contains("ConnID"))
				{
					return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)properties["ConnID"];
				}
				else
				{
					return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
				}
			}
			set
			{
				properties["ConnID"] = value;
			}
		}

		public override System.String DataKey
		{
			get
			{
				// No lazy parsing for DataKey: an unset key returns the NullValues default for
				// String.
				if (properties.Contains("DataKey"))
				{
					return (System.String)properties["DataKey"];
				}
				else
				{
					return (System.String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["DataKey"] = value;
			}
		}
		#endregion

		#region IDataSupport Members
		/// <summary>
		/// The live dictionary, not a copy, so changes made through it are seen by every getter.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo ;
			}
		}

		/// <summary>
		/// Get reads through base.Endpoint; set writes the inherited end_point field directly.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
		}

		public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		#endregion

		#region Reference Support
		public object RetrieveReference()
		{
			// The key's presence decides the result, so a stored 0 is returned boxed, while an
			// absent key returns null.
			if (!properties.Contains("ReferenceID"))
			{
				return null;
			}
			return ReferenceID;
		}

		public void UpdateReference(object reference)
		{
			// Null keeps the current ID; anything else is unboxed to int and throws if it is
			// another type.
			if (reference == null)
			{
				return;
			}
			ReferenceID = (int)reference;
		}
		#endregion

		#region Overloaded Properties
		public override object this[string name]
		{
			get
			{
				// Stored values are returned first; otherwise a known name is parsed, and an
				// unknown name returns null.
				if (properties.Contains(name))
				{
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
				// Case-sensitive name match with a cast to the attribute type. Unboxing null into
				// int throws, and a name outside these four is ignored.
				if (0 == string.Compare(name, "ReferenceID"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "ThisDN"))
				{
					properties[name] = (System.String)value;
					return;
				}
				if (0 == string.Compare(name, "ConnID"))
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;
					return;
				}
				if (0 == string.Compare(name, "DataKey"))
				{
					properties[name] = (System.String)value;
					return;
				}
			}
		}
		#endregion
		#region Hide Support
		public override bool Contains(string name)
		{
			// Counts attributes the parser knows even before they are parsed.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		public override string ToString(bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}
}
