namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    using System;
    
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;

    using System.Xml;
    using System.Xml.XPath;


    /// <summary>
    /// A class for the dynamically typed string values used in Resource Sharing (E.g. AttributesValues,
    /// AttributesInfo.Value and QueryFilter.CompareToVal)
    /// </summary>
    [Serializable]
    public class StringBinary : ICustomXmlSerializable
    {

        string stringValue;
        byte[] binValue;

        /// <summary>
        /// Supports implicit cast from string
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static implicit operator StringBinary(string val)
        {
            return new StringBinary(val);
        }

        /// <summary>
        /// Supports implicit cast from byte[]
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static implicit operator StringBinary(byte[] val)
        {
            return new StringBinary(val);
        }

        /// <summary>
        /// Creates a Empty StringBinary with nulls<br/>
        /// Note: make sure you are setting value via <see cref="StringValue" /> or
        /// <see cref="BinaryValue"/> before marshaling operation
        /// </summary>
        public StringBinary()
        {
        }

        /// <summary>
        /// Creates a StringBinary instance with the string value.
        /// </summary>
        /// <param name="obj">The value.</param>
        public StringBinary(string obj)
        {
            stringValue = obj;
        }

        /// <summary>
        /// Creates a StringBinary instance with the binary value.
        /// </summary>
        /// <param name="obj">The value.</param>
        public StringBinary(byte[] obj)
        {
            binValue = obj;
        }

        /// <summary>
        /// Creates a key-value collection value suitable for the KVList formatted attribute values.
        /// </summary>
        /// <param name="sb"></param>
        /// <returns>An object with the string value or byte[].</returns>       
        public static object ToKVList(StringBinary sb)
        {
            // Binary wins over text when both are set, which can only happen through the
            // constructors or fields, since each setter clears the other value.
            if (sb.binValue != null)
            {
                return sb.binValue;
            }

            if (sb.stringValue != null)
            {
                return sb.stringValue;
            }

            // An instance with neither value yields null.
            return null;
        }

        /// <summary>
        /// Creates a StringBinary instance form the input parameter. If the type is not either string or byte[], an exception
        /// will be thrown
        /// </summary>
        /// <param name="obj">The value.</param>
        /// <returns>The StringBinary instance</returns>
        /// <exception cref="Torravan.Platform.Commons.Protocols.ProtocolException"></exception>
        public static StringBinary FromKVList(object obj)
        {
            if (obj is string)
            {
                return new StringBinary((string) obj);
            }

            if (obj is byte[])
            {
                return new StringBinary((byte[])obj);
            }

            // Null input returns null rather than an empty StringBinary; any other type is
            // rejected.
            if (obj != null)
            {
                throw new ProtocolException("Incorrect value type. String or binary are possible only.");
            }

            return null;
        }


        public String ToString(int ident)
        {
            if (stringValue != null)
            {
                return stringValue;
            }

            if (binValue != null)
            {
                // Binary values print through the shared formatter; when neither value is set the
                // result is "<null>".
                return Utilities.ToStringTools.ToString(binValue, false, 0);
            }
            
            return "<null>";
        }


        public override String ToString()
        {
            return ToString(0);
        }


        public string StringValue
        {
            get
            {
                return stringValue;
            }
            set
            {
                stringValue = value;
                // Setting one form clears the other, so at most one of the two values is held
                // after a setter call.
                binValue = null;
            }
        }

        public byte[] BinaryValue
        {
            get
            {
                return binValue;
            }
            set
            {
                binValue = value;
                stringValue = null;
            }
        }

        #region ICustomXmlSerializable Members		
		public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
        {
            var sb = (StringBinary)customTypeObject;

            // When neither value is set this falls into the binary branch and writes a byte[] type
            // with a null value.
            if (sb.StringValue != null)
            {
                //Set type of attribute element
                attributeElement.SetAttribute("type", typeof(String).ToString());
                Commons.Protocols.Internal.Custom.ListXmlCodec.ObjectToXml(sb.StringValue, attributeElement);
            }
            else
            {
                attributeElement.SetAttribute("type", typeof(Byte[]).ToString());
                Commons.Protocols.Internal.Custom.ListXmlCodec.ObjectToXml(sb.BinaryValue, attributeElement);
            }
        }

        public void DecodeFromXml(XPathNavigator attributeElement)
        {
            // The "type" attribute written by EncodeToXml picks the decoding type, so both methods
            // must use the same type names.
            String strtype = attributeElement.GetAttribute("type", String.Empty);
			System.Type type = Torravan.Platform.Commons.Protocols.Custom.TypeResolver.FindType(strtype);

            Object ro = Commons.Protocols.Internal.Custom.ListXmlCodec.XmlToObject(attributeElement, type);
            if (ro is String)
            {
                stringValue = ro as string;
            }
            else
            {
                // Any non-string result is stored as binary; a result of another type becomes
                // null.
                binValue = ro as byte[];
            }
        }
        #endregion
        #region Equailty members
        public override int GetHashCode() 
        {
            // The hash starts from the runtime type so text and bytes of equal content still mix
            // in a type term.
            var i = GetType().GetHashCode();
			if (stringValue != null) 
            {
                i ^= stringValue.GetHashCode();}
			else if (binValue != null)
             {
                for(int x=0; x<binValue.Length; ++x)
                {
                    // XOR of the bytes ignores their order, so {1,2} and {2,1} hash the same;
                    // Equals still tells them apart.
                    i ^= binValue[x].GetHashCode();
                }
            }
			return i;
		}

        internal static bool BinIsSame(byte[] buf1, byte[] buf2)
        {
            if (buf1 == buf2)
            {
                return true;
            }
            if (buf1 == null || buf2 == null || buf1.Length != buf2.Length)
            {
                return false;
            }
            for (int i = 0; i < buf1.Length; i++)
            {
                if (buf1[i] != buf2[i])
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
			// An empty instance equals null, unlike the usual Equals rule.
			if ((obj == null) && (stringValue == null) && (binValue == null))
            {
                return true;
            }
            // Comparison with a raw byte[] or string is allowed, so Equals is not symmetric with
            // those types.
            if (obj is byte[])
            {
                return BinIsSame((byte[]) obj, binValue);
            }
            if (obj is string)
            {
                return ((string) obj).Equals(stringValue);
            }
            if (obj is StringBinary)
            {
                // Two empty instances are equal, since both fields are null on each side.
                return stringValue == ((StringBinary) obj).stringValue
                           && BinIsSame(binValue, ((StringBinary) obj).binValue);
            }

            return false;
        }
        #endregion
	}
}
