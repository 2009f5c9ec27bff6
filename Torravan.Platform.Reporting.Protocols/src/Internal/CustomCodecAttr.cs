/*
 * Attributes that drive reflection-based XML encoding: XmlSerializableAttribute marks the
 * properties StatObjectXmlEngine writes and reads, and XmlCodecAttribute on a class names a codec
 * type for that class. GetCodec looks up the class attribute on a property's type, so the engine
 * can hand that property to the custom codec instead of using its built-in conversions.
 */
using System;
using System.Reflection;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.Internal
{
    [Serializable]
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	internal class XmlSerializableAttribute : System.Attribute
	{
		public XmlSerializableAttribute()
		{
		}

		/// <summary>
		/// Get codec of object.
		/// </summary>
	    public ICustomTypeCodec GetCodec(Type t)
	    {
	        ICustomTypeCodec result = null;

	        object[] attrs = t.GetCustomAttributes(typeof (XmlCodecAttribute), true);
	        if (attrs != null && attrs.Length == 1)
	        {
	            result = (attrs[0] as XmlCodecAttribute).Codec;
	        }

	        return result;
	    }
    }

    [Serializable]
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    internal class XmlCodecAttribute : System.Attribute
    {
        private ICustomTypeCodec codec;

        public XmlCodecAttribute()
        {
        }

        public XmlCodecAttribute(Type codecType)
        {
            // The codec is built once, when the attribute is created; a type that does not
            // implement ICustomTypeCodec leaves Codec null, so callers fall back to the default
            // conversion.
            this.codec = Activator.CreateInstance(codecType) as ICustomTypeCodec;
        }

        public ICustomTypeCodec Codec
        {
            get { return this.codec; }
        } 
    }

}
