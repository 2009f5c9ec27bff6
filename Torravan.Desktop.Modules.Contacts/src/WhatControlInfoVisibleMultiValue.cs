using System;
using System.Windows.Data;
using Torravan.Desktop.Modules.Contacts.ContactInformation;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// TypeControlVisibleInformation Enumeration
    /// </summary>
    public enum TypeControlVisibleInInformation
    {
        TextBox,
        ComboBox,
        TextBlock,
        None,
    }


    /// <summary>
    /// Convert the ContactInformation in DisplayableValueWithDisplayableDetails to Type Control to Affiche
    /// Multi Values Converter
    /// 1 IsEditable
    /// 2 The ListChoise
    /// 3 IsEditableWithDelay
    /// 4 Has ListChoice
    /// 5 ListChoice Count >0
    /// 6 IsObstructed
    /// </summary>
    public class WhatControlInfoVisibleMultiValue : IMultiValueConverter
    {
        /// <summary>
        /// Converter
        /// </summary>
        /// <param name="values">values</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>object</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // When too few values are bound, parameter "0" or "1" selects a read-only TextBlock.
            // parameter must not be null here, since ToString is called on it.
            if (values == null || values.Length < 2)
            {
                if (parameter.ToString() == "0")
                {
                    return TypeControlVisibleInInformation.TextBlock;
                }
            }
            if (values == null || values.Length < 3)
            {
                if (parameter.ToString() == "1")
                {
                    return TypeControlVisibleInInformation.TextBlock;
                }
            }
            // A missing or non-boolean values[0] always gives a TextBlock, whatever the parameter.
            if (values[0] == null || !(values[0] is Boolean))
            {
                return TypeControlVisibleInInformation.TextBlock;
            }

            // With parameter "1", a false values[2] hides the control entirely by returning None.
            // Reaching this line with parameter "1" needs at least three values, or the index
            // throws.
            if (parameter.ToString() == "1" && values[2] is Boolean)
            {

                if (!(Boolean)values[2])
                {
                    return TypeControlVisibleInInformation.None;
                }

            }

            var isEditable = (Boolean)values[0];
            var listChoiceContact = values[1] as ISelectorListString;

            // The four combinations of values[0] and a selector list map as follows: true without
            // a list gives TextBox, true with a list gives ComboBox, false without a list gives
            // TextBlock, false with a list gives ComboBox. A list therefore always means a ComboBox.
            if (isEditable && listChoiceContact == null)
            {
                return TypeControlVisibleInInformation.TextBox;
            }
            if (isEditable && listChoiceContact != null)
            {
                return TypeControlVisibleInInformation.ComboBox;
            }
            if (!isEditable && listChoiceContact == null)
            {
                return TypeControlVisibleInInformation.TextBlock;
            }
            return TypeControlVisibleInInformation.ComboBox;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
