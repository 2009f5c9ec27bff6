/*
 * Represents an authentication request whose user name, password, ticket and token are kept as
 * attribute values in a per-instance dictionary. A static table describes each attribute, and only
 * UserPassword is registered with a codec. Its getter and the indexer call the CodecLazyParser to
 * parse the value into the dictionary on first access. The other string getters read the
 * dictionary directly and return the NullValues default when a key is missing. IReferenceable
 * exposes the request id, and endpoint and protocol setters write base-class fields.
 */
using System;
using System.Collections;
using System.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.ConfServer;
using Torravan.Platform.Configuration.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;

 
 
namespace  Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Security
{
    using Torravan.Platform.Configuration.Protocols.Internal.Codecs;
    /// <summary>
    /// Every constructor ends up calling the parameterless one, so lazyParser is never null.
    /// </summary>
    [Serializable]

    sealed class RequestAuthenticateData : RequestAuthenticate, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        static readonly Hashtable attrsInfo;

        readonly CodecLazyParser lazyParser;

        ArrayList packagers;

        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        public string GetEnumDescription(Type enumType, int val)
        {
            return ConfServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Values live here under the same names as the attrsInfo keys. A key's presence, not its
        /// value, marks an attribute as set.
        /// </summary>
        readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        public RequestAuthenticateData()
        {
            lazyParser = new CodecLazyParser(this);
        }


        /// <summary>
        /// UserPassword is the only entry built with CodecAttributeInfo, using AesCodec.
        /// ReferenceId, UserName, KerberosTicket and GSSToken use plain AttributeInfo.
        /// </summary>
        static RequestAuthenticateData()
        {
            attrsInfo = new Hashtable();     attrsInfo["ReferenceId"] =  new  AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);     attrsInfo["UserName"] =  new  AttributeInfo(typeof(string), "SATRCFG_USERNAME", "3", false, false, true, false);     attrsInfo["UserPassword"] =  new  CodecAttributeInfo<AesCodec>(typeof(string), "SATRCFG_USERPASS", "4", true, false, true, true);     attrsInfo["KerberosTicket"] =  new  AttributeInfo(typeof(string), "SATRCFG_MASKED_KERBEROS_TICKET", "72", false, false, true, false);     attrsInfo["GSSToken"] =  new  AttributeInfo(typeof(string), "SATRCFG_GSS_TOKEN", "74", false, false, true, false);

        }

        /// <summary>
        /// Only name and password are set here. KerberosTicket and GSSToken have to be assigned
        /// through their properties or the indexer.
        /// </summary>
        public RequestAuthenticateData(string userName, string userPassword)
            : this()
        {
            properties["UserName"] = userName;
            properties["UserPassword"] = userPassword;
        }

        public sealed override int ReferenceId
        {
            get
            {
                // An absent key returns the NullValues default for int, and the lazy parser is not
                // consulted.
                if (properties.Contains("ReferenceId"))
                    return (int) properties["ReferenceId"];

                return (int) NullValues.GetDefault(typeof (int));
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }
        public sealed override string UserName
        {
            get
            {
                if (properties.Contains("UserName"))
                    return (string) properties["UserName"];

                return (string) NullValues.GetDefault(typeof (string));
            }
            set
            {
                properties["UserName"] = value;
            }
        }
        public sealed override string UserPassword
        {
            get
            {
                // Parses only when the parser holds the attribute and the dictionary does not, so
                // a password set in code is never replaced by a parsed one.
                if (lazyParser.HasAttribute("UserPassword") && !properties.Contains("UserPassword"))
                {
                    lazyParser.Parse("UserPassword");
                }

                if (properties.Contains("UserPassword"))
                    return (string) properties["UserPassword"];

                return (string) NullValues.GetDefault(typeof (string));
            }
            set
            {
                properties["UserPassword"] = value;
            }
        }
        public sealed override string KerberosTicket
        {
            get
            {
                // Reads the dictionary only. GSSToken and UserName follow the same pattern.
                if (properties.Contains("KerberosTicket"))
                    return (string) properties["KerberosTicket"];

                return (string) NullValues.GetDefault(typeof (string));
            }
            set
            {
                properties["KerberosTicket"] = value;
            }
        }
        public sealed override string GSSToken
        {
            get
            {
                if (properties.Contains("GSSToken"))
                    return (string) properties["GSSToken"];

                return (string) NullValues.GetDefault(typeof (string));
            }
            set
            {
                properties["GSSToken"] = value;
            }
        }

        public IDictionary  Properties
        {
            get { return properties; }
        }
        public IDictionary  AttrsInfo
        {
            get { return attrsInfo; }
        }

        Endpoint IEndpointSupport.Endpoint
        {
            get { return Endpoint; }
            set { end_point = value; }
        }

        /// <summary>
        /// Hides the base method with new and stores pd in the base field protocolDescr.
        /// </summary>
        public new void  SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }
        public new void  SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        /// <summary>
        /// The list is created on first access, and the same instance is returned afterwards.
        /// </summary>
        public IList  CustomPackagers
        {
            get
            {
                if (packagers == null)
                    packagers = new System.Collections.ArrayList();

                return packagers;
            }
        }

        /// <summary>
        /// Null means no id was ever stored. Otherwise the int is returned boxed.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
                return null;

            return ReferenceId;
        }

        /// <summary>
        /// Ignores null. Throws at the cast for any value that is not a boxed int.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if (reference == null)
                return;

            ReferenceId = (int)reference;
        }

        public sealed override object  this[string name]
        {
            get
            {
                // The dictionary is checked first, then the lazy parser. A name found in neither
                // returns null.
                if (properties.Contains(name))
                    return properties[name];

                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }

                return properties[name];
            }
            set
            {
                // Five case-sensitive branches cover the known attributes. Other names are ignored
                // silently, and a wrongly typed value throws at its cast.
                if (string.Compare(name, "ReferenceId") == 0) {
                    properties[name] = (int) value;
                }
                else                                             if (string.Compare(name, "UserName") == 0) {
                    properties[name] = (string) value;
                }
                else                                             if (string.Compare(name, "UserPassword") == 0) {
                    properties[name] = (string) value;
                }
                else                                             if (string.Compare(name, "KerberosTicket") == 0) {
                    properties[name] = (string) value;
                }
                else                                             if (string.Compare(name, "GSSToken") == 0) {
                    properties[name] = (string) value;
                }
                
            }
        }

        public sealed override bool Contains(string name)
        {
            // True for stored values and for attributes still held by the lazy parser.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public sealed override string ToString(bool hide, bool truncate)
        {
            // Delegates to ToStringHelper with the same hide and truncate flags.
            return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
