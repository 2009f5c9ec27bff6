/*
 * Shows an icon for the object set as DataContext, choosing a localized image key from the
 * object's runtime type. RefreshContext runs when the DataContext changes and when the static
 * language context reports a change. Loaded subscribes to the language context and Unloaded
 * unsubscribes, so language refreshes happen only while the control is loaded. External objects
 * can give their own image key, or a bitmap that is shown in the separate Avatar image instead.
 * Like the favorite control, it scales its first-load size by the shared image size ratio.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ImageSize;
using Torravan.Desktop.Modules.TeamCommunicator;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.TeamCommunicator.Magic
{
    public partial class MagicObjectTC : UserControl
    {
        #region Public properties
        public static readonly DependencyProperty MagicModeProperty = DependencyProperty.Register(
            "MagicMode",
            typeof(MagicMode),
            typeof(MagicObjectTC),
            new UIPropertyMetadata(MagicMode.BindingForeground));
        public MagicMode MagicMode
        {
            get { return (MagicMode)GetValue(MagicModeProperty); }
            set { SetValue(MagicModeProperty, value); }
        }
        #endregion Public properties

        #region Constructor
        public MagicObjectTC()
        {
            InitializeComponent();
        }
        #endregion Constructor

        #region Handle events
        /// <summary>
        /// The DataContext can change before Loaded, so this path works without the language
        /// subscription.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            RefreshContext();
        }
        #region Loaded, Unloaded
        /// <summary>
        /// The size is recorded once, on the first Loaded, so repeated loads always scale from the
        /// original Width and Height.
        /// </summary>
        bool first = true;
        private double initialWidth;
        private double initialHeight;
        private void MyMagicObjectTC_Loaded(object sender, RoutedEventArgs e)
        {
            if (first == true)
            {
                initialWidth = Width;
                initialHeight = Height;
                first = false;
            }

            // A failure to resolve the manager or to read its ratio is swallowed, so the size
            // stays as it is and the language subscription below is still added.
            try
            {
                var imageSizeManager = ContainerAccessPoint.Container.Resolve<IImageSizeManager>();
                double ratio = imageSizeManager.CurrentImageSizeRatio;
                if (imageSizeManager.CurrentImageSizeRatio > 1)
                {
                    Width = initialWidth * ratio;
                    Height = initialHeight * ratio;
                }
            }
            catch { }
            // Paired with the removal in Unloaded, so each load adds exactly one handler.
            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
        }

        private void MyMagicObjectTC_Unloaded(object sender, RoutedEventArgs e)
        {
            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        }
        #endregion Loaded, Unloaded
        private void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RefreshContext();
        }
        /// <summary>
        /// Collapses the control for a null or non-ObjectTC context. Otherwise it picks a key,
        /// shows the control, and updates the inner image when a translation exists.
        /// </summary>
        private void RefreshContext()
        {
            var objectTC = this.DataContext as ObjectTC;
            string dynamicKey = "";
            if (objectTC == null)
            {
                Visibility = Visibility.Collapsed;
                return;
            }
            // The type checks run in this order and the first match wins. Any type that is not
            // listed gets the Other key.
            if (objectTC is Contact)
                dynamicKey = "TeamCommunication.Images.ObjectTC.Contact";
            else if (objectTC is Agent)
                dynamicKey = "TeamCommunication.Images.ObjectTC.Agent";
            else if (objectTC is Skill)
                dynamicKey = "TeamCommunication.Images.ObjectTC.Skill";
            else if (objectTC is AgentGroup)
                dynamicKey = "TeamCommunication.Images.ObjectTC.AgentGroup";
            else if (objectTC is ACDQueue)
                dynamicKey = "TeamCommunication.Images.ObjectTC.ACDQueue";
            else if (objectTC is RoutingPoint)
                dynamicKey = "TeamCommunication.Images.ObjectTC.RoutingPoint";
            else if (objectTC is InteractionQueue)
                dynamicKey = "TeamCommunication.Images.ObjectTC.InteractionQueue";
            else
                dynamicKey = "TeamCommunication.Images.ObjectTC.Other";
         
            // These visibilities reset any bitmap state left from a previous context before the
            // ExternalTC check below.
            Visibility = Visibility.Visible;
            MagicImageObjectTC.Visibility = Visibility.Visible;
            Avatar.Visibility = Visibility.Collapsed;
            var externalTC = objectTC as ExternalTC;
            // Only an ExternalTC with a non-null Informations dictionary overrides the type-based
            // choice.
            if (externalTC != null && externalTC.Informations != null)
            {
                // In the bitmap case the type-based key is still translated below, but into the
                // hidden MagicImageObjectTC, so the Avatar is what the user sees.
                if (externalTC.IsUsedBitmap == true)
                {
                    MagicImageObjectTC.Visibility = Visibility.Collapsed;
                    Avatar.Source = externalTC.Informations[ExternalTCKeys.OptionalsKeys.BitmapImage] as System.Windows.Media.Imaging.BitmapImage;
                    Avatar.Visibility = Visibility.Visible;
                }    
                else
                {
                    // An empty or non-string ImageKey entry falls back to the Other key.
                    dynamicKey = externalTC.Informations[ExternalTCKeys.MandatoryKeys.ImageKey] as string;
                    if (string.IsNullOrEmpty(dynamicKey))
                        dynamicKey = "TeamCommunication.Images.ObjectTC.Other";
                }
            }
            string source = null;
            // Same lookup order as the favorite control: the resource key first, and the image
            // path only when no resource key is found.
            var resourceKey = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>(dynamicKey, MagicImage.ResourceKeyProperty.Name);
            if (string.IsNullOrEmpty(resourceKey))
                source = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>(dynamicKey, MagicImage.SourceProperty.Name);
            // When neither lookup gives text, the inner image keeps its previous values and the
            // control stays visible.
            if (!string.IsNullOrEmpty(source) || !string.IsNullOrEmpty(resourceKey))
            {
                if (MagicImageObjectTC.Source != source)
                    MagicImageObjectTC.Source = source;
                if (MagicImageObjectTC.ResourceKey != resourceKey)
                    MagicImageObjectTC.ResourceKey = resourceKey;
            }
        }

        #endregion Handle events
    }
}
