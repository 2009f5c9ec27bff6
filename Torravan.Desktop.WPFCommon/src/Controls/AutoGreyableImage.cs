using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Media.Imaging;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// This class allows an image to show a greyscale version of itself
    /// when IsEnabled=False and its original version when IsEnabled=True.
    /// </summary>
    public class AutoGreyableImage : System.Windows.Controls.Image
    {
        /// <summary>
        /// Overrides IsEnabled metadata for this type only, keeping the default true, so the image
        /// swaps on each change. Greying happens only on a change, so a Source set while already
        /// disabled stays in colour.
        /// </summary>
        static AutoGreyableImage()
        {
            // Register requestors for IsEnabled dependency properties
            UIElement.IsEnabledProperty.OverrideMetadata(typeof(AutoGreyableImage),
                new FrameworkPropertyMetadata(true, new PropertyChangedCallback(OnAutoGreyScaleImageIsEnabledPropertyChanged)));
        }

        private static void OnAutoGreyScaleImageIsEnabledPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            try
            {
                AutoGreyableImage img = source as AutoGreyableImage;
                bool enabled = Convert.ToBoolean(args.NewValue);
                // Disabling rebuilds a BitmapImage from Source.ToString(), so the source must
                // print as a loadable URI. The opacity mask built from that bitmap restores the
                // transparency lost by Gray32Float.
                if (img != null && img.Source != null)
                {
                    if (!enabled)
                    {
                        //Create Image. Only local uri supported!
                        BitmapImage src = new BitmapImage(new Uri(img.Source.ToString()));
                        //create the conversion from your image source to Gray32Float
                        img.Source = new FormatConvertedBitmap(src, System.Windows.Media.PixelFormats.Gray32Float, null, 0);
                        //Create Opacity Mask for Greyscale Image as FormatConvertedBitmap does not keep opacity information,
                        img.OpacityMask = new ImageBrush(src);
                    }
                    else
                    {
                        // Re-enabling unwraps the greyed FormatConvertedBitmap, if still present, to
                        // the rebuilt BitmapImage, not the object first assigned.
                        FormatConvertedBitmap grey = img.Source as FormatConvertedBitmap;
                        if (grey != null)
                            img.Source = grey.Source;
                        img.OpacityMask = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an unloadable URI, is only written to debug output; nothing
                // is rethrown.
                Debug.WriteLine(ex.Message);
            }
        }
    }
}
