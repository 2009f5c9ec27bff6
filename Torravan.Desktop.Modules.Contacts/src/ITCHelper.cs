/*
 * Internal contract with one method that works on a TextBox, a property name and an
 * AdvancedSearchContact.
 */
namespace Torravan.Desktop.Modules.Contacts
{
    internal interface ITCHelper
    {
        void ShowTeamCommunicator(System.Windows.Controls.TextBox textBox, string propertyToUpdate, AdvancedSearchContact advSearch);
    }
}
