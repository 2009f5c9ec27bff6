using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// With OnToggle and OnChecked emptied, a click never changes IsChecked, and Checked is never
    /// raised, even when a binding sets IsChecked. The checked state comes only from bindings or
    /// code. IsFlashed is a plain flag, default false, that nothing here reads.
    /// </summary>
    public class BindableToggleButton : ToggleButton
    {
        /// <summary>
        /// avoid to ypdate bindings on Checked event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChecked(RoutedEventArgs e) { }

        /// <summary>
        /// avoid to ypdate bindings on Toggle event
        /// </summary>
        protected override void OnToggle() { }

        #region IsFlash

        public bool IsFlashed
        {
            get { return (bool)GetValue(IsFlashedProperty); }
            set { SetValue(IsFlashedProperty, value); }
        }

        public static readonly DependencyProperty IsFlashedProperty =
            DependencyProperty.Register("IsFlashed", typeof(bool), typeof(BindableToggleButton), new UIPropertyMetadata(false));

        #endregion

    }
}
