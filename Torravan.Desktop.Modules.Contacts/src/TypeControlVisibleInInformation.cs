/*
 * Internal control kinds; None is 0 and the default, followed by TextBlock, TextBox and ComboBox.
 */
namespace Torravan.Desktop.Modules.Contacts
{
    internal enum TypeControlVisibleInInformation
    {
        None,
        TextBlock,
        TextBox,
        ComboBox
    }
}
