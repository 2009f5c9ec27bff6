/*
 * Declares a named command entry, tied to a group, for the workbins view. Init takes the group
 * name, command id, display text and maximum field length in one call, matching the four settable
 * properties. An instance can therefore be filled either at once or property by property, and
 * INotifyPropertyChanged lets bound controls follow the changes.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using System.ComponentModel;
using Torravan.Enterprise.Agent;
using Microsoft.Practices.Composite.Wpf.Commands;
using Torravan.Platform.Commons.Collections;

using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Contacts.IWContact;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
    public interface ICommandAction : INotifyPropertyChanged
    {
        string GroupeName { get; set; }

        string CommandID { get; set; }

        string CommandDisplay { get; set; }

        int CommandFieldMaxLength { get; set; }

        void Init(string nameGroup, string commandId, string commandDisplay, int commandFieldMaxLength);
    }
}
