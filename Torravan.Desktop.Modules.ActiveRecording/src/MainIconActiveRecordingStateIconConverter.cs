using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Torravan.Desktop.Modules.ActiveRecording
{
    [ValueConversion(typeof(int), typeof(ImageSource))]
    public class MainIconActiveRecordingStateIconConverter : IValueConverter
    {
        /// <summary>
        /// Maps 0 to pause, 1 to start and 2 to resume, adding the parameter to the file name. For
        /// example, parameter "Screen" with 1 gives startScreenRecording.png. Any other int uses
        /// the fixed SIP start image. A non-int value returns null, so no image is shown.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            int? param = value as int?;
            var iconImage = new BitmapImage();
            iconImage.BeginInit();
            var para = parameter as string;
            if (param != null)
            {
                switch (param.Value)
                {
                    case 0:
                        // A null parameter is concatenated as an empty string, giving
                        // "pauseRecording.png".
                        iconImage.UriSource = new Uri("/Torravan.Desktop.Modules.ActiveRecording;component/Images/pause"+  para + "Recording.png", UriKind.RelativeOrAbsolute);
                        break;
                    case 1:
                        iconImage.UriSource = new Uri("/Torravan.Desktop.Modules.ActiveRecording;component/Images/start" + para + "Recording.png", UriKind.RelativeOrAbsolute);
                        break;
                    case 2:
                        iconImage.UriSource = new Uri("/Torravan.Desktop.Modules.ActiveRecording;component/Images/resume" + para + "Recording.png", UriKind.RelativeOrAbsolute);
                        break;
                    default:
                        iconImage.UriSource = new Uri("/Torravan.Desktop.Modules.ActiveRecording;component/Images/startSIPRecording.png", UriKind.RelativeOrAbsolute);
                        break;

                }

                iconImage.EndInit();
                return iconImage;
            }
            return null;
        }

        /// <summary>
        /// The conversion is one way only and nothing is converted back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
