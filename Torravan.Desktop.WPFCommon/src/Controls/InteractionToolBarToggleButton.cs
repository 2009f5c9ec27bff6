/*
 * Styles a toolbar toggle button from its ButtonStyle property using the same two resource keys as
 * InteractionToolBarButton. Light picks the light key, and every other value picks the dark one.
 * Both the changed callback and OnApplyTemplate hold this mapping, so they must be edited
 * together.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Wrapper class to handle toolbar toggle button styles properly
    /// </summary>
    public class InteractionToolBarToggleButton : ToggleButton
    {
        /// <summary>
        /// Button style DependencyProperty
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty = DependencyProperty.Register(
            "ButtonStyle",
            typeof(ButtonStyle),
            typeof(InteractionToolBarToggleButton),
            // ReSharper disable once UnusedParameters.Local
            new UIPropertyMetadata(ButtonStyle.Dark, (s, e) =>
            {
                var button = s as InteractionToolBarToggleButton;
                if (button != null)
                {
                    var bi = button.ButtonStyle;
                    switch (bi)
                    {
                        case ButtonStyle.Light:
                            // Setting a dynamic resource reference makes the Style follow the
                            // resource found for the key and overwrites any Style set directly on
                            // the toggle button.
                            button.SetResourceReference(StyleProperty, "interactionToolbarLightButtonStyle");
                            break;
                        default:
                            button.SetResourceReference(StyleProperty, "interactionToolbarButtonStyle");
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
            // The changed callback is skipped for the default Dark value, so this call is what
            // styles a toggle button whose ButtonStyle is left unset.
            var bi = ButtonStyle;
            switch (bi)
            {
                case ButtonStyle.Light:
                    SetResourceReference(StyleProperty, "interactionToolbarLightButtonStyle");
                    break;
                default:
                    SetResourceReference(StyleProperty, "interactionToolbarButtonStyle");
                    break;
            }
            base.OnApplyTemplate();
        }
    }
}
