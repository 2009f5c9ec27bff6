/*
 * Declares the mailbox kinds as bit values and the contract of a voice mail monitor: mailboxes
 * keyed by string, new and old message counts, attaching a voice media channel, and change
 * notification.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Microsoft.Practices.Composite.Events;
using System.Windows.Threading;
using Microsoft.Practices.Composite.Regions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.VoiceMail.Model
{
    /// <summary>
    /// Each value is a distinct power of two, so kinds combine with bitwise OR; for example AGENT |
    /// DN gives 0x3, and NONE means no bits set.
    /// </summary>
    public enum PersonalMailboxType
    {
        NONE = 0x0,
        AGENT = 0x1,
        DN = 0x2,
        PLACE = 0x4,
        GROUP = 0x8,
        PERSON = 0x10,
    }

    public interface IVoiceMailMonitor
    {
        Dictionary<string, VoiceMailBox> VoiceMailBundle { get; }

        int RawTotalNewMessages{get;}
        int TotalNewMessages { get; }
        int TotalOldMessages { get; }

        void RegisterChannel(IMediaVoice mv);

        event PropertyChangedEventHandler PropertyChanged;
    }
}
