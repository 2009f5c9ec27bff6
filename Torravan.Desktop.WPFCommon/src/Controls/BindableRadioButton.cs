using System.Windows.Controls;
using System.Windows;

namespace Torravan.Desktop.WPFCommon.Controls
{
	/// <summary>
	/// This is a bindable Radio Button, to pass data to the UI and the viewModel
	/// </summary>
    public class BindableRadioButton : RadioButton
    {
        /// <summary>
        /// avoid to ypdate bindings on Checked event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChecked(RoutedEventArgs e) {}

        /// <summary>
        /// avoid to ypdate bindings on Toggle event
        /// </summary>
        protected override void OnToggle() {}
    }

    /// <summary>
    /// Adds only the IsOverlayed property, default false; nothing in this class reads it.
    /// </summary>
    public class OverlayRadioButton : RadioButton
    {
        #region Overlayed
        public bool IsOverlayed
        {
            get { return (bool)GetValue(IsOverlayedProperty); }
            set { SetValue(IsOverlayedProperty, value); }
        }

        public static readonly DependencyProperty IsOverlayedProperty =
            DependencyProperty.Register("IsOverlayed", typeof(bool), typeof(OverlayRadioButton), new UIPropertyMetadata(false));
        #endregion
    }
}
