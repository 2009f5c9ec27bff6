/*
 * Declares a size manager keyed by control objects rather than names. After Init sets the default
 * minimum width and height, minimum sizes are added and removed per control.
 */
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Windows.Views.Common.DimSize
{
    public interface IMainToolbarInteractionSizeManager : ISizeManager
    {
        void Init(double defaultMinWidth, double defaultMinHeight);

        void AddMinSize(object control, MSize mSize);

        void RemoveMinSize(object control, MSize mSize);

        void Release();
    }
}
