using System.Windows;
using System.Windows.Controls;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Base class for interaction case views
    /// </summary>
    public class InteractionBarCaseViewBase : UserControl
    {
        /// <summary>
        /// Is Flashed DependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsFlashedProperty = DependencyProperty.Register(
            "IsFlashed",
            typeof (bool),
            typeof (InteractionBarCaseViewBase),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Is Alarmed DependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsAlarmedProperty = DependencyProperty.Register(
            "IsAlarmed",
            typeof (bool),
            typeof (InteractionBarCaseViewBase),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Gets or sets a flag indicating that the case is flashed
        /// </summary>
        public bool IsFlashed
        {
            // Plain dependency property with no callback; styles or triggers must react to it,
            // because this class does not.
            get { return (bool) GetValue(IsFlashedProperty); }
            set { SetValue(IsFlashedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a flag indicating that the case is alarmed
        /// </summary>
        public bool IsAlarmed
        {
            // Defaults to false, like IsFlashed; setting it has no side effect in this class.
            get { return (bool) GetValue(IsAlarmedProperty); }
            set { SetValue(IsAlarmedProperty, value); }
        }
    }
}
