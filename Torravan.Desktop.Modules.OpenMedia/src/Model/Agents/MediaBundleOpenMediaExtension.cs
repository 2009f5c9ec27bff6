/*
 * Supplies display and readiness information for the open-media bundle media type. Image lookups
 * read the localization entry "Channel.OpenMedia.Bundle.{Identity}". GetMediaBitmapImage loads the
 * configured ImageUrl, or a packaged work-item image when none is usable.
 * GetMediaImageDefinitionKey returns that entry's key, or a shared default key. IsAutoReady asks
 * the extension registered for each child's type and returns true as soon as one child is
 * auto-ready.
 */
using System;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    using System.Windows;
    using System.Windows.Media.Imaging;
    using Torravan.Desktop.WPFCommon;
    using Tomers.WPF.Localization;

    class MediaBundleOpenMediaExtension : MediaBundleExtension, IMediaExtension
    {
        /// <summary>
        /// This format yields the same key the bundle uses for its Name; for example, Identity
        /// "Chat" gives "Channel.OpenMedia.Bundle.Chat".
        /// </summary>
        internal const string DictionaryInformationFormat = "Channel.OpenMedia.Bundle.{0}";

        public MediaBundleOpenMediaExtension(IUnityContainer container, ILogger log)
            : base(container)
        {
            this.log = log.CreateChildLogger("MediaBundleOpenMediaExtension");
        }

        public override DataTemplate MediaDataDataTemplate
        {
            get
            {
                // No data template is supplied for this media type.
                return null;                
            }
        }

        public override string Type
        {
            get { return "MediaBundleOpenMedia"; }
        }

        public bool IsNeedToComfirmeLoginInformation
        {
            get { return false; }
        }

        public override BitmapImage GetMediaBitmapImage(IMedia media)
        {
            // Only concrete MediaBundleOpenMedia instances are handled; any other media, and null,
            // produce a null image.
            var mediaBundle = media as MediaBundleOpenMedia;
            if (mediaBundle == null)
            {
                return null;
            }

            var defautltURL = LanguageDictionary.Current.Translate<string>(string.Format(DictionaryInformationFormat, mediaBundle.Identity), "ImageUrl");

            BitmapImage image = null;

            if (!string.IsNullOrEmpty(defautltURL))
            {
                try
                {
                    // A malformed configured URL is logged to the console here and replaced by
                    // the default below.
                    image = new BitmapImage(new Uri(defautltURL));
                }
                catch (Exception e)
                {
                    Console.WriteLine(string.Format("GetMediaBitmapImage {0},Exception {1}", media.LogSet, e.StackTrace));
                    defautltURL = null;
                }
            }

            // Evaluate image by default
            if (string.IsNullOrEmpty(defautltURL))
            {
                defautltURL = "pack://application:,,,/Torravan.Desktop.WPFCommon;component/Images/Media/workitem.png";
            }

            // The image is built again from the final URL, configured or default, so the instance
            // created inside the try is replaced.
            image = new BitmapImage(new Uri(defautltURL));

            if (image != null && image.CanFreeze)
            {
                // Freezing makes the bitmap read-only so WPF can share it across threads.
                image.Freeze();
            }

            return image;
        }

        public override string GetMediaImageDefinitionKey(IMedia media)
        {
            var mediaBundle = media as MediaBundleOpenMedia;
            if (mediaBundle == null)
            {
                return null;
            }

            var url = LanguageDictionary.Current.Translate<string>(string.Format(DictionaryInformationFormat, mediaBundle.Identity), "ImageUrl");
            var key = LanguageDictionary.Current.Translate<string>(string.Format(DictionaryInformationFormat, mediaBundle.Identity), "ResourceKey");

            // A configured ImageUrl or ResourceKey under the bundle's entry makes that entry the
            // key; with neither, the shared default work-item key is returned.
            if (!string.IsNullOrEmpty(url) || !string.IsNullOrEmpty(key))
            {
                return string.Format(DictionaryInformationFormat, mediaBundle.Identity);
            }
            return "Channel.OpenMedia.WorkItem.Image.Default";
        }

        public override bool IsAutoReady(IMedia media)
        {
            var bundle = media as IMediaBundle;
            // Each child's extension is resolved from the container using the child's Type as the
            // registration name; an empty bundle returns false.
            foreach (var m in bundle.Medias)
            {
                // return true if any media requires to perform Auto
                if (container.Resolve<IMediaExtension>(m.Type).IsAutoReady(m))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
