/*
 * Declares helpers for MMS content. Raw MIME bytes are split into images keyed by string and into
 * text, and image bytes become a WPF BitmapSource. Images or files can then be opened or saved.
 */
using System.Collections.Generic;
using System.Text;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Torravan.Desktop.Modules.Contacts.Decoder.Sms
{
    public interface IMmsHelper
    {
        IDictionary<string, byte[]> GetMmsImages(byte[] mimeContent);
        string GetMmsText(byte[] mimeContent);
        BitmapSource GetImageSource(byte[] imageContent);
        void OpenImage(string interactionId, string imageName, byte[] imageContent);
        void SaveImage(string imageName, byte[] imageContent);
        void SaveFile(string imageName, byte[] imageContent);
    }
}
