/*
 * A WPF converter that decides whether the editor for a CaseData is read-only, starting from the
 * bound visual element. It finds the presenter the same way as
 * UtilsAdvancedCfgCaseData.GetCaseData. It answers true unless neither the enclosing
 * GenericDataView's model nor the CaseData is marked read-only. The parameter "inverse" flips
 * every answer except for a null value, which always gives true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    public class IsCaseDataReadOnly : IValueConverter
    {

        /// <summary>
        /// Convert a value
        /// </summary>
        public object Convert(
          object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isReadOnly = true;
            if (value == null)
            {
                return isReadOnly;
            }

            string valueParameter;

            if ((parameter != null) &&
                (parameter is string))
            {
                valueParameter = parameter as string;
                if (valueParameter != null)
                {
                    // The comparison is case-insensitive through ToLower, so "Inverse" also flips
                    // the result.
                    if (string.Compare(valueParameter.ToLower(), "inverse") == 0)
                    {
                        isReadOnly = false;
                    }
                }
            }

            var element = value as FrameworkElement;
            if (element == null)
            {
                return isReadOnly;
            }

            ContentPresenter parent = element as ContentPresenter;

            if (parent == null)
            {
                var grid = Utils.FindParentByName<Grid>(element, "GridRoot");
                if (grid == null)
                {
                    return isReadOnly;
                }
                element = Utils.FindParent<ContentPresenter>(grid);
            }

            if (element == null)
            {
                return isReadOnly;
            }

            var genericDataView = Utils.FindAncestor<GenericDataView>(element);
            ContentPresenter container = Utils.FindParent<ContentPresenter>(element);
            // A read-only GenericDataView overrides the CaseData's own flag.
            if (genericDataView != null &&
                genericDataView.Model.ReadOnly)
            {
                //do not allow update when GenericDataView is read-only
                return isReadOnly;
            }
            if (container != null &&
                null != container.Content)
            {
                var caseValue = container.Content as Views.Common.CaseDataView.CaseData;
                if (caseValue != null &&
                    !caseValue.ReadOnly)
                {
                    // Example: for an editable CaseData in a writable view, the result is false
                    // with no parameter and true with "inverse".
                    return !isReadOnly;
                }
            }
            return isReadOnly;
        }

        /// <summary>
        /// Convert back
        /// </summary>
        public object ConvertBack(
          object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns true whatever the value.
            return true;
        }
    }
}
