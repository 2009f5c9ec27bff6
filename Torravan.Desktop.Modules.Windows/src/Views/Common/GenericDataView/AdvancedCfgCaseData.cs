/*
 * Reads a per-item setting for a WPF binding. The bound value is a visual element, not data.
 * UtilsAdvancedCfgCaseData.GetCaseData walks up the visual tree to the CaseData shown in an
 * enclosing ContentPresenter. The converter then reads the "string.max-length" entry from that
 * CaseData's AdvancedConfig. Converting back returns the value unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    public class AdvancedCfgCaseData : IValueConverter
    {

        /// <summary>
        /// Convert a value
        /// </summary>
        public object Convert(
          object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null result here means the element has no reachable CaseData, so the original
            // value falls through to the final return.
            CaseData caseData = UtilsAdvancedCfgCaseData.GetCaseData(value);
            if (caseData != null)
            {
                object retVal = null;
                string valueParameter = parameter as string;
                if (!string.IsNullOrEmpty(valueParameter))
                {
                    switch (valueParameter)
                    {
                        // Example: an entry "80" is returned as the int 80, while a non-string or
                        // unparsable entry is returned exactly as stored. With no AdvancedConfig
                        // or no such key, the result is 255.
                        case "string.max-length":
                            if (caseData.AdvancedConfig != null &&
                                caseData.AdvancedConfig.TryGetValue(valueParameter, out retVal))
                            {
                                int val = 0;
                                if (retVal is string && int.TryParse(retVal as string, out val))
                                {
                                    return val;
                                }
                                return retVal;
                            }
                            return 255;
                    }
                }
            }
            // Any other parameter, a missing parameter, or a missing CaseData returns the bound
            // element itself.
            return value;
        }

        /// <summary>
        /// Convert back
        /// </summary>
        public object ConvertBack(
          object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    public static class UtilsAdvancedCfgCaseData
    {
        /// <summary>
        /// Extension method that returns null at every step where the chain breaks. The chain
        /// breaks on a null value, a value that is not a FrameworkElement, a missing GridRoot grid,
        /// or a missing presenter.
        /// </summary>
        public static CaseData GetCaseData(this object obj)
        {
            CaseData retVal = null;
            if (obj == null)
            {
                return retVal;
            }

            FrameworkElement element = obj as FrameworkElement;

            if (element == null)
            {
                return retVal;
            }

            ContentPresenter contentPresenter = element as ContentPresenter;

            if (contentPresenter == null)
            {
                // When the element is not a ContentPresenter, it first asks Utils.FindParentByName
                // for a Grid named "GridRoot". It then uses the ContentPresenter found above that
                // grid.
                Grid grid = Utils.FindParentByName<Grid>(element, "GridRoot");
                if (grid == null)
                {
                    return retVal;
                }
                element = Utils.FindParent<ContentPresenter>(grid);
            }

            if (element == null)
            {
                return retVal;
            }

            // Even when the element is itself a ContentPresenter, the CaseData is read from the
            // next ContentPresenter found above it, not from the element's own Content.
            ContentPresenter container = Utils.FindParent<ContentPresenter>(element);
            if (container != null)
            {
                retVal = container.Content as CaseData;
                if (retVal != null)
                {
                    return retVal;
                }
            }
            return retVal;
        }
    }
}
