/*
 * Shows a response image for the interaction in its DataContext. When the DataContext becomes an
 * IInteraction, an IInteractionControlExtension is resolved from the container by the
 * interaction's Type, and RefreshContext turns the key it gives into an image URL and a resource
 * key through the current language dictionary. When VisualState is true and that extension also
 * implements IVisualStateExtension, the control listens to the interaction and switches to a
 * visual-state image whenever its VisualState property changes. Loaded scales the control by the
 * image size ratio and starts listening for language changes, which re-run RefreshContext;
 * Unloaded stops that listening.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ImageSize;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.WPFCommon.Controls;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Magic
{
    /// <summary>
    /// Interaction logic for MagicImageInteractionView.xaml
    /// </summary>
    public partial class MagicImageInteractionResponce
    {
        /// <summary>
        /// Mode property
        /// </summary>
        public static readonly DependencyProperty MagicModeProperty
            = DependencyProperty.Register("MagicMode",
                                          typeof (MagicMode), typeof (MagicImageInteractionResponce),
                                          new UIPropertyMetadata(MagicMode.BindingForeground));

        /// <summary>
        /// Read only when the DataContext changes, so it has to be set before the interaction is
        /// assigned. Changing it later has no effect until the next DataContext change.
        /// </summary>
        public static readonly DependencyProperty VisualStateProperty
            = DependencyProperty.Register("VisualState",
                                          typeof (bool), typeof (MagicImageInteractionResponce),
                                          new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Resolved per interaction Type in the DataContext handler; reset to null when the
        /// DataContext is not an interaction.
        /// </summary>
        private IInteractionControlExtension interactionControlExtension = null;

        /// <summary>
        /// Non-null only when VisualState was true and the resolved extension implements
        /// IVisualStateExtension. It also marks that interaction_PropertyChanged is attached to
        /// interaction.
        /// </summary>
        private IVisualStateExtension visualStateExtension = null;

        private IInteraction interaction = null;

        /// <summary>
        /// Constructor : Initialize the layout.
        /// </summary>
        public MagicImageInteractionResponce()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Get or Set the magic mode.
        /// </summary>
        public MagicMode MagicMode
        {
            get => (MagicMode)GetValue(MagicModeProperty);
            set => SetValue(MagicModeProperty, value);
        }

        /// <summary>
        /// The size is captured on the first Loaded only, so every later load scales from the
        /// original size instead of compounding.
        /// </summary>
        private bool first = true;
        private double initialWidth;
        private double initialHeight;

        private void MyMagicImageInteractionResponce_DataContextChanged(object sender,
                                                                        DependencyPropertyChangedEventArgs e)
        {
            // Listen for change on the IInteraction.
            if (DataContext is IInteraction)
            {
                try
                {
                    // The old interaction was subscribed only if a visual-state extension had been
                    // found, so the handler is removed under the same condition before switching.
                    if ((visualStateExtension != null) && (interaction != null))
                    {
                        interaction.PropertyChanged -= this.interaction_PropertyChanged;
                    }
                    visualStateExtension = null;

                    interaction = DataContext as IInteraction;
                    // Any exception from this resolution or from RefreshContext is caught below
                    // and ignored.
                    interactionControlExtension = ContainerAccessPoint.Container.Resolve<IInteractionControlExtension>(interaction.Type);

                    if (interactionControlExtension != null)
                    {
                        if (VisualState)
                        {
                            visualStateExtension = (object)interactionControlExtension as IVisualStateExtension;

                            if (visualStateExtension != null)
                            {
                                interaction.PropertyChanged += this.interaction_PropertyChanged;
                            }
                        }
                    }

                    // Get the responce Image.
                    RefreshContext();
                }
                catch
                {
                }
            }
            else
            {
                // The DataContext is no longer an interaction, so the subscription and all cached
                // state are dropped.
                if ((visualStateExtension != null) && (interaction != null))
                {
                    interaction.PropertyChanged -= this.interaction_PropertyChanged;
                }

                interaction = null;
                visualStateExtension = null;
                interactionControlExtension = null;
            }
        }

        private void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "VisualState")
            {
                // An empty VisualState keeps the current image, and a new image is applied only if
                // the dictionary yields a URL or a resource key. Unlike RefreshContext, this path
                // never changes Visibility.
                if ((visualStateExtension != null) && (interaction.VisualState != ""))
                {
                    var key = visualStateExtension.GetVisualStateImageDefinitionKey(sender as IInteraction);
                    var imageUrl = LanguageDictionary.Current.Translate<string>(key, "ImageUrl");
                    var resourceKey = LanguageDictionary.Current.Translate<string>(key, "ResourceKey");

                    if ((!string.IsNullOrEmpty(imageUrl)) || (!string.IsNullOrEmpty(resourceKey)))
                    {
                        MagicImageResponce.SetValue(AutomationProperties.AutomationIdProperty, key);
                        MagicImageResponce.Source = imageUrl;
                        MagicImageResponce.ResourceKey = resourceKey;
                    }
                }
            }
        }

        /// <summary>
        /// Use VisualState if Interaction state not a Pending state.
        /// </summary>
        public bool VisualState
        {
            get => (bool)GetValue(VisualStateProperty);
            set => SetValue(VisualStateProperty, value);
        }


        private void MyMagicImageInteractionResponce_Loaded(object sender, RoutedEventArgs e)
        {
            // Paired with the removal in Unloaded. A language change re-runs RefreshContext, so
            // the image keys are translated again in the new culture.
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;

            if (first)
            {
                initialWidth = this.Width;
                initialHeight = this.Height;
                first = false;
            }

            // Example: a first-load width of 20 with a ratio of 1.5 becomes 30. A ratio of 1.0 or
            // below leaves the current size as it is.
            double factor = ContainerAccessPoint.Container.Resolve<IImageSizeManager>().CurrentImageSizeRatio;
            if (ContainerAccessPoint.Container.Resolve<IImageSizeManager>().CurrentImageSizeRatio > 1.0)
            {
                this.Width = initialWidth * factor;
                this.Height = initialHeight * factor;
            }
        }

        private void MyMagicImageInteractionResponce_Unloaded(object sender, RoutedEventArgs e)
        {
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshContext();
        }

        /// <summary>
        /// Rereads the interaction from DataContext. Finding an image returns early with the
        /// control showing it; every path that finds no image falls through and collapses the
        /// control.
        /// </summary>
        private void RefreshContext()
        {
            // Listen for change on the IInteraction.
            interaction = DataContext as IInteraction;
            if (interaction != null)
            {
                try
                {
                    if (interactionControlExtension != null)
                    {
                        var key = "";

                        // The visual-state key is used when a visual-state extension exists and
                        // VisualState is non-empty; otherwise the extension's response image key
                        // is used.
                        if ((visualStateExtension != null) && (interaction.VisualState != ""))
                        {
                            key = visualStateExtension.GetVisualStateImageDefinitionKey(interaction);
                        }
                        else
                        {
                            key = interactionControlExtension.GetImageResponceDefinitionKey(interaction);
                        }

                        if (!string.IsNullOrEmpty(key))
                        {
                            var imageUrl = LanguageDictionary.Current.Translate<string>(key, "ImageUrl");
                            var resourceKey = LanguageDictionary.Current.Translate<string>(key, "ResourceKey");

                            if ((!string.IsNullOrEmpty(imageUrl)) || (!string.IsNullOrEmpty(resourceKey)))
                            {
                                // Visibility is set locally only after load and only when no
                                // binding drives it, so a bound Visibility is never overwritten.
                                if (IsLoaded && GetBindingExpression(VisibilityProperty) == null)
                                {
                                    Visibility = Visibility.Visible;
                                }

                                MagicImageResponce.SetValue(AutomationProperties.AutomationIdProperty, key);
                                MagicImageResponce.Source = imageUrl;
                                MagicImageResponce.ResourceKey = resourceKey;
                                return;
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            if (IsLoaded && GetBindingExpression(VisibilityProperty) == null)
            {
                Visibility = Visibility.Collapsed;
            }
        }
    }
}
