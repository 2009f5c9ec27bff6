/*
 * Declares the workbins view: an IView with minimum-size support and change notification that owns
 * its model. Callers drive it by listing names, loading content for one name, clearing or
 * restoring the selection detail, and pushing updated case data for an interaction id. Bulk
 * actions are bracketed by ActionStarted and ActionCompleted, the latter carrying a context id and
 * an auto-refresh flag.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.OpenMedia.Windows;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using System.ComponentModel;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.OpenMedia.View.EditableCaseData;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using System.Windows.Forms;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
    public interface IWorkbinsView : IView, IMin, INotifyPropertyChanged
    {
        IWorkbinsViewModel Model { get; set; }

        string[] GetListOfNames();

        void GetContent(string Name);

        void ClearInfoDetail();

        void SelectLastSelectedInteractionInWorkbin();

        void UpdateCaseData(string interactionId, KeyValueCollection userData);

        void ActionStarted();

        void ActionCompleted(string multipleInteractionsCommandContextId, bool autoRefresh);

        void HideActionResults();

        string GetInteractionEmailContactInformation();

        Torravan.Desktop.Modules.Contacts.IWInteraction.IIWInteractionContent GetInteractionContentCurrent();
    }

    /// <summary>
    /// Numbering starts at 1, so default(eTimePeriod), which is 0, matches none of the five named
    /// periods; a field left unset holds that unnamed value.
    /// </summary>
    public enum eTimePeriod {Archive=1, All=2, OneMonth=3, OneWeek=4, OneDay=5};
}
