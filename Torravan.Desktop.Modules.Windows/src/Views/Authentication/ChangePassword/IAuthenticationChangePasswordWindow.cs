/*
 * Change-password window holding a settable IAuthenticationChangePasswordViewModel as its model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Authentication.ChangePassword
{
    public interface IAuthenticationChangePasswordWindow : IView
    {
        IAuthenticationChangePasswordViewModel Model { get; set; }
    }
}
