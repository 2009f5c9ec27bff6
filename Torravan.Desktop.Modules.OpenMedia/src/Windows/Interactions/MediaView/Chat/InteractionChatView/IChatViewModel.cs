using System;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.Message;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using System.Collections.Generic;
using Torravan.Desktop.Modules.Windows.Views.Common.DragDropManager;
using System.Collections.ObjectModel;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView
{
    /// <summary>
    /// State and actions of one chat session. Check ItIsPossibleToSendMessage or
    /// ItIsPossibleToPushUrl before sending a message or pushing a URL.
    /// </summary>
    public interface IChatViewModel
    {
        /// <summary>
        /// The bool result tells the caller whether the message was sent.
        /// </summary>
        bool SendMessage(String message);

        void PushUrl(string url);

        // Notify the typing status is at started
        void TypingStarted();

        // Notify the typing status is at stopped
        void TypingStopped();
    
        IInteractionOpenMedia Interaction { get; }
        // The main messages
        ObservableCollection<IList<IChatMessage>> Messages
        {
            get;
        }

        string PushedUrl { get; set; }

        IAutoCompleteProvider UrlAutoCompletion { get; }

        void Initialize(IInteractionOpenMedia interaction);
        /// <summary>
        /// isSourceMouseOver marks a model created for the hover preview.
        /// </summary>
        void Initialize(IInteractionOpenMedia interaction, bool isSourceMouseOver);
        void Release();

        /// <summary>
        /// The false argument makes use a compiler warning, not an error; prefer the overload that
        /// takes a party type.
        /// </summary>
        [Obsolete("since 8.5.001", false)]
        string GetTitle(string url);
        string GetTitle(string url, ChatMessagePartyType chatMessagePartyType);
        
        bool ItIsPossibleToSendMessage { get;}
        bool ItIsPossibleToPushUrl { get;}

        // Return true if the interaction is a supervisionRoom
        bool IsSupervisionRoom { get; }

        // Return true if you can see the message 
        bool IsMyVisibilityInt { get; }
        
        // Send a Event if it ResetMessageEvent
        event EventHandler<EventArgs> ResetMessageEvent;
        // Send a Event if it PublishedMessageEvent
        event EventHandler<EventPublishedMessageArgs> PublishedMessageEvent;
        // Send a Event if it PublishedURLEvent
        event EventHandler<EventPublishedURLArgs> PublishedURLEvent;

        bool AmITerminator { get; set; }

        // Collection of the Attachments
        ObservableCollection<IAttachmentGraphic> Attachments
        {
            get;
            set;
        }

        string AttachmentsTempFolder { get; set; }

        IAttachmentViewModel AttachmentModel { get; set; }

        IAttributesDragDrop AttributDragDropHeaderArea { get; set; }

        /// <summary>
        /// Adds a standard response attachment. All fields are passed as strings, including the
        /// file size.
        /// </summary>
        void AddStandardResponseAttachment(String srName, string srId, string id, string fileName, string fileSize, string MimeType, string Description);

        /// <summary>
        /// Attachment quota left for the session, as a file count and in megabytes.
        /// </summary>
        int SessionNumberOfFilesToAttachRemaining { get; set; }
        double SessionNumberOfMegaBytesToAttachRemaining { get; set; }
    }
}
