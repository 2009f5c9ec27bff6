/*
 * Authentication window holding a settable IAuthenticationViewModel.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Authentication
{
    public interface IAuthenticationWindow : IView 
    {
        IAuthenticationViewModel Model { get; set; }
    }
}
