/*
 * Internal contract exposing a null manager as an untyped object.
 */
namespace Torravan.Platform.Contacts.Protocols.ContactServer {

    internal interface INullableAttributesEx {
        object NullManager { get; }
    }
}
