using System;
using System.Globalization;
using System.Windows.Data;
using Torravan.Desktop.Modules.Contacts.Attributes;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// CustomMultiValueConverter comment
    ///   Values are:
    ///0:	this.AttributeNameField.Selection.FieldName		                // FieldName
    ///1:	string.Format("String{{{0}}}",this.Comparator.Selection.FieldName)  // DataType
    ///2:	ValueField				                // Value
    /// </summary>
    public class CustomMultiValueConverter : IMultiValueConverter
    {
        #region Methods

        /// <summary>
        /// Convert the values
        /// </summary>
        /// <param name="values">Values array [0] fieldname [1] dataType [2] value</param>
        /// <param name="targetType">target type</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>Object string value</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[2] must be the AdvancedSearchContact itself, not a plain value, or null is
            // returned.
            var fieldName = values[0] as string;
            var dataType = values[1] as string;
            var advancedSearch = values[2] as AdvancedSearchContact;

            if (advancedSearch != null)
            {
                if (fieldName != null && dataType != null)
                {
                    // For "Between" the row's ValueField is overwritten with values[2] + " TO " +
                    // values[3], so converting has a side effect on the row. This needs a fourth
                    // value, and Comparator.Selection.FieldName must not be null.
                    if (advancedSearch.Comparator.Selection.FieldName.Equals("Between", StringComparison.InvariantCultureIgnoreCase))
                    {
                        advancedSearch.ValueField = values[2] + " TO " + values[3];
                    }
                    // Both branches return the row's current ValueField; fieldName and dataType
                    // only decide whether the Between rewrite is attempted.
                    return advancedSearch.ValueField;
                }
                else
                {
                    return advancedSearch.ValueField;
                }
            }

            return null;
            
        }

        /// <summary>
        /// ConvertBack not used
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetTypes">targetTypes</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            var val = value as string;

            if (val != null)
            {
                // Splitting on single spaces turns "a TO b" into three parts, and a value
                // containing spaces yields more parts than bindings.
                return val.Split(' ');
            }
            return null;
        }

        #endregion
    }
}
