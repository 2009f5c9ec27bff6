/*
 * Class attribute that builds one codec from the given type and exposes it as Codec for
 * XmlSerializableAttribute.GetCodec.
 */
using System;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	[Serializable()]

	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	internal class XmlCodecAttribute : Attribute
	{
		private Torravan.Platform.Commons.Protocols.Internal.ICustomTypeCodec codec;

		public XmlCodecAttribute()
		{
		}

		public XmlCodecAttribute(Type codecType)
		{
			// Codec stays null if the created object is not an ICustomTypeCodec.
			codec = Activator.CreateInstance(codecType) as Torravan.Platform.Commons.Protocols.Internal.ICustomTypeCodec;
		}

		public Torravan.Platform.Commons.Protocols.Internal.ICustomTypeCodec Codec
		{
			get
			{
				return codec;
			}
		}
	}
}
