using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Core.Model.Broadcast
{
    /// <summary>
    /// Defines message coming from the server founded in mail file
    /// </summary>
    public interface IBroadcastMessage
    {
        #region method ///

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        string Id { get;  set; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        string Type { get;  }

        ///<summary>
        /// Utile because System messages shouldn't be added in broadcastmessage List
        /// Just raise the event BroadCastMessage with messages
        /// Override by IBroadcastMessageSystem for such behavior
        /// </summary>
        bool CreateBreadcastMessageItem { get; }
        
        /// <summary>
        /// Gets or sets the body.
        /// </summary>
        /// <value>The body.</value>
        string Body { get; set; }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>The subject.</value>
        string Subject { get; set; }

        /// <summary>
        /// Gets or sets the type of the message.
        /// </summary>
        /// <value>The type of the message.</value>
        string MessageType { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>The priority.</value>
        BroadcastMessagePriority Priority { get; set; }

        /// <summary>
        /// Gets or sets the sender.
        /// </summary>
        /// <value>The sender.</value>
        string Sender { get; set; }

        /// <summary>
        /// Gets or sets the topic.
        /// </summary>
        /// <value>The topic.</value>
        string Topic { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        DateTime Date { get; set; }
        #endregion

        /// <summary>
        /// Short summary of the message, read-only and derived from the message content by the
        /// implementation.
        /// </summary>
        string FewWords { get; }

        /// <summary>
        /// Extra key and value pairs carried with the message; the dictionary is read-only as a
        /// property, so entries are changed in place.
        /// </summary>
        IDictionary<string, string> CustomData { get; }
    }
}
