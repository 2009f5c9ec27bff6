/*
 * Coordinates case views across containers. Callers register a status object per case id, select
 * or show a case view through an IView, switch its display mode, keep a per-case context
 * dictionary, and query the current and selected case ids. It raises creation and closing events
 * for case views, and a PublishActionEvent carrying a ManagementAction. It also exposes two
 * floating-mode flags and can dim and restore the main toolbar area.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public interface IManagerInteractionContainer :  INotifyPropertyChanged
                         
    {
        bool IsItPossibleToUseFloatingMode { get; set; }

        bool CanUseFloatingMode { get; set; }

        void SelectCaseView(string caseId, IView controller);

        void SelectCaseView(string caseId, IView controller, int delayPopup);

        bool IsDisplayed(string caseId);

        void ShowCaseView(string caseId, IView controller);

        void SwitchMode(string caseId, IView controller);

        DisplayMode GetDisplayMode(string caseId);

        void ShowCaseViewInMainToolBar(string caseId, string viewName);

        event System.EventHandler<CaseViewEventArgs> CaseViewCreated;

        event System.EventHandler<CaseViewEventArgs> CaseViewClosed;

        event System.EventHandler<EventArgs<ManagementAction>> PublishActionEvent;

        void HideCaseViews();
        void DimMainToolBarArea();
        void RestoreMainToolBarArea();

        void Register(string caseId, ICaseViewStatus caseViewStatus);

        void Unregister(string caseId);

        void SetCaseContext(string caseId, IDictionary<string, object> context );

        IDictionary<string, object> GetCaseContext(string caseId);

        IList<string> GetCurrentCaseIds();

        string GetSelectedCaseId();
    }

}
