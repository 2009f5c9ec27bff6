/*
 * Declares start and stop calls for a flash effect and for an alarm, each keyed by a case id
 * string.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using System.Windows;
namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container.Flash
{
    public interface IFlashHelper
    {
        void StartFlash(string caseId);

        void StopFlash(string caseId);

        void StartAlarm(string caseId);

        void StopAlarm(string caseId);
    }
}
