/*
 * Contract for a width and height pair that notifies bindings, with silent setters beside the
 * notifying ones and refresh methods for each axis.
 */
using System.ComponentModel;
namespace Torravan.Desktop.Modules.Windows.Common.DimSize
{
    public interface IMSize : INotifyPropertyChanged
    {
        double Width { get; set; }
        double Height { get; set; }

        void SetWidthSilence(double val);
        void SetHeightSilence(double val);

        bool SetMinSizeSilent(double width, double height);
        /// <summary>
        /// Works like the two-argument form, but also reports width and height separately through
        /// the out flags.
        /// </summary>
        bool SetMinSizeSilent(double width, double height, out bool widthChanged, out bool heightChanged);
        bool SetMinSize(double width, double height);

        void RefreshWidth();
        void RefreshHeight();

        void AutoRefresh(bool refreshWidth, bool refreshHeight);
    }
}
