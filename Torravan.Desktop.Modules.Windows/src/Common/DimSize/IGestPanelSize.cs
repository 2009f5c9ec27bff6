/*
 * Describes a panel's sizing state: a bindable list of MSize minimums, an empty size, a visibility
 * offset and a visibility value. The greatest minimum can be asked for either as a whole MSize or
 * for one coordinate named by a string.
 */
using System.Collections.ObjectModel;
using System.Windows;
namespace Torravan.Desktop.Modules.Windows.Common.DimSize
{
    public interface IGestPanelSize : System.ComponentModel.INotifyPropertyChanged
    {
        ObservableCollection<MSize> ListMinSize { get; set; }
        MSize EmptySize { get; set; }
        MSize OffsetSizeIsVisible { get; set; }
        Visibility IsVisible { get; set; }
        object NameObject { get; set; }
        string NameClass { get; set; }

        void Init();
        MSize GetTheGreatestMinSize();
        double GetTheGreatestMinSize(string coordName);
    }
}
