/*
 * Declares three modes; None has value zero, so it is the default.
 */
namespace Torravan.Desktop.WPFCommon.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public enum MagicMode { None, BindingForeground, FromUserBottom}
}
