/*
 * Chooses the watermark text for an empty workbin list from two bound values: a "true"/"false"
 * string and an item count. When the count is zero, "true" gives the translated "No Workbins
 * Configured" text and "false" gives "No Available Information". Any other count, string, array
 * length or a null array gives an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Torravan.Desktop.Infrastructure;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Controls.Views.Workbins.CommandAssembler
{
  /// <summary>
  /// Manage label behavior when no items in a workbin
  /// </summary>
  public class NoWorkbinItemsLabelConverter : IMultiValueConverter
  {
    #region IMultiValueConverter Members

    public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // If values[1] is not a boxed int, unboxing it throws. The empty catch swallows that, and
      // the method then returns an empty string.
      try
      {
        if (values != null)
        {
          if (values.Length == 2)
          {

            if (!(values[0] is string))
              return string.Empty;
            string workBinSelected = (string) values[0];
            int nbItems = (int) values[1];
            // The comparison ignores case, so "True" or "TRUE" also match.
            if (string.Compare(workBinSelected, "true", true) == 0 && nbItems == 0)
              return LanguageDictionary.Current.TranslateFormat("Workbins.WorkbinsExplorerView.WaterMarkNoWorkbinsConfigured", "Text", "No Workbins Configured");
            if (string.Compare(workBinSelected, "false", true) == 0 && nbItems == 0)
              return LanguageDictionary.Current.TranslateFormat("Workbins.WorkbinsExplorerView.WaterMarkNoAvailableInformation", "Text", "No Available Information");
           
            return string.Empty;
          }
        }

      }
      catch
      {
      }

      return string.Empty;
    }

    /// <summary>
    /// Returns a single Binding.DoNothing, so target edits never reach the sources.
    /// </summary>
    public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      return new object[] { Binding.DoNothing };
    }

    #endregion
  }
}
