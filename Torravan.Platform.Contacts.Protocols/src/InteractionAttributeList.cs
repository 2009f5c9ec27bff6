using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.Internal;
namespace Torravan.Platform.Contacts.Protocols.ContactServer {
	// -------------------------------------------------------
	//  .Net abstract classes definition
	// -------------------------------------------------------
	using System;
	using Torravan.Platform.Contacts.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Contacts.Protocols.ContactServer;
	using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
	/// <summary>
	/// This class is a java-like list containing elements of InteractionAttribute type.
	/// Elements of the list are referred to by using Get[ElementType] and Set[ElementType] methods instead of operator [].
	/// </summary>
	[Serializable]
	[XmlCodecAttribute(typeof(ListXmlCodec))]
	public class InteractionAttributeList : AbstractList<Attribute> {
		/// <summary>
		/// Default constructor for the list.
		/// </summary>
		public InteractionAttributeList() : base() {
		}

	}
}
