/*
 * Declares two button styles, Dark and Light.
 */
namespace Torravan.Desktop.WPFCommon.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public enum ButtonStyle
    {
        /// <summary>
        /// Dark has value zero, so it is the default.
        /// </summary>
        Dark,
        Light
    }
}
