/*
 * Parses a string of the form "width;height" into two positive doubles. For example, "640;480"
 * gives width 640 and height 480 and returns true.
 */
using System;
using System.Globalization;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    /// <summary>
    /// Parses a iframe size content to maintain aspect ratio
    /// </summary>
    class WebBrowserSize
    {
        public static bool GetSize( string rawData, out double width, out double height)
        {
            // Both outputs are zeroed first, so every false return leaves them at 0.
            width = 0.0d;
            height = 0.0d;

            if (!string.IsNullOrEmpty(rawData))
            {
                string[] sizes = rawData.Split(new char[] {';'});
                double resWidth = 0;
                double resHeight = 0;
                // Needs exactly two parts, both parsing as floats under the current culture (null
                // provider), and both strictly positive. "640;0" and "1;2;3" return false.
                if (sizes.Length == 2
                    && double.TryParse(sizes[0], System.Globalization.NumberStyles.Float, null, out resWidth)
                    && double.TryParse(sizes [1], NumberStyles.Float, null, out resHeight) && resHeight > 0 && resWidth > 0)
                {
                    width = resWidth;
                    height = resHeight;
                    return true;
                }
            }
            return false;
        }
    }
}
