/*
 * Validates the page-range text of the print preview window as a comma-separated list of pages and
 * ranges. It requests a delayed preview refresh each time the text is accepted.
 */
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Globalization;

namespace Torravan.Desktop.Modules.Windows.Views.Print
{
    public class PagesRangeValidationRule : ValidationRule
    {
        private PrintPreviewWindow printPreviewWindow;

        public PagesRangeValidationRule(PrintPreviewWindow printPreviewWindow)
        {
            this.printPreviewWindow = printPreviewWindow;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string data = value as string;

            if (data != null)
            {
                // Empty text is accepted, as is text that the pattern below matches in full.
                // Null or non-string values always fail.
                if (data.Length == 0 || regex.Match(data).Success)
                {
                    printPreviewWindow.PreviewDocumentDelayed();
                    return new ValidationResult(true, null);
                }
            }

            return new ValidationResult(false, "Validation error. Field input required.");
        }

        /// <summary>
        /// Matches one or more items separated by commas, where each item is a page number or two
        /// numbers joined by a hyphen. Whitespace is allowed around items and separators, and \z
        /// ties the match to the very end. For example " 1, 3 - 5 " matches, while "3-", "1,,2" and
        /// "a" do not.
        /// </summary>
        static Regex regex = new Regex(@"^\s*(([0-9]+|[0-9]+\s*\-\s*[0-9]+)(\s*,\s*([0-9]+|[0-9]+\s*\-\s*[0-9]+))*)\s*\z", RegexOptions.Singleline);
    }
}
