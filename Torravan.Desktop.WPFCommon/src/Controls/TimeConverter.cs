/*
 * One-way converter that shows any bound value as its ToString text; ConvertBack throws
 * NotImplementedException.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Torravan.Desktop.WPFCommon.Controls
{
    public class TimeConverter : IValueConverter
    {
        public int Units { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws NullReferenceException here instead of returning an empty
            // result.
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
