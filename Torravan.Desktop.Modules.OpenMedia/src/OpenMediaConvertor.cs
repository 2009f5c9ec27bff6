using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Windows;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Presentation.Commands;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;
using Torravan.Desktop.Modules.Core.DisplayFormat;

namespace Torravan.Desktop.Modules.OpenMedia
{
    /// <summary>
    /// The target is declared as String, but Convert returns a DateTime on success and null when
    /// the attribute is empty.
    /// </summary>
    [ValueConversion(typeof(IItemWorkbins), typeof(String))]
    public class WorkbinDateInteractionPropertyAccessor : IValueConverter
    {
        /// <summary>
        /// Retrieve data date from value according parameter
        /// </summary>
        /// <param name="value">SendInteraction object</param>
        /// <param name="targetType">The type of data displayed in UI</param>
        /// <param name="parameter">ColumsName(to find format id) of the value in WorkbinsView.xaml</param>
        /// <param name="culture">Cultrue info</param>
        /// <returns>Return string or object data type</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // When the value is not a workbin item, the parameter text itself is shown, which lets
            // a header or placeholder pass through unchanged.
            if (value is IItemWorkbins == false)
                return parameter as string;

            string strParam = parameter as string;
            // Without an attribute name there is nothing to look up, so the cell shows an empty
            // string.
            if (strParam == null)
                return "";

            IItemWorkbins sendInteraction = value as IItemWorkbins;
            // The parameter is used as the name of the interaction attribute that holds the date.
            string dateValue = sendInteraction.GetInteractionAttribute(strParam);
            // DateTime.TryParse uses the current thread culture; text it cannot parse is shown as
            // an empty cell, the same as a missing attribute.
            DateTime parsedDate;
            if (string.IsNullOrEmpty(dateValue) == false && DateTime.TryParse(dateValue, out parsedDate))
                return parsedDate.ToLocalTime();
            else
                return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter,System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }

    /// <summary>
    /// Calculation the extra space value that the <see cref="Torravan.Desktop.Modules.Windows.TextBoxWindow.txtContent"/> can grow up in height,
    /// this help us to keep the target with min height that it can show all of the rows which in it.
    /// </summary>
    public class ConvertExtremValue2 : IMultiValueConverter
    {
        /// <summary>
        /// 
        /// If <paramref name="parameter"/> is double string then extrem value will +(plus) or -(subtraction) the parameter.
        /// 
        /// </summary>
        /// <param name="values">Objects:
        /// 0.<see cref="System.Windows.Controls.RowDefinition"/> the target textbox belongs to that RowDefinition object
        /// , that RowDefinition object must will belongs to a grid and that grid must have a ScrollViewer.HorizontalScrollBarVisibility is Auto
        ///
        /// 1..n <see cref="System.Windows.Controls.RowDefinition"/> others RowDefinition that in the grid above that included the row of  target textbox
        ///
        /// </param>
        /// <param name="parameter">
        /// Double string value
        /// </param>
        /// <returns>
        /// The extrem value
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If the parameter is missing or does not parse, TryParse leaves the offset at 0, so
            // no adjustment is applied.
            double extraValue = 0.0d;
            if (parameter != null && parameter is string)
            {
                double.TryParse(parameter as string, out extraValue);
            }

            double extremValue = 0.0d;
            int length = values.Length;

            for (int i = 0; i < length; i++)
            {
                if (values[i] != null)
                {
                    RowDefinition rowDef = values[i] as RowDefinition;
                    if (rowDef != null)
                    {
                        // A nonzero MinHeight takes priority over the rendered height. For
                        // example, rows with MinHeight 20 and 30 plus an auto row rendered at 15,
                        // with parameter "-5", give 20 + 30 + 15 - 5 = 60.
                        if (rowDef.MinHeight != 0)
                        {
                            extremValue += rowDef.MinHeight;
                        }
                        else
                        {
                            // For rows with no MinHeight, only auto and star rows add their
                            // ActualHeight. Fixed pixel rows add nothing.
                            if (rowDef.Height.IsAuto)
                            {
                                extremValue += (double)rowDef.ActualHeight;
                            }
                            else if (rowDef.Height.IsStar)
                            {
                                extremValue += (double)rowDef.ActualHeight;
                            }
                        }
                    }
                }
            }

            // A negative parameter subtracts from the total, and with no rows the result is just
            // the offset.
            return extremValue + extraValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing leaves the source row definitions untouched when the binding is
            // pushed back.
            return new Object[] { Binding.DoNothing };
        }
    }
}
