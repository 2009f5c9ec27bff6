/*
 * Two condition menu kinds: SplitButton is 0 and the default, ComboBox is 1.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public enum TypeMenuCondition
    {
        SplitButton,
        ComboBox
    }
}
