/*
 * Reads a named customised property of a workbin item for display, with the property name passed
 * as the converter parameter, and turns some values into readable text.
 */
using System;
using System.Linq;
using System.Windows.Data;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;
using Torravan.Desktop.WPFCommon;
using System.Text.RegularExpressions;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Desktop.Modules.OpenMedia
{
    [ValueConversion(typeof(IItemWorkbins),typeof(string))]
    public class WorkbinInteractionPropertyAccessor : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// A value that is not an IItemWorkbins returns the parameter itself, and a null parameter
        /// returns "". A property the item does not contain reads as "".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is IItemWorkbins))
            {
                return parameter as string;
            }
            
            string p = parameter as string;
            if (p == null)
            {
                return "";
            }

            IItemWorkbins item = value as IItemWorkbins;
            if (item != null)
            {
                string customValue;
                if (item.CustomizedProperties.Contains(p))
                {
                    customValue = item.CustomizedProperties[p];
                }
                else
                {
                    customValue = "";
                }

                switch (p)
                {
                    // Only a single-digit value is parsed, and if it is a defined InteractionState
                    // its name is returned. Otherwise the raw text falls through to the return
                    // below, so "12" is returned unchanged.
                    case "InteractionState":
                         {
                            Regex rex = new Regex(@"^\d$"); // match the number if it's entiere not just the first char ^[1][1]$
                            if (rex.IsMatch(customValue))
                            {
                                int res = -1;
                                res = Int32.Parse(customValue);
                                if (Enum.IsDefined(typeof(InteractionState), res))
                                {
                                    InteractionState state = (InteractionState)res;
                                    return state.ToString();
                                }
                            }
                        }
                        break;
                    // Address lists pass through ConverterHelper.RemoveCRLF before display; every
                    // other property is returned as stored.
                    case "CcAddresses":
                    case "BccAddresses":
                    case "To":
                        return ConverterHelper.RemoveCRLF(customValue);
                }
                return customValue;
            }

            return "";            
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
