/*
 * Declares a size manager that collects minimum sizes per named container, together with their
 * visibility. Init takes the default minimum width and height, and Release ends its use.
 */
using System.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Windows.Views.Common.DimSize
{
    public interface IGadgetMyWorkspaceWndSizeManager : ISizeManager
    {
        bool LockMinSize { get; set; }

        void Init(double defaultMinWidth, double defaultMinHeight);

        void AddMinSize(string nameContainer, MSize mSize, Visibility isVisible);

        void RemoveMinSize(string nameContainer, MSize mSize);

        void Refresh(string nameContainer, bool visible);

        void Release();
    }
}
