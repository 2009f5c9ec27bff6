/*
 * A user control that shows either a bitmap image or a vector element, switching visibility
 * according to whether Source or ResourceKey was last set to a non-empty value. Source binds the
 * inner image to the Source of the element named MagicBox, and ResourceKey applies a style
 * resource to the vector element. MagicMode decides whether the vector's fill follows Foreground.
 * On load, when IsAppliedSizeRatio is true, the control scales its first-seen Width and Height by
 * a ratio resolved from the dependency-injection container. The property callbacks act on the
 * named parts TheImage and TheVecImage, so they need InitializeComponent to have run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ImageSize;

namespace Torravan.Desktop.WPFCommon.Controls
{

    #region #Imaging helper

    /// <summary>
    /// Interaction logic for MagicImage.xaml
    /// </summary>
    public partial class MagicImage : UserControl
    {
        /// <summary>
        /// Captured on the first load with IsAppliedSizeRatio set, so later loads scale from the
        /// original size instead of compounding: a Width of 16 at ratio 1.5 becomes 24 on every
        /// reload.
        /// </summary>
        double initialWidth;
        double initialHeight;

        private bool first = true;

        #region --Public methods--

        public MagicImage()
        {
            InitializeComponent();
        }

        #endregion

        #region --Public properties --

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public string ResourceKey
        {
            get { return (string)GetValue(ResourceKeyProperty); }
            set { SetValue(ResourceKeyProperty, value); }
        }

        public bool IsAppliedSizeRatio
        {
            get { return (bool)GetValue(IsAppliedSizeRatioProperty); }
            set { SetValue(IsAppliedSizeRatioProperty, value); }
        }

        public Stretch Stretch
        {
            get { return (Stretch)GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }
        public MagicMode MagicMode
        {
            get { return (MagicMode)GetValue(MagicModeProperty); }
            set { SetValue(MagicModeProperty, value); }
        }

        #endregion

        #region --Private methods--

        #region Event Handlers

        private void MagicBox_Loaded(object sender, RoutedEventArgs e)
        {
            // An unset Width or Height is NaN in WPF, and NaN times the ratio stays NaN, so
            // automatic sizing is kept.
            if (IsAppliedSizeRatio)
            {
                if (first)
                {
                    initialWidth = this.Width;
                    initialHeight = this.Height;
                    first = false;
                }

                // Any exception while resolving the size manager or reading its ratio is
                // swallowed, leaving the size as it was.
                try
                {
                    IImageSizeManager imagesize = ContainerAccessPoint.Container.Resolve<IImageSizeManager>();
                    double currentsizeratio = imagesize.CurrentImageSizeRatio;

                    // Ratios of 1 or less leave the size unchanged, so this step can only enlarge
                    // the control.
                    if (imagesize.CurrentImageSizeRatio > 1)
                    {
                        Width = initialWidth * currentsizeratio;
                        Height = initialHeight * currentsizeratio;
                    }
                }
                catch { }
            }
        }

        private void MagicBox_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        #endregion

        #endregion

        #region #Dependency Properties Declaration

        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source",
            typeof(string),
            typeof(MagicImage),
            new UIPropertyMetadata((string)null, (sender, e) =>
            {
                MagicImage item = sender as MagicImage;
                if (item != null)
                {
                    if (!string.IsNullOrEmpty(item.Source))
                    {
                        item.TheImage.Visibility = Visibility.Visible;
                        item.TheVecImage.Visibility = Visibility.Hidden;

                        // The Image binding is created only once, guarded by this check. An empty
                        // Source clears the image but does not change which element is visible.
                        if (item.TheImage.GetBindingExpression(Image.SourceProperty) == null)
                        {
                            Binding bindingSource = new Binding("Source");
                            bindingSource.ElementName = "MagicBox";
                            item.TheImage.SetBinding(Image.SourceProperty, bindingSource);
                        }
                    }
                    else
                    {
                        item.TheImage.ClearValue(Image.SourceProperty);
                    }
                }
            },
            (d, value) =>
            {
                // Coercion stores an assigned null as an empty string, so moving between null and
                // empty counts as no change and raises no callback.
                string source = value as string;
                return source ?? "";
            }));


        public static readonly DependencyProperty ResourceKeyProperty =
            DependencyProperty.Register("ResourceKey",
            typeof(string),
            typeof(MagicImage),
            new UIPropertyMetadata((string)null, (sender, e) =>
            {
                MagicImage item = sender as MagicImage;
                if (item != null)
                {
                    if (!string.IsNullOrEmpty(item.ResourceKey))
                    {
                        item.TheVecImage.Visibility = Visibility.Visible;
                        item.TheImage.Visibility = Visibility.Hidden;
                        // Makes the vector element's Style follow the resource with this key,
                        // updating if that resource is replaced later.
                        item.TheVecImage.SetResourceReference(StyleProperty, item.ResourceKey);
                    }
                    else
                    {
                        // An empty key hides the vector element but does not bring the image back.
                        item.TheVecImage.Visibility = Visibility.Hidden;
                    }
                }
            },
            (d, value) =>
            {
                string resourcekey = value as string;
                return resourcekey;
            }));


        /// <summary>
        /// Defaults to true, so scaling on load applies unless it is turned off.
        /// </summary>
        public static readonly DependencyProperty IsAppliedSizeRatioProperty =
           DependencyProperty.Register("IsAppliedSizeRatio",
           typeof(bool),
           typeof(MagicImage),
           new UIPropertyMetadata(true)
           );


        /// <summary>
        /// Stored here only; no callback in this class acts on it.
        /// </summary>
        public static readonly DependencyProperty StretchProperty =
           DependencyProperty.Register("Stretch",
           typeof(Stretch),
           typeof(MagicImage),
           new UIPropertyMetadata(Stretch.None)
           );
        /// <summary>
        /// The callback runs only when the effective value changes. BindingForeground binds the
        /// vector's fill to the Foreground of MagicBox once, and any other mode removes that
        /// binding. Path.FillProperty is the field inherited from Shape, so the check and the
        /// binding refer to the same property.
        /// </summary>
        public static readonly DependencyProperty MagicModeProperty =
           DependencyProperty.Register("MagicMode",
           typeof(MagicMode),
           typeof(MagicImage),
           new UIPropertyMetadata(MagicMode.BindingForeground,
           (sender, e) =>
           {
               MagicImage item = sender as MagicImage;
               if (item != null)
               {
                   var mode = (MagicMode)e.NewValue;
                   switch (mode)
                   {
                       case MagicMode.BindingForeground:
                           {
                               if (item.TheVecImage.GetBindingExpression(Shape.FillProperty) == null)
                               {
                                   Binding bindingFill = new Binding("Foreground");
                                   bindingFill.ElementName = "MagicBox";
                                   item.TheVecImage.SetBinding(Path.FillProperty, bindingFill);
                               }
                           }
                           break;
                       default:
                           {
                               if (item.TheVecImage.GetBindingExpression(Shape.FillProperty) != null)
                               {
                                   item.TheVecImage.ClearValue(Shape.FillProperty);
                               }
                           }
                           break;
                   }
               }
           }));
        #endregion




    }
    #endregion
}
