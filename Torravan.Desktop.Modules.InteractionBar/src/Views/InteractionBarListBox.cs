/*
 * A ListBox subclass with no added members, usable as a distinct type.
 */
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    public class InteractionBarListBox : ListBox
    {
    }
}
