/*
 * Displays a localized image: the string in Source is used as a key into LanguageDictionary, and
 * the translated "ResourceKey" or "Source" value is handed to the inner MagicImageid element. The
 * lookup runs when Source changes, on every Loaded and whenever LanguageContext raises
 * PropertyChanged, so the image follows a language switch. On first load the control records its
 * Width and Height. It then multiplies them by the ratio from the resolved IImageSizeManager. The
 * language subscription is added on Loaded and removed on Unloaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Automation.Peers;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ImageSize;
using Tomers.WPF.Localization;
using System.ComponentModel;
using System.Windows.Automation;


namespace Torravan.Desktop.WPFCommon.Controls
{
	/// <summary>
	/// Interaction logic for MagicImageUid.xaml
	/// </summary>
	public partial class MagicImageUid : ContentControl
	{
		public MagicImageUid()
		{
            this.InitializeComponent();
		}

        public static readonly DependencyProperty MagicModeProperty
            = DependencyProperty.Register("MagicMode",
                typeof(MagicMode), typeof(MagicImageUid),
                new UIPropertyMetadata(Torravan.Desktop.WPFCommon.Controls.MagicMode.BindingForeground));

        public MagicMode MagicMode
        {
            get { return (MagicMode)GetValue(MagicModeProperty); }
            set { SetValue(MagicModeProperty, value); }
        }

        public static readonly DependencyProperty StretchProperty =
            DependencyProperty.Register("Stretch", typeof(Stretch), typeof(MagicImageUid), new UIPropertyMetadata(Stretch.None));
        public Stretch Stretch
        {
            get { return (Stretch)GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }

        /// <summary>
        /// Runs when Source changes and applies the translation straight away. Loaded and language
        /// changes go through Refresh instead.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(
            "Source", typeof(string), typeof(MagicImageUid),
                new UIPropertyMetadata(null, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e)
                {
                    MagicImageUid magicBox = sender as MagicImageUid;
                    if (magicBox != null)
                    {
                        // A null or empty Source leaves the inner image exactly as it was.
                        if (!string.IsNullOrEmpty(magicBox.Source))
                        {
                            string source = null;
                            string resourceKey = LanguageDictionary.Current.Translate<string>(magicBox.Source, "ResourceKey");
                            // A translated ResourceKey takes priority: "Source" is only looked up
                            // when it is empty, so with a key like "LogoBrush" the inner Source is
                            // set to null.
                            if (string.IsNullOrEmpty(resourceKey))
                            {
                                source = LanguageDictionary.Current.Translate<string>(magicBox.Source, "Source");
                            }

                            // When neither entry translates to a non-empty string, the inner image
                            // keeps its previous values.
                            if (!string.IsNullOrEmpty(source) || !string.IsNullOrEmpty(resourceKey))
                            {
                                // Each value is compared first so the inner element is only
                                // assigned when something actually differs.
                                if (magicBox.MagicImageid.Source != source)
                                {
                                    magicBox.MagicImageid.Source = source;
                                }
                                if (magicBox.MagicImageid.ResourceKey != resourceKey)
                                {
                                    magicBox.MagicImageid.ResourceKey = resourceKey;
                                }
                            }
                        }
                    }
                }));

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Unscaled size taken on the first Loaded. Later loads scale from it, so the ratio is
        /// never applied twice.
        /// </summary>
        double initialWidth;
        double initialHeight;

        bool first = true;

        private bool languageHandler;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Example: Width 20 and ratio 1.5 gives 30 on every load, never 45. An unset Width is
            // NaN and stays NaN after scaling.
            if (first)
            {
                initialWidth = this.Width;
                initialHeight = this.Height;
                first = false;
                // Copies the control's AutomationId onto the inner image so UI automation can
                // reach the image under the same id.
                if (this.GetValue(AutomationProperties.AutomationIdProperty) != null)
                {
                    MagicImageid.SetValue(AutomationProperties.AutomationIdProperty, this.GetValue(AutomationProperties.AutomationIdProperty));
                }
            }
            // Any exception from resolving or querying the size manager is swallowed. The control
            // then keeps its current size and still refreshes.
            try
            {
                var imageSizeManager = ContainerAccessPoint.Container.Resolve<IImageSizeManager>();
                double ratio = imageSizeManager.CurrentImageSizeRatio;
                // Ratios of 1 or less leave Width and Height untouched, including any size scaled
                // on an earlier load.
                if (imageSizeManager.CurrentImageSizeRatio > 1)
                {
                    this.Width = initialWidth*ratio;
                    this.Height = initialHeight*ratio;
                }
            }
            catch
            {
            }
            // The flag stops repeated Loaded events from adding the handler more than once.
            if (!languageHandler)
            {
                LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
                languageHandler = true;
            }
            // Re-reads the translations so a language change made while the control was unloaded
            // is picked up.
            Refresh();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching on unload keeps the static LanguageContext.Instance from holding on to and
            // refreshing controls that are off screen.
            if (languageHandler)
            {
                LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
                languageHandler = false;
            }
        }

        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Same lookup as the Source callback, except that both inner properties are assigned
        /// without comparing. An empty Source or missing translations change nothing.
        /// </summary>
        void Refresh()
        {
            if (!string.IsNullOrEmpty(Source))
            {
                string source = null;
                string resourceKey = LanguageDictionary.Current.Translate<string>(Source, "ResourceKey");
                if (string.IsNullOrEmpty(resourceKey))
                {
                    source = LanguageDictionary.Current.Translate<string>(Source, "Source");
                }

                if (!string.IsNullOrEmpty(source) || !string.IsNullOrEmpty(resourceKey))
                {
                    MagicImageid.Source = source;
                    MagicImageid.ResourceKey = resourceKey;
                }
            }
        }

        /// <summary>
        /// Writes the new rendered size and the set Width and Height to the console. It does not
        /// affect layout.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Console.WriteLine("\n\n Robin {0}/{1} Consign {2}/{3}", e.NewSize.Width, e.NewSize.Height, this.Width, this.Height);
        }
	}
}
