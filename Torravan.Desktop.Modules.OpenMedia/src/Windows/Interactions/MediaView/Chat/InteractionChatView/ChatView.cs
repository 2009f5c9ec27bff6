/*
 * WPF view of one chat interaction. It hosts attachment and emoticon sub-views in its regions,
 * inserts standard responses and emoticons into the message box, and sends the typed text. Create
 * must run before use: it initialises the model with the context's interaction, wires the
 * sub-views to it and subscribes to GenericViewEvent. Destroy undoes these steps and releases the
 * model last.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows.Views.Common.Emoticons;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView
{
    /// <summary>
    /// The chat view of an interaction: its model follows the chat given by the view's context
    /// ("Interaction") from Create to Destroy.
    /// </summary>
    public partial class ChatView : UserControl, IChatView
    {
        /// <summary>
        /// Bound to the "add attachments" shortcut of the chat.
        /// </summary>
        public static readonly RoutedUICommand AddAttachmentsRoutedCommand =
            new RoutedUICommand("AddAttachments", "AddAttachmentsRoutedCommand", typeof(ChatView));

        // The attachment list lives in the interaction's ViewData under the key the model reads.
        private const string ViewDataKey_Attachments = "ChatView_Attachments";

        private readonly IViewManager viewManager;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Kept so Destroy can unsubscribe. The subscription holds a strong reference, so a view
        /// that is never destroyed keeps receiving events.
        /// </summary>
        private SubscriptionToken actionEventToken;
        private IAttachmentView attachmentsViewer;
        private IEmoticonsView emoticonsView;

        public ChatView(IChatViewModel model, IViewManager viewManager, IEventAggregator eventAggregator)
        {
            this.viewManager = viewManager;
            this.eventAggregator = eventAggregator;
            InitializeComponent();
            Model = model;
        }

        public IChatViewModel Model
        {
            get { return DataContext as IChatViewModel; }
            set { DataContext = value; }
        }

        public object Context { get; set; }

        public void Create()
        {
            var context = Context as IDictionary<string, object>;
            // A missing context, or an entry that is not an IInteractionOpenMedia, initialises the
            // model with null. The attachment wiring below is then skipped, and ActionEventHandler
            // ignores every event.
            Model.Initialize(context == null ? null : context.TryGetValue("Interaction") as IInteractionOpenMedia);
            // The attachment list lives on the interaction, not on the view. It is therefore
            // created only once and survives the view being destroyed and recreated.
            if (Model.Interaction != null && !Model.Interaction.ViewData.ContainsKey(ViewDataKey_Attachments))
                Model.Interaction.ViewData[ViewDataKey_Attachments] = new ObservableCollection<IAttachmentGraphic>();

            viewManager.InstantiateViewsInRegion(this, "ChatAttachmentsContentControlRegion");
            attachmentsViewer = viewManager.GetViewInRegion(this, "ChatAttachmentsContentControlRegion", "ChatAttachmentsContentControlView") as IAttachmentView;
            if (attachmentsViewer != null && Model.Interaction != null)
            {
                // The viewer and the chat model are given the same attachment list, interaction
                // and temp folder, and the model keeps the viewer's model in AttachmentModel.
                attachmentsViewer.Model.ListAttachmentGraphic = Model.Attachments;
                attachmentsViewer.Model.Interaction = Model.Interaction;
                attachmentsViewer.AttributDragDrop.TempFolder = Model.AttachmentsTempFolder;
                Model.AttachmentModel = attachmentsViewer.Model;
            }

            viewManager.InstantiateViewsInRegion(this, "ChatEmoticonsContentControlRegion");
            emoticonsView = viewManager.GetViewInRegion(this, "ChatEmoticonsContentControlRegion", "ChatEmoticonsContentControlView") as IEmoticonsView;
            if (emoticonsView != null)
                emoticonsView.SelectedSmileChanged += EmoticonsView_SelectedSmileChanged;

            // Events are delivered on the UI thread, since the handler writes to the message box.
            actionEventToken = eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);
        }

        public void Destroy()
        {
            // Destroy runs Create's steps in reverse and releases the model only after the
            // sub-views are gone.
            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(actionEventToken);
            if (emoticonsView != null)
                emoticonsView.SelectedSmileChanged -= EmoticonsView_SelectedSmileChanged;
            viewManager.RemoveAllViewsInRegion(this, "ChatEmoticonsContentControlRegion");
            viewManager.RemoveAllViewsInRegion(this, "ChatAttachmentsContentControlRegion");
            Model.Release();
        }

        /// <summary>
        /// A standard response inserted into this chat (published by the responses view with the
        /// chat's interaction id): its text goes into the input box, its attachments to the model.
        /// </summary>
        private void ActionEventHandler(object eventObject)
        {
            var genericEvent = eventObject as GenericEvent;
            // Only events aimed at "ContainerView" with this chat's interaction id are handled.
            if (genericEvent == null || Model.Interaction == null || genericEvent.Target != "ContainerView"
                || genericEvent.TargetId != Model.Interaction.InteractionId || genericEvent.Action == null)
                return;
            foreach (GenericAction action in genericEvent.Action)
            {
                // An action is also skipped while the view is hidden, or while the interaction
                // cannot take a standard response.
                if (action == null || (action.Action as string) != "InsertStandardResponse" || action.Parameters == null
                    || action.Parameters.Length == 0 || !IsVisible || !Model.Interaction.IsItPossibleToInsertStandardResponse)
                    continue;
                InsertText(action.Parameters[0] as string);
                // Parameter 0 is the text. The attachment array at index 2 is read only when there
                // are at least six parameters, and indexes 4 and 5 go with every attachment. For
                // example, six parameters with two dictionaries at index 2 insert the text and add
                // two attachments, while three parameters insert the text only.
                var attachments = action.Parameters.Length > 5 ? action.Parameters[2] as Dictionary<string, object>[] : null;
                if (attachments == null)
                    continue;
                foreach (Dictionary<string, object> attachment in attachments)
                {
                    if (attachment != null)
                        Model.AddStandardResponseAttachment(action.Parameters[4] as string, action.Parameters[5] as string,
                            attachment.TryGetValue("id") as string, attachment.TryGetValue("name") as string, attachment.TryGetValue("size") as string,
                            attachment.TryGetValue("mime-type") as string, attachment.TryGetValue("description") as string);
                }
            }
        }

        private void InsertText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return;
            // The text goes in at the caret, which then moves past it: caret 5 and ":)" give caret
            // 7. Focus then returns to the box.
            int caret = messageTextBox.CaretIndex;
            messageTextBox.Text = messageTextBox.Text.Insert(caret, text);
            messageTextBox.CaretIndex = caret + text.Length;
            messageTextBox.Focus();
        }

        private void EmoticonsView_SelectedSmileChanged(object sender, SmileEventArgs e)
        {
            if (e.emoticon != null)
                InsertText(e.emoticon.Symbol);
        }

        private void SendMessage_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(messageTextBox.Text) || !Model.ItIsPossibleToSendMessage)
                return;
            // The box is cleared only when SendMessage reports success, so the text stays for
            // another try.
            if (Model.SendMessage(messageTextBox.Text))
                messageTextBox.Clear();
        }

        private void AddAttachments_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Does nothing before Create has found the attachments viewer.
            if (attachmentsViewer != null)
                attachmentsViewer.AddAttachmentFiles();
        }
    }
}
