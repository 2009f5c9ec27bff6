/*
 * One-way WPF converter that reads a bool flag from a name-to-bool dictionary, using the converter
 * parameter as the name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using Torravan.Desktop.Modules.OpenMedia.View;

namespace Torravan.Desktop.Modules.OpenMedia
{
    public class IsEnabledFromDico : IValueConverter
    {
        /// <summary>
        /// A value or parameter of the wrong type gives false. A missing key also gives false,
        /// because TryGetValue leaves res false; for example, parameter "Delete" with no such entry
        /// gives false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Dictionary<string, bool>))
                return false;
            if (!(parameter is string))
                return false;
            var dico = value as Dictionary<string, bool>;
            var action = parameter as string;
            bool res = false;
            dico.TryGetValue(action, out res);
            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
