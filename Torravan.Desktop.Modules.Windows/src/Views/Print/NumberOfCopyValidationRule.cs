/*
 * Validates the copy count entered in the print preview window and accepts only a positive whole
 * number.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace Torravan.Desktop.Modules.Windows.Views.Print
{
    public class NumberOfCopyValidationRule : ValidationRule
    {
        private PrintPreviewWindow printPreviewWindow;

        public NumberOfCopyValidationRule(PrintPreviewWindow printPreviewWindow)
        {
            this.printPreviewWindow = printPreviewWindow;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                int number = 0;

                string data = value as string;
                // TryParse fails on null, on non-numeric text and on values beyond the int range.
                // So "3" passes, while "0", "-2", "1.5" and "99999999999" all fail.
                if (Int32.TryParse(data, out number) && number > 0)
                {
                    return new ValidationResult(true, null);
                }
            }

            return new ValidationResult(false, "Validation error. Field input required.");
        }
    }
}
