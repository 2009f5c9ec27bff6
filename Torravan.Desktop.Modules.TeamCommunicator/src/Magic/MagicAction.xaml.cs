/*
 * Shows a localized image action whose picture is looked up through the current language
 * dictionary. Source holds a dictionary key that is translated into an image URL and a resource
 * key. This happens when Source changes and again whenever the language context raises
 * PropertyChanged. The results go to the inner MagicImageAction, and the control is hidden when
 * neither translation yields text. Loaded scales the control by the image size manager's ratio and
 * subscribes to language changes, and Unloaded removes that subscription, so the two handlers must
 * stay paired.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Infrastructure.ImageSize;
using System.Windows.Controls;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamCommunicator.Magic
{
    /// <summary>
    /// Interaction logic for MagicAction.xaml
    /// </summary>
    public partial class MagicAction : UserControl
    {
        /// <summary>
        /// Defaults to MagicMode.None, and its metadata sets no change callback.
        /// </summary>
        public static readonly DependencyProperty MagicModeProperty = DependencyProperty.Register("MagicMode", typeof(MagicMode), typeof(MagicAction), new UIPropertyMetadata(MagicMode.None));
        /// <summary>
        /// The change callback resolves the new key at once, so the image updates without waiting
        /// for a language change.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(string), typeof(MagicAction), new UIPropertyMetadata(
            null, (DependencyObject sender, DependencyPropertyChangedEventArgs e) =>
                {
                    MagicAction control = sender as MagicAction;
                    if (control != null)
                    {
                        if (!string.IsNullOrEmpty(control.Source))
                        {
                            string relativeUrl = LanguageDictionary.Current.Translate<string>(control.Source, "ImageUrl");
                            string resourceKey = LanguageDictionary.Current.Translate<string>(control.Source, "ResourceKey");
                            // Either value alone is enough to show the image. If both are empty,
                            // the code falls through to Hidden, which keeps the control's layout
                            // space, unlike Collapsed.
                            if (!string.IsNullOrEmpty(relativeUrl) || !string.IsNullOrEmpty(resourceKey))
                            {
                                control.Visibility = Visibility.Visible;
                                // Assigns only values that differ, which avoids redundant property
                                // changes on the inner image.
                                if (control.MagicImageAction.Source != relativeUrl)
                                {
                                    control.MagicImageAction.Source = relativeUrl;
                                }
                                if (control.MagicImageAction.ResourceKey != resourceKey)
                                {
                                    control.MagicImageAction.ResourceKey = resourceKey;
                                }

                                return;
                            }
                        }

                        control.Visibility = Visibility.Hidden;
                    }
                }));
        /// <summary>
        /// The size captured on the first load, used as the base for every later scaling.
        /// </summary>
        double initialWidth;
        double initialHeight;
        private bool first = true;
        public MagicAction()
        {
            this.InitializeComponent();
        }

        public string Source
        {
            get
            {
                return (string)GetValue(SourceProperty);
            }

            set
            {
                SetValue(SourceProperty, value);
            }
        }

        private void MyMagicAction_Loaded(object sender, RoutedEventArgs e)
        {

            // Captured once, so a control that is loaded again scales from its original size
            // instead of compounding. For example, width 32 at ratio 1.5 gives 48 on every load,
            // not 72 on the second.
            if (first)
            {
                initialWidth = Width;
                initialHeight = Height;
                first = false;
            }
            var ratio = ContainerAccessPoint.Container.Resolve<IImageSizeManager>().CurrentImageSizeRatio;
            // Only ratios above 1 enlarge the control; at 1 or below the current size is left
            // unchanged.
            if (ContainerAccessPoint.Container.Resolve<IImageSizeManager>().CurrentImageSizeRatio > 1)
            {
                Width = initialWidth * ratio;
                Height = initialHeight * ratio;
            }

            // Each load adds one handler, so without the removal in Unloaded the handlers would
            // stack and the language context would keep referencing the control.
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
        }

        private void MyMagicAction_Unloaded(object sender, RoutedEventArgs e)
        {
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        
        }

        public MagicMode MagicMode
        {
            get
            {
                return (MagicMode)GetValue(MagicModeProperty);
            }

            set
            {
                SetValue(MagicModeProperty, value);
            }
        }
        /// <summary>
        /// Runs on any language context property change and repeats the Source lookup. It assigns
        /// the results without the equality checks used by the Source callback.
        /// </summary>
        private void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.Source))
            {
                string relativeUrl = LanguageDictionary.Current.Translate<string>(this.Source, "ImageUrl");
                string resourceKey = LanguageDictionary.Current.Translate<string>(this.Source, "ResourceKey");

                if (!string.IsNullOrEmpty(relativeUrl) || !string.IsNullOrEmpty(resourceKey))
                {
                    this.Visibility = Visibility.Visible;
                    MagicImageAction.Source = relativeUrl;
                    MagicImageAction.ResourceKey = resourceKey;
                    return;
                }
            }
            this.Visibility = Visibility.Hidden;
        }

    }
}
