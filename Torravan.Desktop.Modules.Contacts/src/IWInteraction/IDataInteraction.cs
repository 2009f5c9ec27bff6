/*
 * Declares a bindable named entry of an interaction holding a string Value or a
 * KeyValueCollection, each set through its matching Init overload.
 */
using System.ComponentModel;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Contacts.IWInteraction
{
    public interface IDataInteraction : INotifyPropertyChanged
    {
        string Name { get; set; }
        string Value { get; set; }

        KeyValueCollection KeyValueCollection { get; }

        void Init(string name, string value);
        void Init(string name, KeyValueCollection keyValueCollection);
    }
}
