/*
 * Declares a view contract that exposes its INegociatedLogoutViewModel through a settable Model
 * property.
 */
using Torravan.Desktop.Infrastructure;
namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign.Negociated
{
    public interface INegociatedLogoutView : IView
    {
        INegociatedLogoutViewModel Model { get; set; }
    }
}
