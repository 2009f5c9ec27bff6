using System;

using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Defines a collection of <see cref="Property"/> instances.
	/// </summary>
	[Serializable]
	[XmlCodec(typeof(ListXmlCodec))]
	public class PropertyList : AbstractList<Property>
	{
		/// <summary>
		/// Initializes a new empty instance of the <see cref="PropertyList"/> class.
		/// </summary>
		public PropertyList()
		{
		}
	}
}
