/*
 * Maps message objects that expose their values through IDataSupport to XML nodes of type T and
 * back. Node creation and lookup are left to the worker, and codec dispatch to the derived Encode
 * and Decode. Writing walks the object's Properties, filters them by their AttributeInfo, and
 * creates one child element per property, encoded by a codec or by ObjectToXml. Reading walks the
 * child elements and uses each element's name to find the AttributeInfo that decides how to decode
 * it. Before any codec runs, it gets the message when there is one, the factory's protocol data,
 * and the wrap-utf-string option when _wrapUtfString is set and it supports configuration.
 */
using System;
using System.Collections;
using System.Reflection;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Connection.Xml;


namespace Torravan.Platform.Commons.Protocols
{
    internal abstract class XmlMessageHelper<T> : XmlHelper<T>
    {
        #region ctor
        public XmlMessageHelper(IMessageFactory factory, IXmlWorker<T> worker, bool wrapUtfString)
            : base(worker, wrapUtfString)
        {
            this.factory = factory;
        }

        public XmlMessageHelper(IMessageFactory factory, IXmlWorker<T> worker)
            : this(factory, worker, false)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills support.Properties from the child elements of nav, keyed by element name. Names
        /// with no AttributeInfo or no Type are skipped, and a repeated name overwrites the earlier
        /// value. message may be null, as when a complex class is read, and the codec then gets no
        /// message.
        /// </summary>
        public void DeserializeAttributes(T nav, IDataSupport support, IMessage message)
        {
            foreach (T child in worker.Elements(nav))
            {
                string key = worker.GetName(child);
                var ai = support.AttrsInfo[key] as AttributeInfo;
                if (ai == null || ai.Type == null)
                {
                    continue;
                }

                Type t = ai.Type;
                if (ai.HasCodec)
                {
                    ICustomTypeCodec codec = ai.CreateCodec();
                    if (message != null)
                    {
                        codec.SetMessage(message);
                    }
                    codec.SetProtocolData(factory.ProtocolData);
                    // The option is built in a fresh collection on each use; nothing is configured
                    // when _wrapUtfString is false.
                    if (codec is IConfigurationSupport && _wrapUtfString)
                    {
                        KeyValueCollection options = new KeyValueCollection();
                        options.Add("wrap-utf-string", "true");
                        (codec as IConfigurationSupport).Configure(new KeyValueConfiguration(options));
                    }
                    support.Properties[key] = Decode(codec, child, ai, support);
                }
                else
                {
                    support.Properties[key] = XmlToObject(child, t);
                }
            }
        }

        /// <summary>
        /// Writes each eligible property of obj as a child element of root. A null obj writes
        /// nothing, and an object that is not IDataSupport throws InvalidCastException.
        /// </summary>
        protected override void CustomObjectToXml(object obj, string name, T root)
        {
            if (obj == null)
            {
                return;
            }

            IDataSupport ds = obj as IDataSupport;
            if (ds == null)
            {
                throw new InvalidCastException("Type " + obj.GetType() + " is not supported. If it is a custom-type, it shall implement ICodec interface.");
            }

            {
                ILazyParsingActionAvailabilitySupport ps = obj as ILazyParsingActionAvailabilitySupport;
                // Lazily parsed values are parsed first so that Properties holds them. Objects
                // that cannot report HasLazyActions are parsed whenever they have a parser.
                if (ps == null || ps.HasLazyActions)
                {
                    CodecLazyParser parser = ds.LazyParser;
                    if (parser != null)
                    {
                        //in this case data shall be parsed to be serialized
                        parser.ParseAll();
                    }
                }
            }

            foreach (DictionaryEntry entry in ds.Properties)
            {
                // Skips null values, the SDK_MessageLength entry, and properties that are unknown,
                // untyped, internal, not public or hidden from serialization.
                if (entry.Value == null)
                {
                    continue;
                }

                string key = (string) entry.Key;
                if (key.Equals("SDK_MessageLength"))
                {
                    continue;
                }

                AttributeInfo ai = ds.AttrsInfo[key] as AttributeInfo;
                if (ai == null || ai.Type == null)
                {
                    continue;
                }
                if (ai.IsInternalUsage)
                {
                    continue;
                }
                if (!ai.IsPublic)
                {
                    continue;
                }
                if (ai.IsSerializationHidden)
                {
                    continue;
                }

                // The element is attached before the codec runs, so the codec writes into a node
                // that is already in the tree.
                T child = worker.CreateElement(key);
                worker.AddElement(root, child);
                if (ai.HasCodec)
                {
                    ICustomTypeCodec codec = ai.CreateCodec();

                    IMessage msg = ds as IMessage;

                    if (msg != null)
                    {
                        codec.SetMessage(msg);
                    }
                    codec.SetProtocolData(factory.ProtocolData);
                    if (codec is IConfigurationSupport && _wrapUtfString)
                    {
                        KeyValueCollection options = new KeyValueCollection();
                        options.Add("wrap-utf-string", "true");
                        (codec as IConfigurationSupport).Configure(new KeyValueConfiguration(options));
                    }
                    Encode(codec, entry.Value, ref child);
                    // For codecs that handle XML structure, a list value also gets one child
                    // element per item, named after the item and written through ObjectToXml. Each
                    // item must be an IComplexClass, or the cast throws InvalidCastException.
                    if (codec is IXmlStructureHandler)
                    {
                        var ilist = entry.Value as IList;
                        if (ilist != null)
                        {
                            for (int i = 0; i < ilist.Count; i++)
                            {
                                IComplexClass entryChild = (IComplexClass)ilist[i];
                                var elmChild = worker.CreateElement(entryChild.Name);
                                worker.AddElement(child, elmChild);
                                ObjectToXml(entryChild, entryChild.Name, elmChild);
                            }
                        }
                    }
                }
                else
                {
                    ObjectToXml(entry.Value, key, child);
                }
            }
        }

        /// <summary>
        /// Handles only types exposing an interface named like IComplexClass; GetInterface matches
        /// by name, not by type identity. The instance comes from the type's Create method and is
        /// filled by DeserializeAttributes with no message.
        /// </summary>
        protected override object XmlToCustomObject(T elm, Type t)
        {
            if (t.GetInterface(typeof(IComplexClass).Name) != null)
            {
                IComplexClass cc = CreateComplexClass(t);
                DeserializeAttributes(elm, cc as IDataSupport, null);
                return cc;
            }
            throw new InvalidCastException("Type " + t + " is not supported. If it is a custom-type, it shall implement ICodec interface.");
        }

        IComplexClass CreateComplexClass(Type t)
        {
            // Finds a public method named Create with no parameters and calls it with no target,
            // so it must be static. GetMethod returns null when there is none, and the call then
            // throws.
            MethodInfo m = t.GetMethod("Create", new Type[] { });
            return m.Invoke(null, null) as IComplexClass;
        }

        #endregion

        #region Overridable Methods
        /// <summary>
        /// Hooks a derived class implements to run a codec on its node type; elem is passed by
        /// reference so an encoding may replace the node.
        /// </summary>
        protected abstract void Encode(ICustomTypeCodec codec, object val, ref T elem);
        protected abstract object Decode(ICustomTypeCodec codec, T elm,
            AttributeInfo t, IDataSupport data);

        #endregion

        #region Members
        /// <summary>
        /// Source of the ProtocolData given to every codec before it is used.
        /// </summary>
        IMessageFactory factory;
        #endregion

    }
}
