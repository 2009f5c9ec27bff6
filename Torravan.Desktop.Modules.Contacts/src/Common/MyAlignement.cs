/*
 * Maps an attribute display type to a WPF element alignment and a text alignment, and both methods
 * give matching results.
 */
namespace Torravan.Desktop.Modules.Contacts.Common
{
    using Torravan.Desktop.Modules.Contacts.Attributes;
    using System.Windows;
    using System.Windows.Controls;

    public class MyAlignement
    {
        #region METHODS
        public static HorizontalAlignment GetHorizontalAlignment(AttributeDisplayType type)
        {
            // CHECK is right-aligned; TEXT, DATE and every other type fall to the left.
            switch(type)
            {
                case AttributeDisplayType.TEXT:
                    return HorizontalAlignment.Left;
                case AttributeDisplayType.DATE:
                    return HorizontalAlignment.Left;
                case AttributeDisplayType.CHECK:
                    return HorizontalAlignment.Right;
                default:
                    return HorizontalAlignment.Left;
            }
        }

        public static TextAlignment GetTextAlignment(AttributeDisplayType type)
        {
            // Follows the same choices as GetHorizontalAlignment so that an element and its text
            // line up the same way.
            switch (type)
            {
                case AttributeDisplayType.TEXT:
                    return TextAlignment.Left;
                case AttributeDisplayType.DATE:
                    return TextAlignment.Left;
                case AttributeDisplayType.CHECK:
                    return TextAlignment.Right;
                default:
                    return TextAlignment.Left;
            }
        } 
        #endregion METHODS
    }
}
