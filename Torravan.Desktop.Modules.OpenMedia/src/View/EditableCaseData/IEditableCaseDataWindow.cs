/*
 * View for the case data edit window. It holds its model and can replace the default items source
 * with a WPF Binding.
 */
using System.Windows.Data;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.View.EditableCaseData
{
    public interface IEditableCaseDataWindow : IView
	{
        IEditableCaseDataWindowModel Model { get; set; }

	    void ChangeDefaultItemsSource(Binding binding);
	}
}
