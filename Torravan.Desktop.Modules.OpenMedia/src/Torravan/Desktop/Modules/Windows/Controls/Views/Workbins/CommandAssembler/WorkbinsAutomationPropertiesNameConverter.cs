/*
 * Builds an automation name string from two or three bound strings. It joins the first two as
 * "first - second", or uses the second alone when the first is null or empty. Other array lengths,
 * a null array or a value that is not a string give an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Torravan.Desktop.Infrastructure;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Controls.Views.Workbins.CommandAssembler
{
  /// <summary>
  /// Build the automation name of a workbin view from the workbin and directory names
  /// </summary>
  public class WorkbinsAutomationPropertiesNameConverter : IMultiValueConverter
  {
    #region IMultiValueConverter Members

    public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        if (values != null)
        {
          if (values.Length == 3)
          {
            // A cast from a value that is not a string throws. The catch turns that into an empty
            // result, while null values cast without error.
            string workBinName = (string)values[0];
            string directoryName = (string)values[1];
            string customerName = (string)values[2];
            // The format strings only use {0} and {1}, and string.Format ignores the extra
            // arguments, so the third value never appears in the output. For example, ("Inbox",
            // "Dir", "x") gives "Inbox - Dir" and ("", "Dir", "x") gives "Dir".
            if (string.IsNullOrEmpty(workBinName) && string.IsNullOrEmpty(customerName))
              return directoryName;
            if (string.IsNullOrEmpty(workBinName) && !string.IsNullOrEmpty(customerName))
            {
              return string.Format("{0}", directoryName, customerName);
            }
            return string.Format("{0} - {1}", workBinName, directoryName, customerName);
          }
          if (values.Length == 2)
          {
            string workBinName = (string)values[0];
            string directoryName = (string)values[1];
            if (string.IsNullOrEmpty(workBinName)) return directoryName;
            return string.Format("{0} - {1}", workBinName, directoryName);
          }
        }
      }
      catch
      {
      }

      return string.Empty;
    }

    public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      return new object[] { Binding.DoNothing };
    }

    #endregion
  }
}
