using System.IO.Compression;
using System.Collections.Generic;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Contacts;
using Torravan.Desktop.Modules.Core.Model.Contacts.Columns;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Commands;
using Torravan.Desktop.Modules.Windows.Actions;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Core.Model.Phones;
using Torravan.Desktop.Modules.Core.Model.InteractionQueues;
using Torravan.Desktop.Modules.Windows.Services.InteractionQueueAssociation;

using Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackReschedule;
using Torravan.Desktop.Modules.GMECallback.Windows.NewCallback;

using Torravan.Desktop.Modules.Voice.Model.Agents;

using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Model.Endpoint;
using Torravan.Enterprise.Model.Agent;
using Torravan.Enterprise.Model.Tenant;
using Torravan.Enterprise.Model.Queue;
using Torravan.Enterprise.Model.Transaction;
using Torravan.Enterprise.Model.Voice.Call;
using Torravan.Enterprise.Services.Outbound;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests.Engagement;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

using Torravan.Desktop.Modules.GMECallback.Windows.NewCallbackContainer;

namespace Torravan.Desktop.Modules.GMECallback
{
    /// <summary>
    /// This is the contract of the callback service. StartCallback and ScheduleGMSCallback report
    /// their outcome as a bool.
    /// </summary>
    public interface IIWGMECallbackService
    {
        bool StartedAtLogon { get; }
        void Initialize();
        void Release();

		// Modified to allow Multimedia campaign callback through GME.
		bool StartCallback(IMediaVoice mediaVoice);

        /// <summary>
        /// parameters is a loosely typed map. It has the same Dictionary&lt;string, object&gt; type
        /// as GetDataToScheduleCallback returns in the new-callback and reschedule views.
        /// </summary>
        bool ScheduleGMSCallback(Dictionary<string, object> parameters, string alertSection);
    }
}
