/*
 * Controller for case views shown in the main toolbar. It inherits the broadcast interaction
 * receiver contract and raises events when a case view is created or closed. It also offers show,
 * hide and query operations keyed by case id over CaseViewsList.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.Windows.Interactions;
using ComponentObjectModel = Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using ProtocolObjects = Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public interface IMainToolbarInteractionsController : IBroadCastInteractionEventController
    {
        void Initialize();

        event System.EventHandler<CaseViewEventArgs> CaseViewCreated;

        event System.EventHandler<CaseViewEventArgs> CaseViewClosed;

        IList<ICaseView> CaseViewsList { get; }
        bool ShowCaseView(string caseId);
        void HideCaseView(string caseId);
        /// <summary>
        /// Unlike HideCaseView, this toggle returns a bool, so a caller can learn its outcome.
        /// </summary>
        bool ShowHideCaseView(string caseId);
        void HideCaseViews();
        bool IsOpenedCaseView(string caseId);
        bool IsActiveCaseView();
        bool IsExist(string caseId);
    }
}
