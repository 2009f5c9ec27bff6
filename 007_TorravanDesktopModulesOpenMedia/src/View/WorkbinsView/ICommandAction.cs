using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using System.ComponentModel;
using Torravan.Enterprise.Agent;
using Microsoft.Practices.Composite.Wpf.Commands;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Windows.Common.MouseManager;
using Torravan.Desktop.Modules.ContextMenu.View;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionsDefinitionView;

using Torravan.Desktop.Modules.OpenMedia.Model.ConfigurationObjectModel;
using Torravan.Enterprise.Multimedia;
using Torravan.Desktop.Modules.Windows.Interactions.InteractionView;
using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Modules.Windows.Common.DomainDictionary;
using Torravan.Enterprise.Model.Queue;
using Torravan.Desktop.Modules.Windows.Common.DragnDrop;
using Torravan.Desktop.WPFCommon.MenuExtension;
using Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement;
using Torravan.Enterprise.Protocols.InteractionServer;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Service.PresenterViewWorkbins;
using Torravan.Desktop.Modules.OpenMedia.Service.PresenterViewWorkbinsInteractionsFiltersAndNotes;
using Torravan.Desktop.Modules.OpenMedia.Service;
using Torravan.Desktop.Modules.OpenMedia.Presenter.Workbins.Events;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.OpenMedia.Service.PresenterViewWorkbins.Events;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Desktop.Modules.OpenMedia.Presenter.InfoSamples;
using Torravan.Desktop.Modules.OpenMedia.Service.PresenterViewWorkbinsInteractionsFiltersAndNotes.InteractionWorkbinCommandHelper;
using Torravan.Desktop.Modules.OpenMedia.Service.InteractionWorkbinCommandHelper;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Contacts.Service;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Windows.Views.Interactions.EmailHistoryView;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
    /// <summary>
    /// One user-selectable action in a group, such as a search field. Init sets all four properties
    /// in one call, so a freshly created action carries a consistent group, id, label and length
    /// limit.
    /// </summary>
    public interface ICommandAction : INotifyPropertyChanged
    {
        string GroupeName { get; set; }

        string CommandID { get; set; }

        string CommandDisplay { get; set; }

        /// <summary>
        /// Upper bound on the input length for this command's field, taken from the value given to
        /// Init.
        /// </summary>
        int CommandFieldMaxLength { get; set; }

        /// <summary>
        /// Arguments are stored in the order group name, command id, display text, max length.
        /// </summary>
        void Init(string nameGroup, string commandId, string commandDisplay, int commandFieldMaxLength);
    }
}
