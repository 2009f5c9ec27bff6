/*
 * Holds a client-registration request as a dictionary of values keyed by attribute name. Every
 * typed property, the string indexer and the reference methods read and write that one dictionary.
 * A getter returns the NullValues default for its type when its key is absent. A static table
 * pairs each name with a typed attribute descriptor. A per-instance CodecLazyParser is asked to
 * fill in attributes that are not yet stored, but only by the UserPassword getter and the indexer
 * getter. The endpoint, protocol description and protocol id setters write the protected fields
 * declared by the base message class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Connectivity
{
	[Serializable]
	internal sealed class RequestRegisterClientData : RequestRegisterClient, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		// It's conventional name and must not be changed
		public string GetEnumDescription( Type enumType, int val ) 
		{
 			// Passes the enum type and its numeric value to ConfServerEnumDescription and returns
 			// its text unchanged.
 			return ConfServerEnumDescription.GetDescription( enumType, val );
		}
		#region Fields
        /// <summary>
        /// A key is present only after a constructor, setter, indexer or the parser has stored it.
        /// Getters use this to tell "never set" apart from a stored value equal to the default.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

		#endregion
		
        #region Properties
        /// <summary>
        /// Bound to this instance in the parameterless constructor. Both other constructors chain
        /// to it with this(), so the field is never null.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }
		#endregion
		
		#region Constructors
		public RequestRegisterClientData()
		{
            lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Stores all ten arguments, including nulls, so each of these keys is present afterwards.
		/// ReferenceId is not set here and stays absent until its setter, the indexer or
		/// UpdateReference assigns it.
		/// </summary>
		public RequestRegisterClientData( 
			 Int32 clientType
			,String clientName
			,String userName
			,String userPassword
			,String protocolVersion
			,String oldProtocolVersion
			,String clientPassword
			,Int32 clientEncoding
			,String kerberosTicket
			,String gSSToken
		) : this ()
		{
			properties[ "ClientType" ] = clientType;
			properties[ "ClientName" ] = clientName;
			properties[ "UserName" ] = userName;
			properties[ "UserPassword" ] = userPassword;
			properties[ "ProtocolVersion" ] = protocolVersion;
			properties[ "OldProtocolVersion" ] = oldProtocolVersion;
			properties[ "ClientPassword" ] = clientPassword;
			properties[ "ClientEncoding" ] = clientEncoding;
			properties[ "KerberosTicket" ] = kerberosTicket;
			properties[ "GSSToken" ] =gSSToken;
		}
		/// <summary>
		/// Static and readonly, so it is built once by the static constructor and shared by every
		/// instance. AttrsInfo hands out this shared table, not a copy.
		/// </summary>
		private static readonly Hashtable attrsInfo;
        static RequestRegisterClientData()
        {
            attrsInfo = new Hashtable();
            // Each key here is the same string used as a key in the properties dictionary and in
            // the indexer setter. A name added to one must match the others exactly.
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
            attrsInfo["ClientType"] = new AttributeInfo(typeof(int), "IATRCFG_APPTYPE", "13", false, false, true, false);
            attrsInfo["ClientName"] = new AttributeInfo(typeof(string), "SATRCFG_APPNAME", "5", false, false, true, false);
            attrsInfo["UserName"] = new AttributeInfo(typeof(string), "SATRCFG_USERNAME", "3", false, false, true, false);
            // This is the only entry built as CodecAttributeInfo<AesCodec> instead of a plain
            // AttributeInfo. UserPassword is also the only typed getter that consults the lazy
            // parser.
            attrsInfo["UserPassword"] = new CodecAttributeInfo<AesCodec>(typeof(string), "SATRCFG_USERPASS", "4", true, false, true, true);
            attrsInfo["ProtocolVersion"] = new AttributeInfo(typeof(string), "SATRCFG_PROTOCOLEX", "41", false, false, true, false);
            attrsInfo["OldProtocolVersion"] = new AttributeInfo(typeof(string), "SATRCFG_PROTOCOL", "1", false, false, true, false);
            attrsInfo["ClientPassword"] = new AttributeInfo(typeof(string), "SATRCFG_APPPASS", "6", true, false, true, true);
            attrsInfo["ClientEncoding"] = new AttributeInfo(typeof(int), "IATRCFG_CLIENTENCODING", "73", false, false, true, false);
            attrsInfo["KerberosTicket"] = new AttributeInfo(typeof(string), "SATRCFG_MASKED_KERBEROS_TICKET", "72", false, false, true, false);
            attrsInfo["GSSToken"] = new AttributeInfo(typeof(string), "SATRCFG_GSS_TOKEN", "74", false, false, true, false);
        }
        /// <summary>
        /// Leaves OldProtocolVersion, ClientPassword, ClientEncoding, KerberosTicket and GSSToken
        /// absent. Their getters then return NullValues defaults, and Contains reports them only if
        /// the parser has them.
        /// </summary>
        public RequestRegisterClientData(
             Int32 clientType
            , String clientName
            , String userName
            , String userPassword
            , String protocolVersion
        )
            : this()
		{
			properties[ "ClientType" ] = clientType;
			properties[ "ClientName" ] = clientName;
			properties[ "UserName" ] = userName;
			properties[ "UserPassword" ] = userPassword;
			properties[ "ProtocolVersion" ] = protocolVersion;
		}
        
		#endregion
		
		#region Properties
		
        public override Int32 ReferenceId
		{
             get			
             {
                 // The Contains check comes before the cast because unboxing a missing (null)
                 // entry to Int32 would throw. Absent keys fall through to the registered default
                 // for Int32.
                 if ( properties.Contains( "ReferenceId" ) )
                 {
                     return (Int32)properties[ "ReferenceId" ];
                 }
                  return (Int32)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault( typeof( Int32 ) );
             }
			 set 
			 {
                 properties[ "ReferenceId" ] = value; 
			 }
		}

        public override Int32 ClientType
		{
             get			
             {
                 if ( properties.Contains( "ClientType" ) )
                 {
                     return (Int32)properties[ "ClientType" ];
                 }
                  return (Int32)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault( typeof( Int32 ) );
             }
			 set 
			 {
                 properties[ "ClientType" ] = value; 
			 }
		}

        public override String ClientName
		{
             get			
             {
                 if ( properties.Contains( "ClientName" ) )
                 {
                     return (String)properties[ "ClientName" ];
                 }
                  return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault( typeof( String ) );
             }
			 set 
			 {
                 properties[ "ClientName" ] = value; 
			 }
		}

        public override String UserName
		{
             get			
             {
                 if ( properties.Contains( "UserName" ) )
                 {
                     return (String)properties[ "UserName" ]; 
                 }
                  return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault( typeof( String ) );
             }
			 set 
			 {
                 properties[ "UserName" ] = value; 
			 }
		}

        public override String UserPassword
		{
             get			
             {
                 // Parsing runs only when the parser holds the attribute and the dictionary does
                 // not. An explicitly set password is therefore never replaced by parsed data.
                 // Once parsing stores a value, later reads skip the parser.
                 if ( lazyParser.HasAttribute( "UserPassword" ) && !properties.Contains("UserPassword") ) 
                 {
                     lazyParser.Parse( "UserPassword" );
                 }
                 if ( properties.Contains( "UserPassword" ) )
                 {
                     return (String)properties[ "UserPassword" ]; 
                 }
                  return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault( typeof( String ) );
             }
			 set 
			 {
                 properties[ "UserPassword" ] = value; 
			 }
		}

        public override String ProtocolVersion
		{
             get			
             {
                 if ( properties.Contains( "ProtocolVersion" ) )
                 {
                     return (String)properties[ "ProtocolVersion" ]; 
                 }
                  return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault( typeof( String ) );
             }
			 set 
			 {
                 properties[ "ProtocolVersion" ] = value; 
			 }
		}

        public override String OldProtocolVersion
		{
             get			
             {
                 if ( properties.Contains( "OldProtocolVersion" ) )
                 {
                     return (String)properties[ "OldProtocolVersion" ]; 
                 }
                  return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault( typeof( String ) );
			 }
			 set 
			 {
                 properties[ "OldProtocolVersion" ] = value; 
			 }
		}

        public override String ClientPassword
		{
             get			
             {
                 if ( properties.Contains( "ClientPassword" ) )
                 {
                     return (String)properties[ "ClientPassword" ]; 
                 }
                  return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault( typeof( String ) );
             }
			 set 
			 {
                 properties[ "ClientPassword" ] = value; 
			 }
		}

        public override Int32 ClientEncoding
		{
             get			
             {
                 if ( properties.Contains( "ClientEncoding" ) )
                 {
                     return (Int32)properties[ "ClientEncoding" ]; 
                 }
                  return (Int32)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault( typeof( Int32 ) );
             }
			 set 
			 {
                 properties[ "ClientEncoding" ] = value; 
			 }
		}

        public override String KerberosTicket
		{
             get			
             {
                 if ( properties.Contains( "KerberosTicket" ) )
                 {
                     return (String)properties[ "KerberosTicket" ]; 
                 }
                  return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault( typeof( String ) );
             }
			 set 
			 {
                 properties[ "KerberosTicket" ] = value; 
			 }
		}

        public override String GSSToken
		{
             get			
             {
                 if ( properties.Contains( "GSSToken" ) )
                 {
                     return (String)properties[ "GSSToken" ]; 
                 }
                  return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault( typeof( String ) );
             }
			 set 
			 {
                 properties[ "GSSToken" ] = value; 
			 }
		}
        /// <summary>
        /// Returns the live dictionary rather than a copy. Writes made through it skip the type
        /// casts that the indexer setter applies.
        /// </summary>
        public IDictionary Properties
        {
            get { return properties; }
        }
        public IDictionary AttrsInfo
        {
            get { return attrsInfo; }
        }

		#endregion
		
		#region Explicit Interfaces
		Endpoint IEndpointSupport.Endpoint
		{
			// Reads through the virtual base Endpoint property but writes the end_point field
			// directly. An override of Endpoint in a subclass would affect the getter only.
			get {return base.Endpoint;}
			set {end_point = value;}
		}
		
        public void SetProtocolDescription( ProtocolDescription pd)
        {
            // Replaces the ConfServerProtocolFactory description that the base field initializer
            // assigned. The public ProtocolDescription property returns whatever was set last.
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }


        #endregion

        private System.Collections.ArrayList packagers;
        public System.Collections.IList CustomPackagers
        {
            get
            {
                // The list is created on first access, so callers always get the same non-null
                // list after that.
                if (packagers == null)
                {
                    packagers = new System.Collections.ArrayList();
                }

                return packagers;
            }
        }

        public object RetrieveReference()
        {
            // Returns null instead of the Int32 default when no reference was stored. A caller can
            // then tell an unset reference from a stored 0.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }

            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // A null reference leaves any existing ReferenceId untouched. A non-null value must
            // unbox to Int32, otherwise the cast throws.
            if (reference == null)
            {
                return;
            }

            ReferenceId = (Int32)reference;
        }

		#region Methods

        public override object this[string name]
        {
            get
            {
                // Stored values win. Only a name missing from the dictionary triggers lazy
                // parsing, which parses just that one attribute.
                if (properties.Contains(name))
                {
                    return properties[name];
                }

                if (lazyParser.HasAttribute(name)) // unparsed attribute
                {
                    lazyParser.Parse(name);
                }

                // If the name was neither stored nor produced by parsing, this indexing of the
                // HybridDictionary yields null rather than throwing.
                return properties[name];
            }
            set
            {
                // Comparisons are case-sensitive. Each known name casts the value to its declared
                // type, so a value of the wrong type throws, and unboxing null to Int32 throws. A
                // name not listed here is silently ignored and nothing is stored.
                if (String.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (String.Compare(name, "ClientType") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (String.Compare(name, "ClientName") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (String.Compare(name, "UserName") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (String.Compare(name, "UserPassword") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (String.Compare(name, "ProtocolVersion") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (String.Compare(name, "OldProtocolVersion") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (String.Compare(name, "ClientPassword") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (String.Compare(name, "ClientEncoding") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (String.Compare(name, "KerberosTicket") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (String.Compare(name, "GSSToken") == 0)
                {
                    properties[name] = (String)value;
                }
            }
        }

        public override bool Contains(string name)
        {
            // Reports a name as present if it is either stored or still unparsed in the parser. It
            // does not trigger parsing, so a following indexer read may be the first to parse it.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

		/// <summary>
		/// Returns string representation of the message.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated to ToStringHelper with the given flags. The parameterless
			// ToString in the base class calls this with hide and truncate both true.
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString( this, hide, truncate );
		}

		#endregion
	}

}
