/*
 * Reports which axes of two sizes compare equal: neither, width only, height only, or both.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Windows.Common.DimSize
{
    public enum MSizeEqual
    {
        WidthAndHeightNoEqual,
        OnlyWidthEqual,
        OnlyHeightEqual,
        WidthAndHeightEqual
    }
}
