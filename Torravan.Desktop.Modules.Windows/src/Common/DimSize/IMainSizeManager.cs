/*
 * Extends ISizeManager with a workplace minimum size and registers content minimums per named
 * container. A content is given either by a name or by the UserControl itself, together with its
 * visibility. Init supplies the default minimum width and height.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.Windows.Common.DimSize
{
    public interface IMainSizeManager : ISizeManager, INotifyPropertyChanged
    {
        IMSize MinSizeWorkplace { get; }

        void Init(double defaultMinWidth, double defaultMinHeight);
        void Refresh(string nameContainer, bool visible);
        void AddMinSize(string nameContent, string nameContainer, MSize mSize, Visibility isVisible);
        void AddMinSize(string nameContainer, UserControl userControl, MSize mSize, Visibility isVisible);
        void AskRecalcMinSize();
        void AddConstraintHeight(FrameworkElement element);
        void SetMainContentControl(FrameworkElement element);
    }
}
