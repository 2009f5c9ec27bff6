/*
 * Shows a localized favorite icon whose image is chosen from the text in Source, and collapses the
 * whole control when no image is found. Each time Source changes, or the language context reports
 * a change while the control is loaded, Source is used as a key into the current language
 * dictionary. A resource key is looked up first, and an image path only if the resource key is
 * empty. The result is passed to the inner MagicImageFavorite. On each load the size taken on the
 * first load is scaled by the shared image size ratio.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Infrastructure.ImageSize;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamCommunicator.Magic
{
    public partial class MagicFavorite : UserControl
    {
        #region Public properties
        /// <summary>
        /// Width and Height captured on the first load only, so later loads scale from the original
        /// size and not from an already scaled one.
        /// </summary>
        private double initialWidth;
        private double initialHeight;

        public static readonly DependencyProperty MagicModeProperty = DependencyProperty.Register(
            "MagicMode",
            typeof(MagicMode),
            typeof(MagicFavorite),
            new UIPropertyMetadata(MagicMode.BindingForeground));
        public MagicMode MagicMode
        {
            get { return (MagicMode)GetValue(MagicModeProperty); }
            set { SetValue(MagicModeProperty, value); }
        }
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source",
            typeof(string),
            typeof(MagicFavorite),
            new UIPropertyMetadata(null, (sender, e) =>
            {
                // The callback is static, so the control is taken from sender. The same lookup is
                // repeated in Instance_PropertyChanged for language changes.
                var magicFavorite = sender as MagicFavorite;
                if (magicFavorite != null)
                {
                    if (!string.IsNullOrEmpty(magicFavorite.Source))
                    {
                        string source = null;
                        // The resource key wins: when it is found, source stays null, and null is
                        // then written to the inner image's Source.
                        var resourceKey = LanguageDictionary.Current.Translate<string>(magicFavorite.Source, MagicImage.ResourceKeyProperty.Name);
                        if (string.IsNullOrEmpty(resourceKey))
                            source = LanguageDictionary.Current.Translate<string>(magicFavorite.Source, MagicImage.SourceProperty.Name);
                        // Visible when either lookup gave text; an empty or null Source falls
                        // through to Collapsed below.
                        if (!string.IsNullOrEmpty(source) || !string.IsNullOrEmpty(resourceKey))
                        {
                            magicFavorite.Visibility = Visibility.Visible;
                            // Each value is written only when it differs from what the inner image
                            // already holds.
                            if (magicFavorite.MagicImageFavorite.Source != source)
                                magicFavorite.MagicImageFavorite.Source = source;
                            if (magicFavorite.MagicImageFavorite.ResourceKey != resourceKey)
                                magicFavorite.MagicImageFavorite.ResourceKey = resourceKey;
                            return;
                        }
                    }
                    // Reached when Source is empty or neither translation exists, so the control
                    // takes no layout space.
                    magicFavorite.Visibility = Visibility.Collapsed;
                }
            }));

        public string Source
        {
            get { return (string) GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
        #endregion Public properties

        #region Constructor
        public MagicFavorite()
        {
            InitializeComponent();
        }
        #endregion Constructor
        #region Handle events
        /// <summary>
        /// Set to false on the first Loaded so the captured size is never overwritten.
        /// </summary>
        bool first = true;
        #region Loaded, Unloaded
        /// <summary>
        /// Removes the language subscription added in Loaded, so a control that is not in the tree
        /// no longer receives the static context's events.
        /// </summary>
        private void MyMagicCorporate_Unloaded(object sender, RoutedEventArgs e)
        {
            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        private void MyMagicCorporate_Loaded(object sender, RoutedEventArgs e)
        {
            if (first == true)
            {
                initialWidth = Width;
                initialHeight = Height;
                first = false;
            }

            // The image size manager is resolved from the shared container on every load, so a
            // ratio changed between loads is picked up.
            var imageSizeManager = ContainerAccessPoint.Container.Resolve<IImageSizeManager>();
            double ratio = ContainerAccessPoint.Container.Resolve<IImageSizeManager>().CurrentImageSizeRatio;
            // Only ratios above 1 resize: with initialWidth 20 and ratio 1.5, Width becomes 30. A
            // ratio of 1 or less leaves the current size as it is.
            if (imageSizeManager.CurrentImageSizeRatio > 1)
            {
                Width = initialWidth * ratio;
                Height = initialHeight * ratio;
            }
                // The subscription is added on every Loaded and removed on every Unloaded, so each
                // load/unload pair adds one handler and takes it away again.
                Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
        }
        /// <summary>
        /// Repeats the Source lookup when the language changes, but assigns both inner image values
        /// without comparing them first.
        /// </summary>
        private void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(Source))
            {
                string source = null;
                var resourceKey = LanguageDictionary.Current.Translate<string>(Source, MagicImage.ResourceKeyProperty.Name);
                if (string.IsNullOrEmpty(resourceKey))
                    source = LanguageDictionary.Current.Translate<string>(Source, MagicImage.SourceProperty.Name);
                if (!string.IsNullOrEmpty(source) || !string.IsNullOrEmpty(resourceKey))
                {
                    Visibility = Visibility.Visible;
                    MagicImageFavorite.Source = source;
                    MagicImageFavorite.ResourceKey = resourceKey;
                    return;
                }
            }
            Visibility = Visibility.Collapsed;
        }
        #endregion Loaded, Unloaded
        #endregion Handle events
    }
}
