/*
 * Models a password-change request, holding the user name, current password and new password as
 * attribute values in one dictionary keyed by name. A static table gives each attribute its type
 * and wire metadata, and both password attributes are registered with AesCodec. Their getters,
 * like the indexer, first have the CodecLazyParser parse a pending value into the dictionary.
 * Absent values fall back to NullValues defaults, while RetrieveReference returns null for a
 * missing id.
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
    [Serializable]

    sealed class RequestChangePasswordData : RequestChangePassword, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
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
        /// Shared store for every typed property and the indexer. Both read and write it under the
        /// attrsInfo key names.
        /// </summary>
        readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        public RequestChangePasswordData()
        {
            lazyParser = new CodecLazyParser(this);
        }


        /// <summary>
        /// Calls the parameterless constructor before storing the three values, so the lazy parser
        /// already exists.
        /// </summary>
        public RequestChangePasswordData(string userName, string userPassword, string newUserPassword)
            : this()
        {
            properties["UserName"] = userName;
            properties["UserPassword"] = userPassword;
            properties["NewUserPassword"] = newUserPassword;
        }

        static RequestChangePasswordData()
        {
            // UserPassword and NewUserPassword use CodecAttributeInfo with AesCodec, while
            // ReferenceId and UserName use plain AttributeInfo.
            attrsInfo = new Hashtable();     attrsInfo["ReferenceId"] =  new  AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);     attrsInfo["UserName"] =  new  AttributeInfo(typeof(string), "SATRCFG_USERNAME", "3", false, false, true, false);     attrsInfo["UserPassword"] =  new  CodecAttributeInfo<AesCodec>(typeof(string), "SATRCFG_USERPASS", "4", true, false, true, true);     attrsInfo["NewUserPassword"] =  new  CodecAttributeInfo<AesCodec>(typeof(string), "SATRCFG_NEWPASS", "46", true, false, true, true);

        }

        public sealed override int ReferenceId
        {
            get
            {
                // Only the dictionary is read. With no key, the NullValues default for int comes
                // back.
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
                // Parses only when the parser has the attribute and the dictionary lacks it, so a
                // value stored earlier always wins.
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
        public sealed override string NewUserPassword
        {
            get
            {
                // Same order as UserPassword: parse if pending, then read, else return the string
                // default.
                if (lazyParser.HasAttribute("NewUserPassword") && !properties.Contains("NewUserPassword"))
                {
                    lazyParser.Parse("NewUserPassword");
                }

                if (properties.Contains("NewUserPassword"))
                    return (string) properties["NewUserPassword"];

                return (string) NullValues.GetDefault(typeof (string));
            }
            set
            {
                properties["NewUserPassword"] = value;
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

        /// <summary>
        /// The getter goes through the base Endpoint property, and the setter writes base field
        /// end_point directly.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get { return Endpoint; }
            set { end_point = value; }
        }

        public new void  SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }
        public new void  SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        /// <summary>
        /// Stays null until first read, then the same ArrayList is returned each time.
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
        /// Distinguishes an unset id, which returns null, from a stored one, which returns a boxed
        /// int.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
                return null;

            return ReferenceId;
        }

        /// <summary>
        /// Skips null input. A boxed value that is not an int throws at the cast.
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
                // Already-stored values are returned as is. A pending lazy attribute is parsed
                // first, and an unknown name returns null.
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
                // Case-sensitive comparison against four known names. Unmatched names are dropped
                // silently, and a value of the wrong type throws at its cast.
                if (string.Compare(name, "ReferenceId") == 0) {
                    properties[name] = (int) value;
                }
                else                                             if (string.Compare(name, "UserName") == 0) {
                    properties[name] = (string) value;
                }
                else                                             if (string.Compare(name, "UserPassword") == 0) {
                    properties[name] = (string) value;
                }
                else                                             if (string.Compare(name, "NewUserPassword") == 0) {
                    properties[name] = (string) value;
                }
                
            }
        }

        public sealed override bool Contains(string name)
        {
            // Also true for lazily held attributes before any parse has run.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public sealed override string ToString(bool hide, bool truncate)
        {
            // Output is produced by ToStringHelper using the given hide and truncate flags.
            return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
