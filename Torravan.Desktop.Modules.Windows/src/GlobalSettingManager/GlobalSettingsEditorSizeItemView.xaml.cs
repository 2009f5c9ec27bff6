/*
 * Backs a menu item whose slider sets the editor zoom as a percentage and stores it in the shared
 * global settings under EditorFontSize. The constructor reads the allowed percent range from
 * configuration and resolves the settings store. It seeds the stored value from the default zoom
 * when none exists, then assigns Range, whose setter converts percent to the stored value. A range
 * whose ends are equal hides the item. Later, the Loaded handlers apply the bounds to the slider
 * and label the reset button, and a click moves the slider to 100 or the nearest bound.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.GlobalSettingManager
{
    /// <summary>
    /// Interaction logic for GlobalSettingsEditorSizeItemView.xaml
    /// </summary>
    public partial class GlobalSettingsEditorSizeItemView : MenuItem, IGlobalSettingsEditorSizeItemView
    {
        #region Constants

        private const string RangeKey = "EditorFontSize";
        private const double RangeMin = 1.0;

        /// <summary>
        /// Factor from the slider percent to the stored value (see ConvertSliderValue); the stored
        /// value is divided by it to get the percent back.
        /// </summary>
        private const double SliderFactor = 0.12;

        #endregion

        #region High contrast

        /// <summary>
        /// Resolves the theme manager from the global container on first use and caches it. Reports
        /// false when none resolves.
        /// </summary>
        bool IsHighContrast
        {
            get
            {
                if (theManager == null)
                {
                    theManager = ContainerAccessPoint.Container.Resolve<IThemeManager>();
                }
                return theManager != null && theManager.CurrentTheme.IsHighContrast;
            }
        }

        #endregion

        #region Private data
        IThemeManager theManager;
        IGlobalSetting RangeValue;
        double? range;
        #endregion

        #region Properties
        public double? Range
        {
            get { return range; }
            set
            {
                if (!AboutEqual(range, value))
                {
                    range = value;
                    RangeValue.Set(RangeKey, ConvertSliderValue(Convert.ToDouble(range)));
                }
            }
        }

        private double ConvertSliderValue(double procentValue)
        {
            // Example: 150 percent becomes 0.12 × 150 = 18. The constructor divides by the factor
            // to go back: 18 / 0.12 = 150.
            return SliderFactor * procentValue;
        }

        /// <summary>
        /// Percent bounds. These defaults remain when the configured range has more than two
        /// comma-separated parts.
        /// </summary>
        public double zoomMin = 100;
        public double zoomMax = 200;

        #endregion

        #region Constructors

        public GlobalSettingsEditorSizeItemView(IUnityContainer container, ILogger log)
        {
            InitializeComponent();
            this.log = log.CreateChildLogger("GlobalSettingsEditorSizeItemView");
            this.container = container;
            // The configured range is either "min,max" or a single fixed value. A part that fails
            // to parse leaves 0 in its bound, because TryParse writes 0 on failure. A single value
            // outside 10–300 is reset to 100 here, while bad two-part bounds are corrected only in
            // zoomSlider_Loaded.
            var fonts = WindowsOptions.Default.GUIEditorZoomRange.Split(',');
            if (fonts.Length == 2)
            {
                double.TryParse(fonts[0], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out zoomMin);
                double.TryParse(fonts[1], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out zoomMax);
            }
            if (fonts.Length == 1)
            {
                double.TryParse(fonts[0], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out zoomMin);
                if (zoomMin < 10 || zoomMin > 300)
                {
                    zoomMin = 100;
                    log.Error("GlobalSettingsEditorSizeItemView Exception: Wrong zoom level was set in configuration. Resetting to default.");
                }
                zoomMax = zoomMin;

            }
            if (fonts.Length == 0)
            {
                zoomMax = 100;
                zoomMin = 100;
            }
            // Bounds are whole percentages, e.g. 99.6 becomes 100.
            zoomMin = Math.Round(zoomMin);
            zoomMax = Math.Round(zoomMax);
            try
            {
                RangeValue = container.Resolve<IGlobalSetting>();
				var rangevallue = RangeValue.Get(RangeKey) as double?;
                // Seeds the store from the configured default zoom only when no double is stored
                // yet, so an existing stored double is kept.
                if (!rangevallue.HasValue)
                {
                    RangeValue.Set(RangeKey, ConvertSliderValue(Convert.ToDouble(WindowsOptions.Default.GUIEditorZoom)));
                }

                // A fixed range, such as the single value 120, pins Range to that value and
                // collapses the item, since there is nothing to slide.
                if (AboutEqual(zoomMax, zoomMin))
                {
                    Range = zoomMin;
                    this.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Otherwise Range is recovered from the store, e.g. 24 / 0.12 = 200. A missing
                    // or non-double entry gives null.
                    Range = (RangeValue.Get(RangeKey) as double?) / SliderFactor;
                }

                // Clamps into [zoomMin, zoomMax]. For example, with 100,200 a stored 30 (250
                // percent) becomes 200 and the store is rewritten to 24. Lifted comparisons with
                // null are false, so a null Range is left unchanged.
                if ((zoomMax < Range) && (Range != null))
                {
                    Range = zoomMax;
                }
                else if ((zoomMin > Range) && (Range != null))
                {
                    Range = zoomMin;
                }
            }
            catch (Exception ex)
            {
                // A failure while resolving or reading the store is logged. Range keeps whatever
                // had been assigned before the failure.
                log.Error("GlobalSettingsEditorSizeItemView Exception:", ex);
            }
        }
        #endregion

        #region Zoom controls

        private void zoomSlider_Loaded(object sender, RoutedEventArgs e)
        {
            var zoomSlider = sender as Slider;
            if (zoomSlider != null)
            {
                // Inverted or out-of-bounds limits fall back to 100–200, and the slider is put at
                // 100 before the limits are applied.
                if (zoomMax < zoomMin || zoomMin < 10 || zoomMax > 300)
                {
                    zoomMin = 100;
                    zoomMax = 200;
                    zoomSlider.Value = 100;
                    log.Error("GlobalSettingsEditorSizeItemView Exception: Incorrect zoom range was set in configuration. Resetting to default.");
                }
                zoomSlider.Minimum = zoomMin;
                zoomSlider.Maximum = zoomMax;
            }
        }

        private void ResetZoomButton_Click(object sender, RoutedEventArgs e)
        {
            var value = 100.0;
            var resetZoomButton = sender as Button;
            if (resetZoomButton != null)
            {
                // The slider lives in the menu item's template, so it is found by name there
                // rather than through sender.
                var zoomSlider = (Slider)menuItemSlider.Template.FindName("zoomSlider", menuItemSlider);
                if (zoomSlider != null)
                {
                    // The reset target is 100 clamped into the range: 80–150 gives 100, 50–90
                    // gives 90, and 120–200 gives 120. When no case applies, as with 100–100, it
                    // stays 100.
                    if ((zoomMin < 100) & (zoomMax > 100)) value = 100.0;
                    if ((zoomMin < 100) & (zoomMax <= 100)) value = zoomMax;
                    if ((zoomMin >= 100) & (zoomMax > 100)) value = zoomMin;
                    zoomSlider.Value = value;
                }
            }
        }

        private void ResetZoomButton_Loaded(object sender, RoutedEventArgs e)
        {
            var value = 100.0;
            var resetZoomButton = sender as Button;
            // The translated pattern, with an English fallback, takes the percentage as {0}.
            var tooltipContent = LanguageDictionary.Current.Translate("Windows.ToolbarView.MenuItemResetEditorZoom", "String", "Set zoom level to {0}%", typeof(string)) as string;
            if (resetZoomButton != null)
            {
                // Same choice as ResetZoomButton_Click, so the tooltip names the value a click
                // will set.
                if ((zoomMin < 100) & (zoomMax > 100)) value = 100.0;
                if ((zoomMin < 100) & (zoomMax <= 100)) value = zoomMax;
                if ((zoomMin >= 100) & (zoomMax > 100)) value = zoomMin;
                resetZoomButton.ToolTip = String.Format(tooltipContent, value.ToString());
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Relative comparison in which the tolerance scales with the larger magnitude. For
        /// example, 200 and 200 + 1e-14 count as equal, since the tolerance is 200 × 1e-15 = 2e-13.
        /// A null on either side counts as unequal, so two nulls are not equal.
        /// </summary>
        public static bool AboutEqual(double? x, double? y)
        {
            if (!x.HasValue || !y.HasValue) return false;

            var tolerance = Math.Max(Math.Abs(x.Value), Math.Abs(y.Value)) * 1E-15;
            return Math.Abs(x.Value - y.Value) <= tolerance;
        }

        private void menuItemEditorZoom_Loaded(object sender, RoutedEventArgs e)
        {
            // Choose brighter color in HC theme
            if (IsHighContrast)
            {
                // In high contrast the item's foreground is replaced by the lighter brush
                // resource. A resource of another type leaves the foreground unchanged.
                var controlForegroundBrush = menuItemEditorZoom.FindResource("LightControlForegroundBrush") as System.Windows.Media.SolidColorBrush;
                if (controlForegroundBrush != null)
                {
                    Foreground = controlForegroundBrush;
                }
            }
        }

        #endregion

        #region privates
        private readonly IUnityContainer container;
        private readonly ILogger log;
        #endregion
    }
}
