/*
 * Attribute descriptor for properties serialized through a custom type codec; it keeps the codec
 * type and creates a new codec instance on every CreateCodec call.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Commons.Protocols.Internal.Custom
{
	public class TypeCodecAttributeInfo : AttributeInfo
	{
		private Type codecType;

		public TypeCodecAttributeInfo(Type type, string name, string id, Type codecType)
			: base(type, name, id)
		{
			this.codecType = codecType;
			// Builds one codec at construction only to read its log type, which replaces the code
			// derived from the attribute's type.
			attrLogType = CreateCodec().GetLogType();
		}

        public override bool HasCodec
        {
            get
            {
                return true;
            }
        }

        public override ICustomTypeCodec CreateCodec()
        {
            return Activator.CreateInstance(codecType) as ICustomTypeCodec;
        }
    }
}
