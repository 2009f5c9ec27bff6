using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Utilities;

namespace Torravan.Platform.Commons.Protocols.Internal.Custom
{
	/// <summary>
	/// Parent class for a protocol message.
	/// </summary>
	[Serializable()]
	public abstract class AbstractMessage : AbstractMessageBase,
		IMessage,
		IProtocolDescriptionSupport,
		IUpdatableProtocolId,
		IReferenceable,
		IDataSupport,
		IEndpointSupport,
		ILazyParsingActionAvailabilitySupport,
		Torravan.Platform.Commons.Protocols.Custom.IRequestorInfoSupport
	{

		/// <summary>
		/// The underlying protocol id.
		/// </summary>
		protected int protId;

		/// <summary>
		/// The underlying protocol description.
		/// </summary>
		protected ProtocolDescription protocolDescr;
		
		/// <summary>
		/// The underlying Endpoint.
		/// </summary>
		protected Endpoint end_point = null;

		/// <summary>
		/// Not serialized, so after deserialization this is null until the LazyParser getter
		/// recreates it.
		/// </summary>
		[NonSerialized]
		private volatile CodecLazyParser lazyParser = null;

		private IDictionary attrsInfo;

		/// <summary>
		/// Gets the message name.
		/// </summary>
		public abstract string Name
		{
			get;
		}

		/// <summary>
		/// Gets the message id.
		/// </summary>
		public abstract int Id
		{
			get;
		}

        private readonly IDictionary properties = new Torravan.Platform.Commons.Collections.Internal.OrderedHashtable();
	
       
        /// <summary>
        /// Deserialization constructor. It does not create a lazy parser; the LazyParser getter
        /// creates one on first use.
        /// </summary>
        protected AbstractMessage(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

		#region LazyParsing

		/// <summary>
		/// Gets lazy parser instance associated with this message.
		/// </summary>
		/// <value>A lazy parser instance.</value>
		public Internal.CodecLazyParser LazyParser
		{
			// Double-checked creation: the volatile field lets the unlocked fast path see a fully
			// built parser, and the lock ensures only one parser is created.
			get
			{
				if (lazyParser != null)
				{
					return lazyParser;
				}

				lock (this)
				{
					Internal.CodecLazyParser parser = lazyParser;
					if (parser != null)
					{
						return parser;
					}

					parser = new Internal.CodecLazyParser(this);
					lazyParser = parser;
					return parser;
				}
			}
		}

		/// <summary>
		/// called before serialization to parse all lazy attributes.
		/// </summary>
		/// <param name="context">not used parameter, handled in standard way.</param>
		[System.Runtime.Serialization.OnSerializing()]
		void OnSerializing(System.Runtime.Serialization.StreamingContext context)
		{
			// Takes a local copy so the null check and the call use the same instance. Any pending
			// lazy attributes are parsed before the property bag is written out.
			Internal.CodecLazyParser cx = lazyParser;
			if (cx != null)
			{
				cx.ParseAll();
			}
		}


		#region ILazyParsingActionAvailabilitySupport Members

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get
			{
				// Reads the field without creating a parser, so calling this on a fresh
				// deserialized message never allocates one.
				return lazyParser != null && lazyParser.HasActions;
			}
		}

		#endregion
		#endregion

        public AbstractMessage()
		{
			this.lazyParser = new CodecLazyParser(this);
		}

        /// <summary>
        /// Gets or sets RequestorInfo associated with this message 
        /// </summary>
	    public RequestorInfo RequestorInfo
	    {
            get 
            {
                // A stored value that is not a RequestorInfo makes the cast throw. In that case
                // the entry is replaced with null, so later reads return null.
                try
                {
                    return (RequestorInfo) this["RequestorInfo"];
                }
                catch (Exception)
                {
                    this["RequestorInfo"] = null;
                    return null;
                }
            }
             

            set { this["RequestorInfo"] = value; }
	    }

		/// <summary>
		/// Indexer returning the attribute value associated with the given name.
		/// </summary>
		/// <param name="name">The attribute name</param>
		/// <returns>The attribute value associated with the given name.</returns>
		public object this[string name]
		{
			get 
			{
				return this.properties[name];
			}
			set 
			{
				this.properties[name] = value;
			}
		}

        /// <summary>
        /// Diagnostic method used to perform simple, non XML, formatting
        /// </summary>
        /// <returns>A string containing the Message object and each of its attributes</returns>
        public override string ToString()
        {
            return ToString(0, true, true);
        }

		/// <summary>
		/// Diagnostic method used to perform simple, non XML, formatting
		/// </summary>
		/// <param name="hide">Whether to hide the password attributes or not</param>
        /// <param name="truncate">Whether to truncate attributes whose length is longer than maxLen value</param>
		/// <returns>A string containing the Message object and each of its attributes</returns>
        public string ToString(bool hide, bool truncate)
		{
            return ToString(0, hide, truncate);
		}

        /// <summary>
        /// Prints its contents to a string formatted for easier reading in a log file
        /// </summary>
        /// <param name="ident">Indent </param>
        /// <param name="hide"></param>
        /// <param name="truncate">Whether to truncate attributes whose length is longer than maxLen value</param>
        /// <returns></returns>
        internal string ToString(int ident, bool hide, bool truncate)
        {
            StringBuilder info = new StringBuilder();
            // The header is written without indentation; only the attribute lines are indented.
            info.AppendFormat("'{0}' ('{1}')\nmessage attributes:\n", Name, Id);

            StringBuilder indentStr = ToStringHelper.CreateIndentBuffer(ident);
            ident++;

            // Hidden attribute names come from the protocol name and message name. With no
            // protocol description, nothing is masked.
            var hiddenAttributes = ProtocolDescription != null
                ? ToStringHelper.GetHiddenAttributes(ProtocolDescription.ProtocolName, Name)
                : null;

            foreach (DictionaryEntry entry in this.properties)
            {
                info.Append(indentStr);
                string sValue = "";
                // Entries with a null value or a non-string key are skipped completely, so no line
                // is written for them.
                if (entry.Value != null)
                {
                    string name = entry.Key as string;
                    if (name != null)
                    {
                        if (hiddenAttributes != null && hiddenAttributes.Contains(name))
                        {
                            sValue = "[output suppressed]";
                        }
                        else if (entry.Value is ICustomPrintable)
                        {
                            // Nested printable values receive the increased indent level.
                            sValue = ((ICustomPrintable) entry.Value).ToString(ident);
                        }
                        else if(entry.Value is byte[])
                        {
                            // Byte arrays are limited to 512 when truncate is set.
                            sValue = ToStringTools.ToString((byte[])entry.Value, truncate, 512);
                        }
                        else if (entry.Value is NullableDateTime)
                        {
                            var val = (NullableDateTime)entry.Value;
                            sValue = DateTimeConverter.FromDateTime(val);
                        }
                        else
                        {
                            sValue = entry.Value.ToString();
                        }

                        // The name is left-aligned and padded to 15 characters.
                        info.AppendFormat("{0,-15} = {1}\n", name, sValue);
                    }
                }

            }

            return info.ToString();
        }

		#region IEndpointSupport Members

		/// <summary>
		/// Gets associated Endpoint instance. 
		/// </summary>
		/// <value>The endpoint.</value>
		public Endpoint Endpoint
		{
			get { return end_point; }
		}


		Endpoint IEndpointSupport.Endpoint
		{
			get { return end_point; }
			set { end_point = value; }
		}
		#endregion

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Gets protocol description associated with this message.
		/// </summary>
		/// <value>The protocol description.</value>
		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescr; }
		}

		#endregion

        #region IUpdatableProtocolId Members

        public int ProtocolId
        {
            get { return protId; }
        }
        /// <summary>
        /// Updates protocol description associated with this message
        /// </summary>
        /// <remarks>This method is used for extending version of current message.</remarks>
        /// <param name="pd">Protocol descrition</param>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            this.protocolDescr = pd;
        }
        /// <summary>
        /// Updates protocol id associated with this message
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            this.protId = prot_id;
        }
        #endregion

        internal IDictionary Properties
        {
            get
            {
                 
                return properties;
            }
        }

		
		
		#region IReferenceable Members

		/// <summary>
		/// implement metod <see cref="IReferenceable.RetrieveReference()"/>
		/// </summary>
		/// <returns>The reference value associated with the message.</returns>
		public object RetrieveReference()
		{
			return properties["ReferenceId"];
		}

		/// <summary>
		/// implement metod <see cref="IReferenceable.UpdateReference(object)"/>
		/// </summary>
		/// <param name="reference">Reference value to the message. </param>
		public void UpdateReference(object reference)
		{
			properties["ReferenceId"] = reference;
		}

		/// <summary>
		/// Gets and sets the ReferenceId value.
		/// </summary>
		/// <value>A reference id value.</value>
		public int? ReferenceId
		{
			get 
			{ 
				// Returns null if the stored reference is missing or is not an int.
				return RetrieveReference() as int?; 
			}
			set 
			{
				UpdateReference(value);
			}
		}

		#endregion

		#region IDataSupport Members
		System.Collections.IDictionary IDataSupport.Properties
		{
			get { return this.properties; }
		}

		/// <summary>
		/// Built lazily on first access and without a lock, so concurrent first calls may each
		/// build their own table. ReferenceId and RequestorInfo are added first, followed by the
		/// properties found by reflection.
		/// </summary>
		System.Collections.IDictionary IDataSupport.AttrsInfo
		{
			get 
			{
				if (attrsInfo != null)
				{
					return attrsInfo;
				}
				attrsInfo = new HybridDictionary();

                attrsInfo.Add("ReferenceId", new AttributeInfo(typeof(int), "ReferenceId", "0", false, false,true,false));
                attrsInfo.Add("RequestorInfo", RequestorInfo.AttributeInfo);

				FixupProperties();

				return attrsInfo;
			}
		}

		/// <summary>
		/// Registers every public instance property marked XmlSerializable. A codec declared on the
		/// property's type takes precedence, then KeyValueCollection gets its own codec, and
		/// anything else becomes a plain attribute. Add throws on a duplicate name, so a property
		/// called ReferenceId or RequestorInfo would throw here.
		/// </summary>
		private void FixupProperties()
		{
			PropertyInfo[] pis = this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
			foreach (PropertyInfo pi in pis)
			{
				object[] xmlSerializableAttributes = pi.GetCustomAttributes(typeof(XmlSerializableAttribute), true);
				if (xmlSerializableAttributes.Length == 1)
				{
					XmlSerializableAttribute xmlSerializableAttribute = (XmlSerializableAttribute)xmlSerializableAttributes[0];
					Type codecType = xmlSerializableAttribute.GetCodecType(pi.PropertyType);

					if (codecType != null)
					{
						attrsInfo.Add(pi.Name, new TypeCodecAttributeInfo(pi.PropertyType, pi.Name, "0", codecType));
					}
					else if(pi.PropertyType.Equals(typeof(KeyValueCollection)))
                    {
                        attrsInfo.Add(pi.Name, new CodecAttributeInfo<KeyValueCodec>(pi.PropertyType, pi.Name, "0", false, false, true, false));
					}
					else
					{
						attrsInfo.Add(pi.Name, new AttributeInfo(pi.PropertyType, pi.Name, "0", false, false, true, false));
					}
				}
			}
		}

		System.Collections.IList IDataSupport.CustomPackagers
		{
			get { return null; }
		}

		string IDataSupport.GetEnumDescription(Type enumType, int val)
		{
			// default description
			return "no description";
		}

		/// <summary>
		/// Looks up by key first, but only accepts the entry if it has a PropertyName. Otherwise it
		/// scans for a simple, non-internal attribute whose Id matches. propName is null when
		/// nothing is found.
		/// </summary>
		internal static AttributeInfo GetAttributeInfo(IDataSupport data, string id, out string propName)
		{
			AttributeInfo ai = null;
			if (data.AttrsInfo.Contains(id))
			{
				ai = data.AttrsInfo[id] as AttributeInfo;
				if (ai != null && ai.PropertyName != null)
				{
					propName = ai.PropertyName;
					return ai;
				}
			}

			foreach (DictionaryEntry entry in data.AttrsInfo)
			{
				ai = entry.Value as AttributeInfo;
                // ai.Id must be non-null, otherwise Equals throws.
                if (ai != null && !ai.IsComplex && !ai.IsInternalUsage && ai.Id.Equals(id))
				{
					propName = (string)entry.Key;
					return ai;
				}
			}
			propName = null;
		
			return null;
		}

        internal static AttributeInfo GetAttributeInfo(IDataSupport data, string id)
        {
            AttributeInfo ai = null;
            if (data.AttrsInfo.Contains(id))
            {
                ai = data.AttrsInfo[id] as AttributeInfo;
                if (ai != null && ai.PropertyName != null)
                {
                    return ai;
                }
            }

            foreach (DictionaryEntry entry in data.AttrsInfo)
            {
                ai = entry.Value as AttributeInfo;
                if (ai != null && !ai.IsComplex && !ai.IsInternalUsage && ai.Id.Equals(id))
                {
                    return ai;
                }
            }
            return null;
        }
		
		#endregion

		#region Message's properties access functions

        /// <summary>
        /// Checks whether specified message contains attribute with given id.
        /// </summary>
        /// <param name="name">Attribute name</param>
        /// <returns>
        /// <b>true</b> - specified attribute is in message.
        /// <b>false</b> - specified attribute is missing in message.</returns>
		public bool Contains(string name)
		{
			return this.properties.Contains(name);
		}
		#endregion
	}
}
