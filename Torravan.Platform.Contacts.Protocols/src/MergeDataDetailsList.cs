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
	/// This class is a java-like list containing elements of MergeDataDetails type.
	/// Elements of the list are referred to by using Get[ElementType] and Set[ElementType] methods instead of operator [].
	/// </summary>
	[Serializable]
	[XmlCodecAttribute(typeof(ListXmlCodec))]
	public class MergeDataDetailsList : AbstractList<MergeDataDetails> {
		/// <summary>
		/// Default constructor for the list.
		/// </summary>
		public MergeDataDetailsList() : base() {
		}

		/// <summary>
		/// Custom marshaller of "MergeData", keyed by "MergeId". 
		/// </summary>
		internal class CustomMarshaler : Internal.ICustomMarshaling
		{
			public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
			{
				if (key == "MergeData")
				{
					// The helper keys each MergeData record by its MergeId.
					CustomMarshalerHelper.DefaultStringKeyMarshal(outKv, "MergeData", "MergeId", (KeyValueCollection)val);
					return MarshalingResult.ProcessedCompletelly;
				}
				return MarshalingResult.NotProcessed;
			}

			public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
			{
				if (key == "MergeData")
				{
					// The reverse step turns the keyed entries back into MergeData records with
					// MergeId restored.
					CustomMarshalerHelper.DefaultStringKeyUnmarshal(outKv, "MergeData", "MergeId", (KeyValueCollection)val);
					return MarshalingResult.ProcessedCompletelly;
				}
				return MarshalingResult.NotProcessed;
			}
		}
	}
}
