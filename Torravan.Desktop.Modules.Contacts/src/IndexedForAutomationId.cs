/*
 * Builds a UI automation id for a control inside a list of advanced search rows by appending the
 * row's zero-based position to a prefix passed as the converter parameter. It walks up the visual
 * tree from the control to its ContentPresenter, then to the enclosing ItemsControl. It then
 * counts items until it reaches the one shown by that presenter. When more than three values are
 * bound, the third and fourth are placed between the prefix and the index. If the row cannot be
 * located, it returns the fixed id "Criteria_indexUnknow".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Converter used to Indexed the control fot the automation
    /// </summary>
    /// <!-- =============================================================== -->
    public class IndexedForAutomationId : IMultiValueConverter 
    {
        #region Methods

        /// <summary>
        /// Convert with the introduction of the index brother
        /// </summary>
        /// <param name="values">Values[0] The control [1] The parent . . .</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Parameter used automation_id</param>
        /// <param name="culture">Culture</param>
        /// <returns>AutomationId with index added</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var valueFirst = values[0];
            var paramString = parameter as string;
            var indexSelected = 0;

            var elementFirst = valueFirst as FrameworkElement;
            if (elementFirst != null)
            {
                var presenter = WPFCommon.Utils.FindParent<ContentPresenter>(elementFirst);
                // The control's DataContext must be the search row itself, because it is matched
                // against the list items by reference.
                var advancedContact = elementFirst.DataContext as AdvancedSearchContact;
                if (advancedContact == null)
                {
                    return "Criteria_indexUnknow";
                }

                if (presenter != null)
                {
                    var itemsControl = WPFCommon.Utils.FindParent<ItemsControl>(presenter);
                    if (itemsControl != null)
                    {
                        // Each item is cast to AdvancedSearchContact, so the list must hold only
                        // those rows. indexSelected counts the items passed before the match.
                        foreach (AdvancedSearchContact ele in itemsControl.Items)
                        {
                            if (ele == presenter.Content)
                            {
                                //parameter type
                                if(values.Length > 3)
                                {
                                    bool eletext = ele.NameField.Selection.FieldName == advancedContact.NameField.Selection.FieldName; 
                                    if (ele == advancedContact)
                                    {
                                        
                                        // Example: parameter "Criteria_", values[2] "Name",
                                        // values[3] null, third row gives "Criteria_Name..2"; null
                                        // extras become empty text.
                                        return paramString + string.Format("{0}.{1}.", values[2] != null ? values[2] : "", values[3] != null ? values[3] : "") + indexSelected;
                                    }                                    
                                    
                                }
                                //no parameter type
                                if (ele == advancedContact)
                                {
                                    // A match reaches this point only when three or fewer values
                                    // are bound, so the first row gives, for example,
                                    // "Criteria_0".
                                    return paramString + indexSelected;
                                }
                            }
                            indexSelected++;
                        }
                    }
                }
            }
            // Reached when the control is not a FrameworkElement, has no ContentPresenter or
            // ItemsControl ancestor, or no item equals both the presenter content and the
            // DataContext.
            return "Criteria_indexUnknow";
        }

        /// <summary>
        /// Do not use
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetTypes">targetTypes</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>object params</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
}
