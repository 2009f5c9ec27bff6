/*
 * Chooses the Style of a toolbar button from its ButtonStyle property. Light maps to one resource
 * key, and Dark or any other value maps to the dark key. The same mapping runs in both the
 * property-changed callback and OnApplyTemplate, so the two must be kept in step when a key
 * changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Wrapper class to handle toolbar button styles properly
    /// </summary>
    public class InteractionToolBarButton : Button
    {
        /// <summary>
        /// Button style DependencyProperty
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty = DependencyProperty.Register(
            "ButtonStyle",
            typeof(ButtonStyle),
            typeof(InteractionToolBarButton),
            // ReSharper disable once UnusedParameters.Local
            new UIPropertyMetadata(ButtonStyle.Dark, (s, e) =>
            {
                var button = s as InteractionToolBarButton;
                if (button != null)
                {
                    var bi = button.ButtonStyle;
                    switch (bi)
                    {
                        case ButtonStyle.Light:
                            // SetResourceReference stores a dynamic resource reference as the
                            // local Style. The button takes the resource found for the key up the
                            // element tree and follows later replacements of it, and any Style
                            // assigned directly on the button is overwritten.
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
            // The changed callback does not run while ButtonStyle keeps its default Dark, so this
            // call is what gives a button whose ButtonStyle is never set its dark style.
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
