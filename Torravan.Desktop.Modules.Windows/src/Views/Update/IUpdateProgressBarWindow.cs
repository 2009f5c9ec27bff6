/*
 * Describes an update progress window whose model is a ClickOnce ApplicationDeployment, plus a
 * settable flag and a settable scale value.
 */
using Torravan.Desktop.Infrastructure;
using System.Deployment.Application;

namespace Torravan.Desktop.Modules.Windows.Views.Update
{
    public interface IUpdateProgressBarWindow : IView
    {
        ApplicationDeployment Model { get; set; }
        bool ForFileGroup { get; set; }
        double AccumulatorScale { get; set; }
    }
}
