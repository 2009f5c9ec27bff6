/*
 * Picks the Style of a toolbar combobox from its ButtonStyle property. Light selects the light
 * combobox key, and Dark or any other value selects the dark one. The mapping appears in both the
 * changed callback and OnApplyTemplate, and both copies must change together.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Wrapper class to handle toolbar combobox styles properly
    /// </summary>
    public class InteractionToolBarComboBox : ComboBox
    {
        /// <summary>
        /// Button style DependencyProperty
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty = DependencyProperty.Register(
            "ButtonStyle",
            typeof (ButtonStyle),
            typeof (InteractionToolBarComboBox),
            // ReSharper disable once UnusedParameters.Local
            new UIPropertyMetadata(ButtonStyle.Dark, (s, e) =>
            {
                var button = s as InteractionToolBarComboBox;
                if (button != null)
                {
                    var bi = button.ButtonStyle;
                    switch (bi)
                    {
                        case ButtonStyle.Light:
                            // As a dynamic resource reference, the Style is looked up by key in
                            // the surrounding resources and replaces any Style set directly on the
                            // combobox.
                            button.SetResourceReference(StyleProperty, "interactionToolbarLightComboBoxStyle");
                            break;
                        default:
                            button.SetResourceReference(StyleProperty, "interactionToolbarComboBoxStyle");
                            break;
                    }
                }
            }));

        /// <summary>
        /// Gets or sets button style as ButtonStyle
        /// </summary>
        public ButtonStyle ButtonStyle
        {
            get { return (ButtonStyle) GetValue(ButtonStyleProperty); }
            set { SetValue(ButtonStyleProperty, value); }
        }

        /// <summary>
        /// Applies the template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Needed because the changed callback never fires for the default Dark value, so an
            // untouched combobox gets its style only here.
            var bi = ButtonStyle;
            switch (bi)
            {
                case ButtonStyle.Light:
                    SetResourceReference(StyleProperty, "interactionToolbarLightComboBoxStyle");
                    break;
                default:
                    SetResourceReference(StyleProperty, "interactionToolbarComboBoxStyle");
                    break;
            }
            base.OnApplyTemplate();
        }
    }
}
