/*
 * Declares the about window, exposing its IAboutViewModel.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Help
{
    public interface IAboutWindow : IView
    {
        IAboutViewModel Model { get; set; }
    }
}
