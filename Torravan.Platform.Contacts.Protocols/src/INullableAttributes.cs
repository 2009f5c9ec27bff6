/*
 * Lets a type report its null attributes as a string array.
 */
namespace Torravan.Platform.Contacts.Protocols.ContactServer {

    public interface INullableAttributes {
        string[] GetNullAttributes();
    }
}
