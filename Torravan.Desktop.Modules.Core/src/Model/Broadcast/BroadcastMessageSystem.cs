/*
 * Adds resource keys, targets and parameters for the sender and subject, which BroadcastManager
 * sets on alert-based messages.
 */
using System;

namespace Torravan.Desktop.Modules.Core.Model.Broadcast
{
    public class BroadcastMessageSystem : BroadcastMessage, IBroadcastMessageSystem
    {
        public String SenderKey {get;set;}
        public String SenderTarget { get; set; }

        public String SubjectKey { get; set; }
        public String SubjectTarget { get; set; }
        public Object[] SubjectParameters { get; set; }
    }
}
