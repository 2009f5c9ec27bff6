/*
 * Sizing contract for the workbins window. It exposes minimum sizes for the left and right sides
 * and the width of the side button list, and it tracks named panels inside containers.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.OpenMedia.View.DimSize
{
    /// <summary>
    /// Manager of size for the interaction window
    /// </summary>
    public interface IWorkbinsSizeManager : ISizeManager, INotifyPropertyChanged
    {
        IMSize MinSizeLeft { get; }

        IMSize MinSizeRight { get; }

        double WidthSideButtonItemsControl { get; set; }

        void Init(double defaultMinWidth, double defaultMinHeight);

        /// <summary>
        /// The last parameter is WPF's System.Windows.Visibility, not the Visibility enums declared
        /// in the chat and SMS models.
        /// </summary>
        void AddMinSize(string nameContainer, string panelName, MSize mSize, System.Windows.Visibility isVisible);

        void Refresh(string nameContainer, bool visible);

        void RefreshAll();
    }
}
