/*
 * Change-password view model exposing the version, user name, agent and application core, with a
 * settable mode that picks the password-change case. ChangePassword takes the old, new and
 * confirmation passwords and returns a bool.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.Windows.Views.Authentication.ChangePassword
{
    public interface IAuthenticationChangePasswordViewModel : INotifyPropertyChanged
    {
        string Version { get; }
        string UserName { get; }
        IAgent Agent { get; }
        AuthentificationChangePasswordMode Mode { get; set; }
        
        bool ChangePassword(string oldPassword, string newPassword, string confirmationPassword);
        Torravan.Desktop.Modules.Windows.Views.Toolbar.IApplicationCore ApplicationCore { get; }
    }
}
