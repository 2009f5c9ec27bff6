/*
 * Builds the label text for a response list entry from three bound values: the name, a relevancy
 * score and the item. The score is appended as a percentage, and the label is blanked for nested
 * categories.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.StandardResponse
{
    public class StringAppendConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 0)
                return "";

            // A name that is missing, not a string, or empty shows the literal "Empty string".
            if (string.IsNullOrEmpty(values[0] as string))
                return "Empty string";
             
            StringBuilder sb = new StringBuilder();

            sb.Append(values[0] as string);
            
            if (values[1] is float)
            {
                float relevancy = (float)values[1];
                // For example, "Greeting" with 42f gives "Greeting ( 42% )", while a negative
                // score such as -1 leaves just "Greeting".
                if (relevancy >= 0)
                {
                    sb.Append(" ( " + relevancy.ToString() + "% )");
                }
            }
           
            if (values[2] is SRLItemViewModel)
            {

                SRLItemViewModel item = values[2] as SRLItemViewModel;
                // A category with a parent returns "" whatever its name and score; a root
                // category, whose Parent is null, keeps its text.
                if (item.Parent != null && item.Type.Equals("Category"))
                {
                    return "";

                }
            }

            return sb.ToString();
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
