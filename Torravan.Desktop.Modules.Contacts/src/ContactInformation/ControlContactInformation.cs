/*
 * An abstract class holding only static readonly name strings for the value and description text
 * boxes and combo boxes. It has no instance members.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    public abstract class ControlContactInformation 
    {
        public static readonly string ValueTextBox = "ValueTextBox";
        public static readonly string ValueComboBox = "ValueComboBox";
        public static readonly string DescriptionTextBox = "DescriptionTextBox";
        public static readonly string DescriptionComboBox = "DescriptionComboBox";
    }
}
