/*
 * Login view exposing its IMainLoginViewModel as a settable Model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Login.MainLogin
{
    public interface IMainLoginView : IView
    {
        IMainLoginViewModel Model { get; set; }
    }
}
