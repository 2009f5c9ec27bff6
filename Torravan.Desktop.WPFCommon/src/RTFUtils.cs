/*
 * Defines one attached property that turns auto-sizing off on a RichTextBoxNoAutoResize, usable
 * from XAML on any element.
 */
using System.Windows;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.WPFCommon
{
    /// <summary>
    /// Attached properties for rich text boxes.
    /// </summary>
    public static class RTFUtils
    {
        /// <summary>
        /// True keeps a RichTextBoxNoAutoResize from sizing itself to its text.
        /// </summary>
        public static readonly DependencyProperty AutoResizingDisabledProperty = DependencyProperty.RegisterAttached(
            "AutoResizingDisabled", typeof(bool), typeof(RTFUtils),
            new PropertyMetadata(false, (d, e) =>
            {
                // On any other element the value is stored but has no effect.
                RichTextBoxNoAutoResize box = d as RichTextBoxNoAutoResize;
                if (box != null)
                {
                    // The flag is inverted: true for AutoResizingDisabled sets UseAutoResize to
                    // false.
                    box.UseAutoResize = !(bool)e.NewValue;
                }
            }));

        public static bool GetAutoResizingDisabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoResizingDisabledProperty);
        }

        public static void SetAutoResizingDisabled(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoResizingDisabledProperty, value);
        }
    }
}
