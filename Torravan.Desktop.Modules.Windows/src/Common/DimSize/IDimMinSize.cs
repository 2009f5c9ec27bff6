/*
 * Pairs a base minimum size with an actual minimum size, and raises AddNew to notify listeners.
 */
using System;
namespace Torravan.Desktop.Modules.Windows.Common.DimSize
{
    public interface IDimMinSize
    {
        event EventHandler AddNew;

        System.Windows.Size ActualMinSize { get; set; }
        System.Windows.Size MinSizeBase { get; set; }
    }
}
