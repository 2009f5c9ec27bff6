using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView
{
    /// <summary>
    /// The chat view of an interaction: its model follows the chat given by the view's context
    /// ("Interaction") from Create to Destroy.
    /// </summary>
    public class ChatView : UserControl, IChatView
    {
        /// <summary>
        /// Bound to the "add attachments" shortcut of the chat.
        /// </summary>
        public static readonly RoutedUICommand AddAttachmentsRoutedCommand =
            new RoutedUICommand("AddAttachments", "AddAttachmentsRoutedCommand", typeof(ChatView));

        public ChatView(IChatViewModel model)
        {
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
            Model.Initialize(context == null ? null : context.TryGetValue("Interaction") as IInteractionOpenMedia);
        }

        public void Destroy()
        {
            Model.Release();
        }
    }
}
