/*
 * Checks a float against optional lower and upper limits supplied as arbitrary objects. Each limit
 * is turned into text, the current culture's decimal separator is replaced with a dot, and the
 * text is parsed with en-US rules. A missing or unparsable min becomes 0, and a missing or
 * unparsable max becomes float.MaxValue. The save check enforces both bounds, while the edit check
 * applies the lower bound only when it is 0.
 */
using System;
using System.Globalization;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    public static class FloatComparison
    {
        public static bool IsFloatValidForSave(float floatVal, object minValue, object maxValue)
        {
            //check min threshold (optional)
            float min = 0;
            NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
            if (minValue != null)
            {
                // Example: under a culture that uses a comma separator, a min of 2.5 prints as
                // "2,5". It is rewritten to "2.5" and parsed as 2.5.
                string minText = minValue.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                if (!float.TryParse(minText, NumberStyles.Any, nfi, out min))
                {
                    min = 0;
                }
            }

            //check max threshold (optional)
            float max = float.MaxValue;
            if (maxValue != null)
            {
                string maxText = maxValue.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                if (!float.TryParse(maxText, NumberStyles.Any, nfi, out max))
                {
                    max = float.MaxValue;
                }
            }

            //all thresholds checked
            if (min > floatVal || max < floatVal)
                return false;

            return true;
        }
        /// <summary>
        /// Same parsing as IsFloatValidForSave; only the final comparison differs.
        /// </summary>
        public static bool IsFloatValidForEdit(float floatVal, object minValue, object maxValue)
        {
            //check min threshold (optional)
            float min = 0;
            NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
            if (minValue != null)
            {
                string minText = minValue.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                if (!float.TryParse(minText, NumberStyles.Any, nfi, out min))
                {
                    min = 0;
                }
            }

            //check max threshold (optional)
            float max = float.MaxValue;
            if (maxValue != null)
            {
                string maxText = maxValue.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                if (!float.TryParse(maxText, NumberStyles.Any, nfi, out max))
                {
                    max = float.MaxValue;
                }
            }

            //all thresholds checked
            if ((min > floatVal && min == 0) || max < floatVal)
                return false;

            return true;
        }
    }
}
