/*
 * Internal delegate with PropertyChangedEventHandler's signature, yet a distinct type, so an
 * instance of one cannot be assigned to the other.
 */
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts
{
    internal delegate void PropChangedEventHandler(object sender, PropertyChangedEventArgs e);
}
