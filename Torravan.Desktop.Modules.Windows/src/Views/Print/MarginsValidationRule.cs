/*
 * Validates margin text typed in the print preview window and, whenever a value is accepted, asks
 * that window for a delayed preview refresh. A rejected value gets a failed result with a fixed
 * message. The window passed to the constructor supplies the scale factor used in the range check.
 */
using System;
using System.Windows.Controls;
using System.Globalization;
using System.Windows;

namespace Torravan.Desktop.Modules.Windows.Views.Print
{
    public class MarginsValidationRule : ValidationRule
    {
        private PrintPreviewWindow printPreviewWindow;
        
        public MarginsValidationRule(PrintPreviewWindow printPreviewWindow)
        {
            this.printPreviewWindow = printPreviewWindow;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                double number = 0;

                string data = value as string;
                try
                {
                    // Only digits with an optional decimal separator from cultureInfo are parsed,
                    // with no sign allowed. The scaled value must be at most 3.0, so with a scale
                    // of 1 the input "2.5" passes and "3.5" fails. Any exception, including one
                    // from the preview call, is swallowed below and ends in failure.
                    if (Double.TryParse(data, NumberStyles.AllowDecimalPoint, cultureInfo, out number) && number >= 0 && ((number * printPreviewWindow.MarginScaleUnit) <= 3.0))
                    {
                        printPreviewWindow.PreviewDocumentDelayed();
                        return new ValidationResult(true, null);
                    }
                }
                catch
                {
                    //nothing
                }
                
                
            }

            return new ValidationResult(false, "Validation error. Field input required.");
        }

        static ThicknessConverter thicknessConverter = new ThicknessConverter();
    }
}
