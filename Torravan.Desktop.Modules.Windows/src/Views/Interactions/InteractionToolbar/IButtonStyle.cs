/*
 * Lets a caller push a ButtonStyle into a component through a write-only property.
 */
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar
{
    public interface IButtonStyle
    {
        ButtonStyle ButtonStyle { set; }
    }
}
