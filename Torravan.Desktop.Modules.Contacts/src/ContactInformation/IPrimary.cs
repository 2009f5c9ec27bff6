/*
 * Declares a bindable primary choice holding visibility plus initial and current checked values;
 * Init takes visibility and a check value, InitCheckValue only the check value.
 */
using System.ComponentModel;
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    public interface IPrimary : INotifyPropertyChanged
    {
        Visibility Visible      { get; set;}
        bool       InitialCheckValue { get; set; }
        bool       CheckValue   { get; set; }

        void       Init(Visibility visible, bool checkValue);
        void       InitCheckValue(bool checkValue);
    }
}
