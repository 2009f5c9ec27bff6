/*
 * Turns a disposition-code tree item into tooltip text for a WPF binding. A DCCode or DCFolder
 * supplies its Description; if that is null, empty or whitespace, a DCCode falls back to its
 * DisplayName, while a folder or any other value yields null.
 */
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.Windows
{
    [ValueConversion(typeof(Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction), typeof(System.Windows.Media.ImageSource))]
    public class DescriptionToToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DCCode dccode = value as DCCode;
            DCFolder folder = value as DCFolder;
            string desc = null;

            if (dccode != null)
            {
                desc = dccode.Description;
            }
            else if (folder != null)
            {
                desc = folder.Description;
            }

            if (!string.IsNullOrWhiteSpace(desc))
            {
                return desc;
            }
            else if (dccode != null)
            {
                return dccode.DisplayName;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing tells WPF to leave the source unchanged, so the tooltip only flows
            // one way.
            return Binding.DoNothing;
        }
    }
}
