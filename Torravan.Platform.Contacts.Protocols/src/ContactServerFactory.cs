namespace Torravan.Platform.Contacts.Protocols.ContactServer {

	using Torravan.Platform.Commons.Collections.Binding;

	/// <summary>
	/// Provides factory of UCS messages.
	/// </summary>
	public partial class ContactServerFactory : AbstractBindingFactory {

		/// <summary>
		/// Initializes a new instance of the <see cref="ContactServerFactory"/> class.
		/// </summary>
		public ContactServerFactory() : base (new UCSMessagesResolver ()) {
		}
	}
}
