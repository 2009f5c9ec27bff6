using System;

using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Defines a collection of <see cref="string"/> instances.
	/// </summary> 
	[Serializable]
	[XmlCodec(typeof(ListXmlCodec))]
	public class StringList : AbstractList<string>
	{
		/// <summary>
		/// Initializes a new empty instance of the <see cref="StringList"/> class.
		/// </summary>
		public StringList ()
		{
		}
	}
}
