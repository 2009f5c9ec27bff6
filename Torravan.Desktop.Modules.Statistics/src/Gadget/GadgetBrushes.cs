/*
 * Holds three shared background brushes for the OK, warning and critical levels. Each getter
 * returns an override when one has been set, and otherwise a built-in default. SetColors fills the
 * overrides from the named resources of a given element. Everything is static, so one call affects
 * every later reader in the process.
 */
using System.Windows;
using System.Windows.Media;

namespace Torravan.Desktop.Modules.Statistics.Gadget
{
    internal static class GadgetBrushes
    {
        /// <summary>
        /// The built-in fallbacks are fully opaque colours, used while the matching override is
        /// null.
        /// </summary>
        static SolidColorBrush brushOKDefault = new SolidColorBrush(Color.FromArgb(255, 249, 249, 249));
        static SolidColorBrush brushWarningDefault = new SolidColorBrush(Color.FromArgb(255, 255, 240, 200));
        static SolidColorBrush brushCriticalDefault = new SolidColorBrush(Color.FromArgb(255, 255, 200, 200));

        static SolidColorBrush brushOK;
        static SolidColorBrush brushWarning;
        static SolidColorBrush brushCritical;

        internal static SolidColorBrush BrushOK
        {
            get
            {
                return brushOK != null ? brushOK : brushOKDefault;
            }
            set
            {
                // Assigning null clears the override, so the next get returns the default again.
                if (value != brushOK)
                    brushOK = value;
            }
        }
        internal static SolidColorBrush BrushWarning
        {
            get
            {
                return brushWarning != null ? brushWarning : brushWarningDefault;
            }
            set
            {
                if (value != brushWarning)
                    brushWarning = value;
            }
        }
        internal static SolidColorBrush BrushCritical
        {
            get
            {
                return brushCritical != null ? brushCritical : brushCriticalDefault;
            }
            set
            {
                if (value != brushCritical)
                    brushCritical = value;
            }
        }

        /// <summary>
        /// A null element leaves the current brushes untouched.
        /// </summary>
        public static void SetColors(FrameworkElement element)
        {
            if (element != null)
            {
                try
                {
                    // FindResource throws when a key is missing, and the empty catch below
                    // swallows that. The assignments before the failing key keep their new values
                    // and the later ones stay as they were. A resource that is not a
                    // SolidColorBrush becomes null through "as", which falls back to the default.
                    BrushOK= element.FindResource("LightColorBrush") as SolidColorBrush;
                    BrushWarning = element.FindResource("Stat_Warning_Bckgrd") as SolidColorBrush;
                    BrushCritical = element.FindResource("Stat_Critical_Warning_Bckgrd") as SolidColorBrush;
                }
                catch
                {
                    // Nothing – go with defaults
                }
            }
        }
    }
}
