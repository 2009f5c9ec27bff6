/*
 * Case header view that holds its case view model and a settable automation name.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface ICaseHeaderView : IView 
    {
        ICaseViewModel Model { get; set; }
        string AutomationName { get; set; }
    }
}
