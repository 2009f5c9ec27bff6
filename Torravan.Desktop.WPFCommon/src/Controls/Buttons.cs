using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Button whose click opens its context menu on it.
    /// </summary>
    public class DropDownButton : Button
    {
        protected override void OnClick()
        {
            base.OnClick();
            OpenContextMenu(this);
        }

        internal static bool OpenContextMenu(Button button)
        {
            if (button.ContextMenu == null || !button.ContextMenu.HasItems) return false;
            button.ContextMenu.PlacementTarget = button;
            if (button is SplitButton) button.ContextMenu.Placement = ((SplitButton)button).Placement;
            button.ContextMenu.IsOpen = true;
            return true;
        }
    }

    /// <summary>
    /// Button raising Click, whose PART_DropDown (in its style) opens its context menu on it.
    /// </summary>
    [TemplatePart(Name = "PART_DropDown", Type = typeof(ButtonBase))]
    public class SplitButton : Button
    {
        /// <summary>
        /// Where the context menu opens.
        /// </summary>
        public PlacementMode Placement { get; set; } = PlacementMode.Bottom;

        public static readonly DependencyProperty FilterIconActivatedProperty =
            DependencyProperty.Register("FilterIconActivated", typeof(bool), typeof(SplitButton), new UIPropertyMetadata(false));

        /// <summary>
        /// Whether the button's style shows its "filter on" icon.
        /// </summary>
        public bool FilterIconActivated
        {
            get { return (bool)GetValue(FilterIconActivatedProperty); }
            set { SetValue(FilterIconActivatedProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ButtonBase dropDown = Template.FindName("PART_DropDown", this) as ButtonBase;
            if (dropDown != null)
            {
                dropDown.Click += (sender, e) => e.Handled = DropDownButton.OpenContextMenu(this);
            }
        }
    }

    public class RichTextBoxEx : RichTextBox
    {
    }

    public delegate void TimeSelectedChangedEventHandler(object sender, TimeSelectedChangedRoutedEventArgs e);

    /// <summary>
    /// Carries a picker's previous and newly selected times.
    /// </summary>
    public class TimeSelectedChangedRoutedEventArgs : RoutedEventArgs
    {
        public TimeSelectedChangedRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }

        public System.TimeSpan NewTime { get; set; }
        public System.TimeSpan OldTime { get; set; }
    }
}

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Drop-down button whose style can make it flash while IsFlashed is set.
    /// </summary>
    public class DropDownFlashButton : DropDownButton
    {
        public static readonly DependencyProperty IsFlashedProperty =
            DependencyProperty.Register("IsFlashed", typeof(bool), typeof(DropDownFlashButton), new UIPropertyMetadata(false));

        public bool IsFlashed
        {
            get { return (bool)GetValue(IsFlashedProperty); }
            set { SetValue(IsFlashedProperty, value); }
        }
    }

    public class IWMenuItem : MenuItem
    {
    }
}
