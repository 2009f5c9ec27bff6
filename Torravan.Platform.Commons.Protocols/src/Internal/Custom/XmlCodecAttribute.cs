using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Commons.Protocols.Internal.Custom
{
	/// <summary>
	/// Attribute class used to indicate that a class should be serialized by the given codec.
	/// </summary>
	[Serializable()]
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public class XmlCodecAttribute : Attribute
	{
		private Type codecType;

		/// <summary>
		/// Create new instance of the XmlCodecAttribute class.
		/// </summary>
		public XmlCodecAttribute()
		{
			// do nothing
		}

		/// <summary>
		/// Create new instance of the XmlCodecAttribute class.
		/// </summary>
		/// <param name="codecType">Custom codec type.</param>
		public XmlCodecAttribute(Type codecType)
		{
			this.codecType = codecType;
		}

		/// <summary>
		/// Get the codec object.
		/// </summary>
		/// <value>The codec object.</value>
		public ICustomTypeCodec Codec
		{
			get
			{
				// Returns null if the type does not implement ICustomTypeCodec. The parameterless
				// constructor leaves codecType null, which makes CreateInstance throw.
				return Activator.CreateInstance(codecType) as ICustomTypeCodec;
			}
		}

		/// <summary>
		/// Get the codec type.
		/// </summary>
		/// <value>The codec type.</value>
		public Type CodecType
		{
			get
			{
				return codecType;
			}
		}
	}
}
