using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Core.Model.Broadcast
{
    /// <summary>
    /// Raw message as delivered by a protocol. Priority is a plain integer here; it is mapped to
    /// BroadcastMessagePriority when an IBroadcastMessage is built, so values outside that enum
    /// need handling there.
    /// </summary>
    public interface IBroadcastProtocolMessage
    {
         /// <summary>
        /// Gets or sets the body.
        /// </summary>
        /// <value>The body.</value>
        String Body { get; set; }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>The subject.</value>
        String Subject { get; set; }

        /// <summary>
        /// Gets or sets the type of the message.
        /// </summary>
        /// <value>The type of the message.</value>
        String MessageType { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>The priority.</value>
        Int32 Priority { get; set; }

        /// <summary>
        /// Gets or sets the sender.
        /// </summary>
        /// <value>The sender.</value>
        String Sender { get; set; }

        /// <summary>
        /// Gets or sets the topic.
        /// </summary>
        /// <value>The topic.</value>
        String Topic { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the custom data.
        /// </summary>
        /// <value>The custom data.</value>
        IDictionary<String, String> CustomData { get; }
    }
}
