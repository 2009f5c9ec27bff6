/*
 * Describes one bindable command entry with three string properties and an int maximum field
 * length. They can be set one by one or together through Init, whose four arguments have the same
 * types.
 */
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.Common
{
    public interface ICommandAction : INotifyPropertyChanged
    {
        string GroupeName { get; set;}
        string CommandID { get; set; }
        string CommandDisplay { get; set; }
        int CommandFieldMaxLength { get; set; }

        void Init(string nameGroup, string commandId, string commandDisplay, int commandFieldMaxLength);
    }
}
