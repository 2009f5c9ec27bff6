/*
 * Gives a toolbar split button a light or dark style from its ButtonStyle property, using the keys
 * SplitButtonHorisontalLight and SplitButtonHorisontalDark. Anything other than Light falls to the
 * dark key. The same switch is written in the changed callback and in OnApplyTemplate, and both
 * must stay identical.
 */
using System.Windows;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Wrapper class to handle toolbar splitbutton styles properly
    /// </summary>
    public class InteractionToolBarSplitButton : SplitButton
    {
        /// <summary>
        /// Button style DependencyProperty
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty = DependencyProperty.Register(
            "ButtonStyle",
            typeof(ButtonStyle),
            typeof(InteractionToolBarSplitButton),
            // ReSharper disable once UnusedParameters.Local
            new UIPropertyMetadata(ButtonStyle.Dark, (s, e) =>
            {
                var button = s as InteractionToolBarSplitButton;
                if (button != null)
                {
                    var bi = button.ButtonStyle;
                    switch (bi)
                    {
                        case ButtonStyle.Light:
                            // The key is set as a dynamic resource reference, so the Style follows
                            // the resource found for it and replaces any directly assigned Style.
                            button.SetResourceReference(StyleProperty, "SplitButtonHorisontalLight");
                            break;
                        default:
                            button.SetResourceReference(StyleProperty, "SplitButtonHorisontalDark");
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
            // Because the changed callback is not raised for the default Dark value, this is where
            // a split button with no ButtonStyle set receives its style.
            var bi = ButtonStyle;
            switch (bi)
            {
                case ButtonStyle.Light:
                    SetResourceReference(StyleProperty, "SplitButtonHorisontalLight");
                    break;
                default:
                    SetResourceReference(StyleProperty, "SplitButtonHorisontalDark");
                    break;
            }
            base.OnApplyTemplate();
        }
    }
}
