/*
 * Window-level view model that maps case IDs to case controllers, tracks the active one, and
 * answers whether it holds a given case or interaction ID. CanClose sits next to the closing
 * flags, with a separate flag for closing by the X button. GetCaseIdOfWindow returns the case IDs
 * as a list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows.Views.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface IInteractionsWindowViewModel :  INotifyPropertyChanged
    {
        IAgent Agent { get; }
        IApplicationCore ApplicationCore { get; }
        string Uid { get; set; }
        bool CanClose();
        IDictionary<string, ICaseController> CaseControllerByCaseId { get; }
        bool HasCaseId(string caseId);
        ICaseController GetCaseControllerByCaseId(string caseId);
        ICaseController ActiveCaseController { get; set; }
        bool HasInteractionId(string interactionId);
        bool IsInternalCommunicationWindows { get; set; }
        bool IsClosingWindow { get; set; }
        bool IsClosingWindowByX { get; set; }
        IList<string> GetCaseIdOfWindow();
    }
}
