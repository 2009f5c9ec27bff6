using System.Windows;

namespace Torravan.Desktop.Modules.Contacts.Attributes
{
    /// <summary>
    /// How a contact column lines up its header and cells: numbers to the right, the rest to the left.
    /// </summary>
    public static class AttributeDisplayTypeExtensions
    {
        public static HorizontalAlignment GetHorizontalAlignment(this AttributeDisplayType type)
        {
            return IsNumber(type) ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        }

        public static TextAlignment GetTextAlignment(this AttributeDisplayType type)
        {
            return IsNumber(type) ? TextAlignment.Right : TextAlignment.Left;
        }

        private static bool IsNumber(AttributeDisplayType type)
        {
            return type == AttributeDisplayType.Int || type == AttributeDisplayType.Integer || type == AttributeDisplayType.Short;
        }
    }
}
