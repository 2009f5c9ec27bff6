/*
 * Declares the tab detail size manager, which keeps minimum sizes per named container like the
 * interaction size manager and adds RefreshAll, which takes no container name.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Contacts.DimSizeWnd
{
    public interface ITabDetailViewSizeManager : ISizeManager, INotifyPropertyChanged
    {
        void Init(double defaultMinWidth, double defaultMinHeight);

        void AddMinSize(string nameContainer, MSize mSize, System.Windows.Visibility isVisible);

        void Refresh(string nameContainer, bool visible);

        void RefreshAll();

        void RemoveMinSize(string nameContainer, MSize mSize);
    }
}
