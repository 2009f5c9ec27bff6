/*
 * Declares a data view with its model. ChangeDefaultItemsSource takes a WPF Binding for the items
 * it displays.
 */
using System.Windows.Data;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    public interface IGenericDataView : IView
    {
        IGenericDataViewModel Model { get; set; }
        void ChangeDefaultItemsSource(Binding binding);
    }
}
