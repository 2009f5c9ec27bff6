/*
 * Popup counterpart of the main toolbar controller: it receives broadcast interaction events and
 * raises case view creation and closing events. It shows or selects a case view anchored to a
 * UIElement placement target, and can look up the popup view for a case id.
 */
using System;
using System.Windows;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public interface IPopupInteractionsController : IBroadCastInteractionEventController
    {
        void Initialize();

        event System.EventHandler<CaseViewEventArgs> CaseViewCreated;

        event System.EventHandler<CaseViewEventArgs> CaseViewClosed;

        IPopupInteractionContainerView GetPopupInteractionContainerViewByCaseId(string caseId);

        bool ShowCaseView(string caseId, UIElement placementTarget);

        bool SelectCaseView(string caseId, UIElement placementTarget);

        void HideCaseViews();
        bool IsOpenedCaseView(string caseId);
        bool IsActiveCaseView();
        bool IsExist(string caseId);
    }
}
