/*
 * Declares one interaction row shown in a workbin. It carries the raw key-value content, the
 * customized and system property maps, and read-only accessors for identity, sender, subject, type
 * and four timestamps. GetInteractionAttribute looks values up by name, and UpdateSystemProperties
 * refreshes the system properties from an Interaction Server properties object.
 */
using System;
using System.Collections.Generic;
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
    public interface IItemWorkbins : INotifyPropertyChanged
    {
        object content { get; set; }

        KeyValueCollection RawContent { get; set; }

        DictionarySafe CustomizedProperties { get; }

        /// <summary>
        /// This is a plain Dictionary: its indexer throws KeyNotFoundException for an absent key,
        /// while TryGetValue returns false.
        /// </summary>
        Dictionary<string, string> SystemProperties { get; }

        string Id { get; }
        string InteractionId { get; }
        string From { get; }
        string Subject { get; }
        string Type { get; }
        string SubType { get; }
        string MediaType { get;}
        string ContactId { get; }
        string ParentId { get; }
        /// <summary>
        /// The four timestamps are DateTime, a value type, so they cannot signal a missing time
        /// with null.
        /// </summary>
        DateTime Received { get; }
        DateTime Submitted { get; }
        DateTime Delivered { get; }
        DateTime Queued { get; }
        string GetInteractionAttribute(string Name);

        void UpdateSystemProperties(global::Torravan.Platform.OpenMedia.Protocols.InteractionServer.InteractionProperties i);

        string ActionResultToolTip { get; set; }
    }
}
