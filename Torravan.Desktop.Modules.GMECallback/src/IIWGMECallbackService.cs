/*
 * Declares the callback service contract for this module. Initialize and Release bracket the
 * service's life, StartedAtLogon is a read-only flag, StartCallback takes a voice medium, and
 * ScheduleGMSCallback takes scheduling parameters plus an alert section name. Both callback
 * methods report their outcome only as a boolean.
 */
using System.IO.Compression;
using System.Collections.Generic;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Contacts.IWContact;

using Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackReschedule;
using Torravan.Desktop.Modules.GMECallback.Windows.NewCallback;

using Torravan.Desktop.Modules.Voice.Model.Agents;

using Torravan.Enterprise.Model.Contact;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

using Torravan.Desktop.Modules.GMECallback.Windows.NewCallbackContainer;

namespace Torravan.Desktop.Modules.GMECallback
{
    public interface IIWGMECallbackService
    {
        bool StartedAtLogon { get; }
        void Initialize();
        void Release();

		// Modified to allow Multimedia campaign callback through GME.
		bool StartCallback(IMediaVoice mediaVoice);

        /// <summary>
        /// Takes the same Dictionary&lt;string, object&gt; shape that the reschedule toolbar view
        /// model's GetDataToScheduleCallback returns, so that result can be passed straight in.
        /// </summary>
        bool ScheduleGMSCallback(Dictionary<string, object> parameters, string alertSection);
    }
}
