using System;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Marks an event property with the protocol attribute it carries (protocol name, wire name,
	/// value type, tag), as the data class's attribute table gives them. Nothing reads it back:
	/// the codecs work from the attribute table.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	internal sealed class ProtocolAttributeAttribute : Attribute
	{
		public ProtocolAttributeAttribute(string name, string wireName, Type type, string tag)
		{
		}

		public ProtocolAttributeAttribute(string name, string wireName, Type type, string tag, bool hidden, bool isComplex)
		{
		}
	}
}
