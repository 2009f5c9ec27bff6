/*
 * Groups the messages of one SMS thread under a thread id. SmsMessages has only a getter, so the
 * list itself cannot be replaced through this interface.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message
{
    public interface ISmsThreadMessage
    {
        string         ThreadId           { get; set; }
        IList<ISmsMessage> SmsMessages        { get; }
    }
}
