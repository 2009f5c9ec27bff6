/*
 * Marks properties; the name argument is ignored, and GetCodec reads a type's XmlCodecAttribute,
 * inherited ones included, to get its codec.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	[Serializable()]

	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	internal class XmlSerializableAttribute : Attribute
	{
		public XmlSerializableAttribute()
		{
		}

		public XmlSerializableAttribute(string name)
		{
		}

		public ICustomTypeCodec GetCodec(Type t)
		{
			ICustomTypeCodec rv = null;

			object[] attributes = t.GetCustomAttributes(typeof(XmlCodecAttribute), true);

			// Returns null when no such attribute is found.
			if (attributes != null && attributes.Length == 1)
			{
				rv = (attributes[0] as XmlCodecAttribute).Codec;
			}

			return rv;
		}
	}
}
