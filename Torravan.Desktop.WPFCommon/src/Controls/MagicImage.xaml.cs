/*
 * Shows either a bitmap from the Source string through TheImage or a vector element, TheVecImage,
 * whose Style comes from the resource named by ResourceKey. Setting either property to a non-empty
 * value makes its element visible and collapses the other, so the last such setting decides what
 * shows. MagicMode decides whether the vector element's Fill is bound to the control's Foreground.
 * On Loaded, when IsAppliedSizeRatio is true, Width and Height are scaled by a ratio from an
 * IImageSizeManager resolved through the shared container.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ImageSize;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Takes image from resources based on resource key provided or uses specified URI. 
    /// </summary>
    public partial class MagicImage : UserControl
    {
        /// <summary>
        /// Width and Height captured on the first Loaded; every later scaling starts from these
        /// values, never from an already scaled size.
        /// </summary>
        private double initialWidth;
        private double initialHeight;

        /// <summary>
        /// Source DependencyProperty
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source",
            typeof (string),
            typeof (MagicImage),
            new UIPropertyMetadata(null, (sender, e) =>
            {
                var caller = sender as MagicImage;
                if (caller != null)
                {
                    // An empty Source clears TheImage.Source, which also drops the binding, so the
                    // next non-empty Source binds again. Visibility is left as it was in that
                    // case.
                    if (!String.IsNullOrEmpty(caller.Source))
                    {
                        caller.TheImage.Visibility = Visibility.Visible;
                        caller.TheVecImage.Visibility = Visibility.Collapsed;
                        // The binding reads Source from the element named MagicBox, so later
                        // Source values flow through it without rebinding. The check stops a new
                        // binding being made on each change.
                        if (caller.TheImage.GetBindingExpression(Image.SourceProperty) == null) //bind once
                        {
                            var sourcebinding = new Binding("Source") {ElementName = "MagicBox"};
                            caller.TheImage.SetBinding(Image.SourceProperty, sourcebinding);
                        }
                    }
                    else
                        caller.TheImage.ClearValue(Image.SourceProperty);
                }
            } ,
            (d, value) =>
            {
            	// Coercion turns null or any non-string value into an empty string, so Source
            	// reads as an empty string rather than null after such a set.
            	var valueResult = value as string;
                return valueResult ?? "";
            }));

        /// <summary>
        /// ResourceKey DependencyProperty
        /// </summary>
        public static readonly DependencyProperty ResourceKeyProperty = DependencyProperty.Register(
            "ResourceKey",
            typeof (string),
            typeof (MagicImage),
            new UIPropertyMetadata(null, (sender, e) =>
            {
                var caller = sender as MagicImage;
                if (caller != null)
                {
                    if (!String.IsNullOrEmpty(caller.ResourceKey))
                    {
                        caller.TheVecImage.Visibility = Visibility.Visible;
                        caller.TheImage.Visibility = Visibility.Collapsed;
                        // The vector element's Style follows the resource named by the key. An
                        // empty key only collapses the vector element and does not make TheImage
                        // visible again.
                        caller.TheVecImage.SetResourceReference(StyleProperty, caller.ResourceKey);									
                    }
                    else
                        caller.TheVecImage.Visibility = Visibility.Collapsed;
                }
            },
            (d, value) =>
            {
                // A non-string value coerces to null; unlike Source, null is not replaced by an
                // empty string.
                var valueResult = value as string;
                return valueResult;
            }));

        /// <summary>
        /// IsAppliedSizeRatio DependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsAppliedSizeRatioProperty = DependencyProperty.Register(
            "IsAppliedSizeRatio",
            typeof(bool),
            typeof(MagicImage),
            new UIPropertyMetadata(true)); 

        /// <summary>
        /// Stretch DependencyProperty
        /// </summary>
        public static readonly DependencyProperty StretchProperty = DependencyProperty.Register(
            "Stretch",
            typeof (Stretch),
            typeof (MagicImage),
            new UIPropertyMetadata(Stretch.None));

        /// <summary>
        /// MagicMode DependencyProperty
        /// </summary>
        public static readonly DependencyProperty MagicModeProperty = DependencyProperty.Register(
            "MagicMode",
            typeof (MagicMode),
            typeof (MagicImage),
            new UIPropertyMetadata(MagicMode.BindingForeground, (sender, e) =>
            {
                var caller = sender as MagicImage;
                if (caller != null)
                {
                    // This callback runs only when MagicMode changes. It binds Fill when the mode
                    // moves to BindingForeground and drops the binding when it moves away, and
                    // while the default is never changed it creates no binding.
                    if (caller.MagicMode == MagicMode.BindingForeground)
                    {
                        if (caller.TheVecImage.GetBindingExpression(Shape.FillProperty) == null) //bind once
                        {
                            var foregroundbinding = new Binding("Foreground") {ElementName = "MagicBox"};
                            caller.TheVecImage.SetBinding(Shape.FillProperty, foregroundbinding);
                        }
                    }
                    else
                    {
                        // Fill is cleared only when a binding is present, so a Fill value set
                        // locally without a binding stays in place.
                        if (caller.TheVecImage.GetBindingExpression(Shape.FillProperty) != null) //un-bind by default
                            caller.TheVecImage.ClearValue(Shape.FillProperty);
                    }
                }
            }));

        /// <summary>
        /// Cleared after the first Loaded, so the initial size is captured only once.
        /// </summary>
        private bool first = true;

        /// <summary>
        /// Ctor
        /// </summary>
        public MagicImage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the URI of the image source
        /// </summary>
        public string Source
        {
            get { return (string) GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the resource key of the vector image style
        /// </summary>
        public string ResourceKey
        {
            get { return (string)GetValue(ResourceKeyProperty); }
            set { SetValue(ResourceKeyProperty, value); }
        }

        /// <summary>
        /// Gets or sets a flag that applies the ratio size of the image
        /// </summary>
        public bool IsAppliedSizeRatio
        {
            get { return (bool)GetValue(IsAppliedSizeRatioProperty); }
            set { SetValue(IsAppliedSizeRatioProperty, value); }			
        }

        /// <summary>
        /// Gets or sets the way the image is stretched
        /// </summary>
        public Stretch Stretch
        {
            get { return (Stretch) GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }

        /// <summary>
        /// Gets or sets the magic mode of the image
        /// </summary>
        public MagicMode MagicMode
        {
            get { return (MagicMode) GetValue(MagicModeProperty); }
            set { SetValue(MagicModeProperty, value); }
        }

        private void MagicBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Example: Width 16, Height 20 and a ratio of 1.5 give 24 by 30. A second Loaded
            // computes again from 16 and 20, so the size stays 24 by 30 rather than growing. A
            // ratio of 1 or less leaves the current size as it is.
            if (IsAppliedSizeRatio)
            {
                if (first)
                {
                    // A Width or Height that was never set is NaN, and NaN times the ratio stays
                    // NaN, so that dimension remains automatic.
                    initialWidth = Width;
                    initialHeight = Height;
                    first = false;
                }

                // Any exception, including a failure to resolve IImageSizeManager, is swallowed,
                // and the control keeps the size it had.
                try
                {
                    var imgManager = ContainerAccessPoint.Container.Resolve<IImageSizeManager>();
                    double imageSizeRatio = imgManager.CurrentImageSizeRatio;
                    if (imgManager.CurrentImageSizeRatio > 1)
                    {
                        Width = initialWidth * imageSizeRatio;
                        Height = initialHeight * imageSizeRatio;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Has an empty body, so unloading resets neither the captured size nor the first flag.
        /// </summary>
        private void MagicBox_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
