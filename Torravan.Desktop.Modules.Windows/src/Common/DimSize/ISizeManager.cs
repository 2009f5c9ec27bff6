/*
 * Base sizing contract: a read-only MinSize, a settable border delta and a LockMinSize flag, plus
 * setters that change the minimum without raising property notifications.
 */
using System.ComponentModel;
using System.Windows;

namespace Torravan.Desktop.Modules.Windows.Common.DimSize
{
    public interface ISizeManager : INotifyPropertyChanged
    {
        IMSize MinSize { get; }

        IMSize DeltaMainBorder { get; set; }

        bool LockMinSize { get; set; }

        bool SetMinSizeSilent(double width, double height);
        void SetMinSizeHeightWithoutPropertyChange(double height);
        void SetMinSizeWidthWithoutPropertyChange(double width);
    }
}
