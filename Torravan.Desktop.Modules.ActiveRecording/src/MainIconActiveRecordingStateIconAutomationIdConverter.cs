/*
 * Turns an integer recording state into an automation id string for a state icon, putting the
 * string parameter into the id. 0 gives Pause, 1 gives Start and 2 gives Resume. Conversion back
 * always returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.ActiveRecording
{
    [ValueConversion(typeof(int), typeof(string))]
    public class MainIconActiveRecordingStateIconAutomationIdConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // A boxed int unboxes here; null or any other type leaves param null, and the method
            // returns null.
            int? param = value as int?;
            var para = parameter as string;
            if (param != null)
            {
                switch (param.Value)
                {
                    case 0:
                        return string.Format("ActiveRecording.Images.{0}.Pause", para);

                    case 1:
                        return string.Format("ActiveRecording.Images.{0}.Start", para);
                    case 2:
                        return string.Format("ActiveRecording.Images.{0}.Resume", para);

                    // Any other int gives the fixed SIP start id, and the parameter goes unused; 7
                    // with "Screen" still yields ActiveRecording.Images.SIP.Start.
                    default:
                        return string.Format("ActiveRecording.Images.SIP.Start", para);
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
