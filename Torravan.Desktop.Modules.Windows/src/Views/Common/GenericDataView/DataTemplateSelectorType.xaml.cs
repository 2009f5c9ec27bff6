/*
 * Picks the DataTemplate used to edit a CaseData value and looks it up as a resource from the
 * container element. An AdvancedConfig "display-type" entry takes priority. Without one, the
 * runtime type of GraphicDataValue decides. Null items, unknown types and unmatched values all get
 * TemplateCustString.
 */
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    public class DataTemplateSelectorType : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            if (item == null && element != null)
            {
                return element.FindResource("TemplateCustString") as DataTemplate;
            }
            
            var caseData = item as CaseData;
            if (caseData != null)
            {
                var value = caseData.GraphicDataValue;

                string typeValue = null;
                // A display-type entry that is not a string becomes null through the "as" cast and
                // is then treated as absent.
                if (caseData.AdvancedConfig != null && caseData.AdvancedConfig.ContainsKey("display-type"))
                {
                    // Get type value
                    typeValue = caseData.AdvancedConfig["display-type"] as string;
                }

                if (element != null)
                {
                    // Tests run in the order bool, string, int, float, enum, date, and the first
                    // hit wins. Example: display-type "int" gives TemplateDecimal whatever the
                    // value's type. With no display-type, a long value gives TemplateDecimal, but
                    // a boxed int matches nothing and gets TemplateCustString.
                    if (typeValue == "bool" || (string.IsNullOrEmpty(typeValue) && value is bool))
                    {
                        return element.FindResource("TemplateBoolean") as DataTemplate;
                    }
                    if (typeValue == "string" || (string.IsNullOrEmpty(typeValue) && value is CustString))
                    {
                        return element.FindResource("TemplateCustString") as DataTemplate;
                    }
                    if (typeValue == "int" || (string.IsNullOrEmpty(typeValue) && value is long))
                    {
                        return element.FindResource("TemplateDecimal") as DataTemplate;
                    }
                    if (typeValue == "float" || (string.IsNullOrEmpty(typeValue) && value is float))
                    {
                        return element.FindResource("TemplateSingle") as DataTemplate;
                    }
                    if (typeValue == "enum" || (string.IsNullOrEmpty(typeValue) && value is SelectFromList))
                    {
                        return element.FindResource("TemplateSelectFromList") as DataTemplate;
                    }
                    if (typeValue == "date" || (string.IsNullOrEmpty(typeValue) && value is System.DateTime))
                    {
                        return element.FindResource("TemplateDateTime") as DataTemplate;
                    }
                }
            }
            if (element != null)
            {
                return element.FindResource("TemplateCustString") as DataTemplate;
            }
            // Reached only when the container is not a FrameworkElement, so there is nowhere to
            // look up a resource.
            return null;
        }
    }
}
