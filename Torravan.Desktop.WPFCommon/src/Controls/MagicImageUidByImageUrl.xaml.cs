/*
 * Shows a localized image by URL. Source is a key into LanguageDictionary whose "ResourceKey" or
 * "ImageUrl" translation is passed to the inner MagicImageid element. Unlike the plain variant,
 * the inner image is set to Hidden whenever no usable translation exists, and Visible again once
 * one does. The lookup runs on Source change, on every Loaded and on each LanguageContext
 * PropertyChanged. On first load the control records its size and copies its automation id and
 * name to the inner image. It scales that size by the IImageSizeManager ratio when the ratio
 * exceeds 1.
 */
using System.Windows;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ImageSize;
using Tomers.WPF.Localization;
using System.ComponentModel;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;

namespace Torravan.Desktop.WPFCommon.Controls
{
	/// <summary>
	/// Interaction logic for MagicImageUidByImageUrl.xaml
	/// </summary>
	public partial class MagicImageUidByImageUrl : ContentControl
	{
		public MagicImageUidByImageUrl()
		{
            this.InitializeComponent();
		}

        public static readonly DependencyProperty MagicModeProperty
            = DependencyProperty.Register("MagicMode",
                typeof(MagicMode), typeof(MagicImageUidByImageUrl),
                new UIPropertyMetadata(Torravan.Desktop.WPFCommon.Controls.MagicMode.BindingForeground));

        public MagicMode MagicMode
        {
            get { return (MagicMode)GetValue(MagicModeProperty); }
            set { SetValue(MagicModeProperty, value); }
        }

        public static readonly DependencyProperty StretchProperty =
            DependencyProperty.Register("Stretch", typeof(Stretch), typeof(MagicImageUidByImageUrl), new UIPropertyMetadata(Stretch.None));
        public Stretch Stretch
        {
            get { return (Stretch)GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }

        /// <summary>
        /// Applies the translation immediately when Source changes, toggling the inner image's
        /// visibility along with its values.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(
            "Source", typeof(string), typeof(MagicImageUidByImageUrl),
                new UIPropertyMetadata(null, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e)
                {
                    MagicImageUidByImageUrl magicBox = sender as MagicImageUidByImageUrl;
                    if (magicBox != null)
                    {
                        // A null or empty Source hides the inner image. Hidden still reserves its
                        // layout space, unlike Collapsed.
                        if (!string.IsNullOrEmpty(magicBox.Source))
                        {
                            string imageUrl = null;
                            string resourceKey = LanguageDictionary.Current.Translate<string>(magicBox.Source, "ResourceKey");
                            // ResourceKey wins. "ImageUrl" is only translated when no resource key
                            // exists, so the inner Source becomes null whenever a key is used.
                            if (string.IsNullOrEmpty(resourceKey))
                            {
                                imageUrl = LanguageDictionary.Current.Translate<string>(magicBox.Source, "ImageUrl");
                            }

                            // At least one of the two translations must be non-empty for the image
                            // to be shown.
                            if (!string.IsNullOrEmpty(imageUrl) || !string.IsNullOrEmpty(resourceKey))
                            {
                                magicBox.MagicImageid.Visibility = Visibility.Visible;
                                // Assigned only when different, so unchanged values are not pushed
                                // to the inner element again.
                                if (magicBox.MagicImageid.Source != imageUrl)
                                {
                                    magicBox.MagicImageid.Source = imageUrl;
                                }
                                if (magicBox.MagicImageid.ResourceKey != resourceKey)
                                {
                                    magicBox.MagicImageid.ResourceKey = resourceKey;
                                }
                            }
                            else
                            {
                                // The key had neither translation, so the image is hidden while
                                // its old Source and ResourceKey stay in place.
                                magicBox.MagicImageid.Visibility = Visibility.Hidden;
                            }
                        }
                        else
                        {
                            magicBox.MagicImageid.Visibility = Visibility.Hidden;
                        }
                    }
                }));

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Size captured on first load only, so each later load scales from the original and never
        /// compounds.
        /// </summary>
        double initialWidth;
        double initialHeight;

        bool first = true;

        private bool languageHandler;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Example: Height 16 with ratio 2 becomes 32 on every load. A Height left unset is NaN
            // and remains NaN.
            if (first)
            {
                initialWidth = this.Width;
                initialHeight = this.Height;
                first = false;
                if (this.GetValue(AutomationProperties.AutomationIdProperty) != null)
                {
                    // Forwarding the automation id and name lets UI automation identify the inner
                    // image by the outer control's settings.
                    MagicImageid.SetValue(AutomationProperties.AutomationIdProperty, this.GetValue(AutomationProperties.AutomationIdProperty));
                }
                if (this.GetValue(AutomationProperties.NameProperty) != null)
                {
                    MagicImageid.SetValue(AutomationProperties.NameProperty, this.GetValue(AutomationProperties.NameProperty));
                }
            }

            // Failures while resolving or reading the size manager are caught and ignored, leaving
            // the current size.
            try
            {
                var imageSizeManager = ContainerAccessPoint.Container.Resolve<IImageSizeManager>();
                double ratio = imageSizeManager.CurrentImageSizeRatio;
                // Only ratios above 1 resize. A ratio of 1 or less keeps whatever size the control
                // already has.
                if (imageSizeManager.CurrentImageSizeRatio > 1)
                {
                    this.Width = initialWidth * ratio;
                    this.Height = initialHeight * ratio;
                }
            }
            catch
            {
            }
            // Refresh runs before subscribing, so translations, including any language change made
            // while unloaded, are applied on every load.
            Refresh();
            // The flag keeps a second Loaded from attaching a duplicate handler.
            if (!languageHandler)
            {
                LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
                languageHandler = true;
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing stops the static LanguageContext from referencing and refreshing the
            // control after it leaves the tree.
            if (languageHandler)
            {
                LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
                languageHandler = false;
            }
        }

        /// <summary>
        /// Shares the Source callback's rules but always assigns both inner properties. Every path
        /// that finds no usable translation ends at the Hidden line.
        /// </summary>
        void Refresh()
        {
            if (!string.IsNullOrEmpty(Source))
            {
                string imageUrl = null;
                string resourceKey = LanguageDictionary.Current.Translate<string>(Source, "ResourceKey");
                if (string.IsNullOrEmpty(resourceKey))
                {
                    imageUrl = LanguageDictionary.Current.Translate<string>(Source, "ImageUrl");
                }

                if (!string.IsNullOrEmpty(imageUrl) || !string.IsNullOrEmpty(resourceKey))
                {
                    MagicImageid.Visibility = Visibility.Visible;
                    MagicImageid.Source = imageUrl;
                    MagicImageid.ResourceKey = resourceKey;
                    // Returns early so the fall-through that hides the image only runs when no
                    // translation applied.
                    return;
                }
            }
            MagicImageid.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Any LanguageContext property change, whatever its name, triggers a full refresh.
        /// </summary>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Refresh();
        }
    }
}
