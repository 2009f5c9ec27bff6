/*
 * Converter that shows the media direction icon for an ObjectTC only when it displays recent data,
 * its RecentMediaType is exactly "voice" (case-sensitive), and the VoiceRecentFilter option
 * contains "external", "internal" or "consultation" in any letter case. Every other value,
 * including anything that is not an ObjectTC, gives Collapsed. Example: a filter of ["Internal"]
 * becomes "internal" and gives Visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class VisibilityMediaDirectionIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var obj = value as ObjectTC;

            if (obj != null && obj.ShowRecentData)
            {
                if (obj.RecentMediaType == "voice")
                {
                    string[] anFilter = TeamCommunicatorOptions.Default.VoiceRecentFilter;

                    if (anFilter != null && anFilter.Length > 0)
                    {
                        List<string> lstFilter = new List<string>();

                        foreach (string filter in anFilter)
                        {
                            if (!String.IsNullOrEmpty(filter))
                            {
                                lstFilter.Add(filter.ToLowerInvariant());
                            }
                        }

                        // The return below is the body of this if, even though a blank line
                        // separates them.
                        if (lstFilter.Contains("external") || lstFilter.Contains("internal") || lstFilter.Contains("consultation"))

                            return Visibility.Visible;
                    }
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
