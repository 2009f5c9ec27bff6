using System;
using System.Reflection;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Commons.Protocols.Internal.Custom
{
	/// <summary>
	/// Attribute class used to indicate explicitcaly that this class property should be serialized as a complex type.
	/// </summary>
	[Serializable()]
	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public class XmlSerializableAttribute : Attribute
	{
		/// <summary>
		/// Create new instance of the XmlSerializableAttribute class.
		/// </summary>
		public XmlSerializableAttribute()
		{
		}


		/// <summary>
		/// Method checks whether this property should be serialized with a custom type codec and returns type codec or null.
		/// </summary>
		/// <param name="t">Property type.</param>
		/// <returns>Custom type codec.</returns>
		public ICustomTypeCodec GetCodec(Type t)
		{
			// A codec is returned only when the type carries exactly one XmlCodecAttribute. Each
			// call creates a new codec instance.
			ICustomTypeCodec codec = null;
			object[] customAttributes = t.GetCustomAttributes(typeof(XmlCodecAttribute), true);
			if (customAttributes != null && customAttributes.Length == 1)
			{
				codec = (customAttributes[0] as XmlCodecAttribute).Codec;
			}
			return codec;
		}
		/// <summary>
		/// Method checks whether this property should be serialized with a custom type codec and returns this codec type or null.
		/// </summary>
		/// <param name="t">Property type.</param>
		/// <returns>Custom type codec type.</returns>
		public Type GetCodecType(Type t)
		{
			Type codec = null;
			object[] customAttributes = t.GetCustomAttributes(typeof(XmlCodecAttribute), true);
			if (customAttributes != null && customAttributes.Length == 1)
			{
				codec = (customAttributes[0] as XmlCodecAttribute).CodecType;
			}
			return codec;
		}
	}
}
