/*
 * Declares a bindable interaction attribute: an id, an untyped value, a description, and primary
 * and default flags.
 */
using System.ComponentModel;


namespace Torravan.Desktop.Modules.Contacts.IWInteraction
{
    public interface IInteractionAttributeInfo : INotifyPropertyChanged
    {
        string id { get; set; }
        object Value { get; set; }
        bool isPrimary { get; set; }
        bool isDefault { get; set; }
        string description{ get; set; }
    }
}
