/*
 * Shows a localized image for the interaction held in the DataContext. When the DataContext
 * changes, the control resolves an IInteractionControlExtension keyed by the interaction's Type.
 * If VisualState is true and that extension also implements IVisualStateExtension, the control
 * also listens for the interaction's PropertyChanged. RefreshContext turns the chosen image
 * definition key into an ImageUrl and a ResourceKey through LanguageDictionary, pushes them to
 * MagicImageType, and shows or collapses the control. Language changes rerun RefreshContext
 * between Loaded and Unloaded, and Loaded scales the control by the image size ratio.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Infrastructure.ImageSize;

using Tomers.WPF.Localization;

using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;


namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Magic
{
  /// <summary>
  /// Interaction logic for MagicImageInteractionType.xaml
  /// </summary>
  public partial class MagicImageInteractionType : UserControl
  {
    public MagicImageInteractionType()
    {
      InitializeComponent();
    }
    #region MagicMode property

    // Using a DependencyProperty as the backing store for MagicMode.  This enables animation,
    // styling, binding, etc...
    public static readonly DependencyProperty MagicModeProperty =
        DependencyProperty.Register("MagicMode", typeof(MagicMode), typeof(MagicImageInteractionType),
                                    new UIPropertyMetadata(MagicMode.None));

    public MagicMode MagicMode
    {
      get { return (MagicMode)GetValue(MagicModeProperty); }
      set { SetValue(MagicModeProperty, value); }
    }

    #endregion End of MagicMode property

    #region VisualState
    /// <summary>
    /// In this class VisualState is read only in the DataContext handler, so changing it takes
    /// effect at the next DataContext change.
    /// </summary>
    public static readonly DependencyProperty VisualStateProperty =
    DependencyProperty.Register("VisualState", typeof(bool), typeof(MagicImageInteractionType), new FrameworkPropertyMetadata(false));

    public bool VisualState
    {
      get { return (bool)GetValue(VisualStateProperty); }
      set { SetValue(VisualStateProperty, value); }
    }


    #endregion VisualState

    private IInteractionControlExtension interactionControlExtension;
    /// <summary>
    /// Non-null only when VisualState was true and the resolved extension implements
    /// IVisualStateExtension; while non-null, interaction_PropertyChanged is attached to the
    /// current interaction.
    /// </summary>
    private IVisualStateExtension visualStateExtension;
    private IInteraction interaction;

    /// <summary>
    /// Base size captured once on the first Loaded, so later loads scale from the original: Width
    /// 32 with ratio 1.5 gives 48 on every load, not 72 on the second.
    /// </summary>
    private double initialWidth = 0.0;
    private double initialHeight = 0.0;
    private bool isDisposed = false;
    /// <summary>
    /// DataContext representing a IInteraction have changed, Need to refresh ImageFile 
    /// Uri resource path 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void UserControl_DataContextChanged(object sender,
                                                DependencyPropertyChangedEventArgs e)
    {
      IInteraction currentInteraction = DataContext as IInteraction;

      if (currentInteraction != null)
      {
        try{
          // Detaches from the old interaction before replacing it, so that interaction stops
          // calling into this control; the condition matches the one under which the handler was
          // attached.
          if (visualStateExtension != null && interaction != null)
          {
            interaction.PropertyChanged -= interaction_PropertyChanged;
          }
          visualStateExtension = null;
          interaction = currentInteraction;
          // The interaction's Type is the registration key, so each interaction type can have its
          // own extension.
          interactionControlExtension = ContainerAccessPoint.Container.Resolve<IInteractionControlExtension>(interaction.Type);
          if (interactionControlExtension != null && VisualState)
          {
            visualStateExtension = interactionControlExtension as IVisualStateExtension;
            if (visualStateExtension != null)
            {
              interaction.PropertyChanged += interaction_PropertyChanged;
            }
          }
          // RefreshContext reads DataContext again and picks the image key from the extensions set
          // just above.
          RefreshContext();
        }catch{}
      }
      else 
      {
        // With no interaction in the DataContext, every reference is dropped so that nothing from
        // the previous interaction stays attached or in use.
        if (visualStateExtension != null && interaction!=null)
        {
          interaction.PropertyChanged -= interaction_PropertyChanged;
        }
        interaction = null;
        visualStateExtension = null;
        interactionControlExtension = null;
      }
    }
      
    private void MyMagicImageInteractionType_Loaded(object sender,
                                                    RoutedEventArgs e)
    {
      // Added on every Loaded and removed on Unloaded; removal with a new delegate works because
      // delegates compare equal by target and method.
      LanguageContext.Instance.PropertyChanged +=
    new PropertyChangedEventHandler(Instance_PropertyChanged);
      if(first)
      {
        initialWidth=this.Width;
        initialHeight=this.Height;
        first=false;
      }
      // Ratios of 1.0 or below leave the size untouched; 1.25 on an initial 40x20 gives 50x25.
      double oldValue = Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<IImageSizeManager>().CurrentImageSizeRatio;
      if (Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<IImageSizeManager>().CurrentImageSizeRatio>1.0)
      {
        this.Width=initialWidth*oldValue;
        this.Height=initialHeight*oldValue;
      }

    }
    private void MyMagicImageInteractionType_Unloaded(object sender,
                                                     RoutedEventArgs e)
    {
      LanguageContext.Instance.PropertyChanged -=
               new PropertyChangedEventHandler(Instance_PropertyChanged);
    }
    private void Instance_PropertyChanged(object sender,
                                          PropertyChangedEventArgs e)
    {
      RefreshContext();
    }
    private void RefreshContext()
    {
      // Re-reads the DataContext rather than trusting the field, because this also runs on
      // language changes.
      interaction = DataContext as IInteraction;
      if (interaction != null)
      {
        try
        {
          if (interactionControlExtension != null)
          {
            string keyImageDefinition = "";
            // A visual-state key takes precedence over the plain image key from the control
            // extension.
            if (visualStateExtension != null)
            {
              keyImageDefinition = visualStateExtension.GetVisualStateImageDefinitionKey(interaction);
            }
            else
            {
              keyImageDefinition = interactionControlExtension.GetImageDefinitionKey(interaction);
            }
            if (!string.IsNullOrEmpty(keyImageDefinition))
            {
              // Both lookups use the same key, and either non-empty result is enough to show the
              // image.
              string itemUrl =
              LanguageDictionary.Current.Translate<string>(keyImageDefinition,
                                                            "ImageUrl");
              string resourceKey =
                LanguageDictionary.Current.Translate<string>(keyImageDefinition,
                                                            "ResourceKey");
              if (!string.IsNullOrEmpty(itemUrl) || !string.IsNullOrEmpty(resourceKey))
              {
                // Visibility is set only when loaded and not bound, because assigning a local
                // value would replace a binding on it.
                if (IsLoaded && GetBindingExpression(UIElement.VisibilityProperty) == null)
                {
                  Visibility = Visibility.Visible;
                }
                MagicImageType.SetValue(AutomationProperties.AutomationIdProperty, keyImageDefinition);
                MagicImageType.Source = itemUrl;
                MagicImageType.ResourceKey = resourceKey;
                // Returning here skips the collapse below, which handles every other outcome.
                return;
              }
            }
          }
        }catch{}
      }
      // Reached when there is no interaction, no extension, an empty key, empty translations or an
      // exception swallowed above.
      if (IsLoaded && GetBindingExpression(UIElement.VisibilityProperty) == null)
        Visibility = Visibility.Collapsed;
    }

    void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Reacts only to VisualState notifications; unlike RefreshContext, it does not check the key
      // for emptiness or change Visibility.
      if (e.PropertyName == "VisualState" && visualStateExtension != null)
      {
        string keyImageDefinition = visualStateExtension.GetVisualStateImageDefinitionKey(sender as IInteraction);
        string itemUrl =
        LanguageDictionary.Current.Translate<string>(keyImageDefinition,
                                                      "ImageUrl");
        string resourceKey =
                  LanguageDictionary.Current.Translate<string>(keyImageDefinition,
                                                               "ResourceKey");
        if (!string.IsNullOrEmpty(itemUrl) || !string.IsNullOrEmpty(resourceKey))
        {
          MagicImageType.SetValue(AutomationProperties.AutomationIdProperty, keyImageDefinition);
          MagicImageType.Source = itemUrl;
          MagicImageType.ResourceKey = resourceKey;
        }
      }
    }
    /// <summary>
    /// Makes sure initialWidth and initialHeight are captured only on the first Loaded.
    /// </summary>
    private bool first = true;
    /// <summary>
    /// For debug purpose only, listener not activated
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MyMagicImageInteractionType_SizeChanged(object sender,
                                                         SizeChangedEventArgs e)
    {
            // Writes the new rendered size next to the requested Width and Height to the console.
            System.Console.WriteLine("\n\n [MagicImage] MagicImageInteractionType {0}/{1} Consign {2}/{3}", e.NewSize.Width, e.NewSize.Height,this. Width,this. Height);
    }

    #region IDisposable Members

    /// <summary>
    /// The body is empty; event handlers are released only through Unloaded and DataContext
    /// changes.
    /// </summary>
    public void Dispose()
    {
    }

    #endregion
  }
}
