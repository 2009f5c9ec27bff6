/*
 * Declares a size manager that tracks minimum sizes per named container: Init sets a default
 * minimum width and height, containers add or remove their MSize with a visibility, and Refresh
 * and UpdateOnlyListResizeContainer take a container name and its visibility.
 */
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.DimSizeWnd
{
    public interface IInteractionContactSizeManager : INotifyPropertyChanged
    {
        void Init(double defaultMinWidth, double defaultMinHeight);
        IMSize MinSize { get; }

        IMSize DeltaMainBorder { get; set; }

        void AddMinSize(string nameContainer, Windows.Common.DimSize.MSize mSize, System.Windows.Visibility isVisible);

        void RemoveMinSize(string nameContainer, Windows.Common.DimSize.MSize mSize);

        void UpdateOnlyListResizeContainer(string nameContainer, bool visible);

        void Refresh(string nameContainer, bool visible);
    }
}
