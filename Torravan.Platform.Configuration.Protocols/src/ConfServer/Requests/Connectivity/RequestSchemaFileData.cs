/*
 * Holds the fields of a schema-file request in a per-instance dictionary keyed by attribute name.
 * A static table maps each of those names to its type and wire metadata. The typed properties, the
 * string indexer and Contains all read and write that one dictionary. The CodecLazyParser built in
 * the constructor fills entries on demand when the indexer asks for a name the dictionary does not
 * yet hold. Reference handling, endpoint and protocol setters write state kept by the base request
 * type.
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

 
 
namespace  Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Connectivity
{
    using Torravan.Platform.Configuration.Protocols.Internal.Codecs;
    [Serializable]

    sealed class RequestSchemaFileData : RequestSchemaFile, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor. Its keys are the same
        /// names used in properties and in the indexer, so a new attribute needs an entry here and
        /// a branch in the indexer setter.
        /// </summary>
        static readonly Hashtable attrsInfo;

        readonly CodecLazyParser lazyParser;

        /// <summary>
        /// Stays null until CustomPackagers is first read.
        /// </summary>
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
        /// An attribute counts as set only when its key is present, and a stored null still counts
        /// as present.
        /// </summary>
        readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        public RequestSchemaFileData()
        {
            lazyParser = new CodecLazyParser(this);
        }


        /// <summary>
        /// Chains to the parameterless constructor so the lazy parser exists before SchemaFileName
        /// is stored.
        /// </summary>
        public RequestSchemaFileData(string schemaFileName)
            : this()
        {
            properties["SchemaFileName"] = schemaFileName;
        }

        static RequestSchemaFileData()
        {
            attrsInfo = new Hashtable();     attrsInfo["ReferenceId"] =  new  AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);     attrsInfo["SchemaFileName"] =  new  AttributeInfo(typeof(string), "SATRCFG_SCHEMAFILENAME", "37", false, false, true, false);

        }

        public sealed override int ReferenceId
        {
            get
            {
                // Reads only the dictionary and never the lazy parser. When the key is absent it
                // returns the typed default from NullValues, so here an unset id and a stored
                // default look the same.
                if (properties.Contains("ReferenceId"))
                    return (int) properties["ReferenceId"];

                return (int) NullValues.GetDefault(typeof (int));
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }
        public sealed override string SchemaFileName
        {
            get
            {
                if (properties.Contains("SchemaFileName"))
                    return (string) properties["SchemaFileName"];

                return (string) NullValues.GetDefault(typeof (string));
            }
            set
            {
                properties["SchemaFileName"] = value;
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

        public new void  SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }
        public new void  SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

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
        /// Returns null rather than the default when no id was stored, which lets callers tell
        /// unset from set. After UpdateReference(7) it returns a boxed 7.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
                return null;

            return ReferenceId;
        }

        /// <summary>
        /// A null reference leaves the current id unchanged. A boxed value that is not an int makes
        /// the unboxing cast throw.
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
                // Stored values win. Otherwise a name the parser still holds is parsed into
                // properties first, and a name known to neither ends as a null read from the
                // dictionary.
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
                // Case-sensitive match against the known names. Any other name is silently
                // dropped, and a value of the wrong type fails at the cast; for example, a null or
                // a long given for ReferenceId throws.
                if (string.Compare(name, "ReferenceId") == 0) {
                    properties[name] = (int) value;
                }
                else                                             if (string.Compare(name, "SchemaFileName") == 0) {
                    properties[name] = (string) value;
                }
                
            }
        }

        public sealed override bool Contains(string name)
        {
            // Also true for attributes still waiting in the lazy parser, so a name can be reported
            // before the indexer has parsed it.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public sealed override string ToString(bool hide, bool truncate)
        {
            return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
