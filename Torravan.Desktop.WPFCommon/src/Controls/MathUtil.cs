namespace Torravan.Desktop.WPFCommon.Controls
{
    internal static class MathUtil
    {
        /// <summary>
        /// The number in text brought into minValue..maxValue; minValue when text is no number.
        /// </summary>
        public static int ValidateNumber(string text, int minValue, int maxValue)
        {
            int number;
            if (!int.TryParse(text, out number)) return minValue;
            return number < minValue ? minValue : number > maxValue ? maxValue : number;
        }
    }
}
