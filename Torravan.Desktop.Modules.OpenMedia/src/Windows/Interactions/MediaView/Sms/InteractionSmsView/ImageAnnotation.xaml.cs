/*
 * Plain settable data holder for one image, carrying both a WPF bitmap for display and its raw
 * bytes; nothing in the class keeps the two in step.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView
{
    public class ImageItem
    {
        public System.Windows.Media.Imaging.BitmapSource BitmapImageSource { get; set; }
        
        public string Name { get; set; }

        public bool CanSave { get; set; }

        public byte[] ImageContent { get; set; }
    }
}
