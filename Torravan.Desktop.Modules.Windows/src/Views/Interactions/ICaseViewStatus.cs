/*
 * Declares the display state of a case view and raises PropertyChanged. It holds the current
 * DisplayMode, the array of modes it may take, the selection, a first-time flag and the main media
 * type.
 */
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions
{
    public interface ICaseViewStatus : INotifyPropertyChanged
    {
        DisplayMode DisplayMode { get; set; }
        bool IsSelected { get; set; }
        bool IsFirstTime { get; set; }
        string MainMediaType { get; set; }
        DisplayMode[] AuthorizedDisplayModes { get; set; }
    }
}
