/*
 * Gives a toolbar dropdown button one of two split-button styles from its ButtonStyle property.
 * Light maps to vistaSplitButtonStyle, and every other value maps to vistaSplitButtonStyleDark.
 * The callback and OnApplyTemplate repeat the same mapping, so a changed key must be edited in
 * both.
 */
using System.Windows;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Wrapper class to handle toolbar dropdownbutton styles properly
    /// </summary>
    public class InteractionToolBarDropDownButton : DropDownButton
    {
        /// <summary>
        /// Button style DependencyProperty
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty = DependencyProperty.Register(
            "ButtonStyle",
            typeof(ButtonStyle),
            typeof(InteractionToolBarDropDownButton),
            // ReSharper disable once UnusedParameters.Local
            new UIPropertyMetadata(ButtonStyle.Dark, (s, e) =>
            {
                var button = s as InteractionToolBarDropDownButton;
                if (button != null)
                {
                    var bi = button.ButtonStyle;
                    switch (bi)
                    {
                        case ButtonStyle.Light:
                            // Stored as a dynamic resource reference, this local Style follows the
                            // resource found for the key and overrides any Style given directly to
                            // the control.
                            button.SetResourceReference(StyleProperty, "vistaSplitButtonStyle");
                            break;
                        default:
                            button.SetResourceReference(StyleProperty, "vistaSplitButtonStyleDark");
                            break;
                    }
                }
            }));

        /// <summary>
        /// Gets or sets button style as ButtonStyle
        /// </summary>
        public ButtonStyle ButtonStyle
        {
            get { return (ButtonStyle)GetValue(ButtonStyleProperty); }
            set { SetValue(ButtonStyleProperty, value); }
        }


        /// <summary>
        /// Applies the template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Covers the default Dark value, for which the changed callback never runs, so the
            // dark style is applied even when ButtonStyle is never set.
            var bi = ButtonStyle;
            switch (bi)
            {
                case ButtonStyle.Light:
                    SetResourceReference(StyleProperty, "vistaSplitButtonStyle");
                    break;
                default:
                    SetResourceReference(StyleProperty, "vistaSplitButtonStyleDark");
                    break;
            }
            base.OnApplyTemplate();
        }
    }
}
