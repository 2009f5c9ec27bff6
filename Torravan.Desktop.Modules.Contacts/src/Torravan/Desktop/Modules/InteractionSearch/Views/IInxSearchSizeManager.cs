/*
 * Declares the interaction search size manager: Init takes a default minimum width and height,
 * containers add their MSize with a visibility, and Refresh takes a container name and its
 * visibility.
 */
using System.ComponentModel;

using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.InteractionSearch.Views
{
    public interface IInxSearchSizeManager : ISizeManager, INotifyPropertyChanged
    {
        void Init(double defaultMinWidth, double defaultMinHeight);

        IMSize MinSize { get; }

        void AddMinSize(string nameContainer, Windows.Common.DimSize.MSize mSize, System.Windows.Visibility isVisible);

        void Refresh(string nameContainer, bool visible);
    }
}
