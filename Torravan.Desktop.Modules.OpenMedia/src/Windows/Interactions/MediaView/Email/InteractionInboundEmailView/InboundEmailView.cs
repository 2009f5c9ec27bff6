/*
 * Shows the inbound e-mail of the interaction named in the view's context. The view's DataContext
 * is the model. Create gives the model its interaction, loads it, subscribes to the interaction's
 * property changes and fills the attachments region, passing it the model's attachments,
 * interaction and temp folder. When the interaction reports IsFullContentLoaded, the handler
 * reloads the model on the UI thread. Destroy unsubscribes, clears the attachments region and
 * unloads the model, so it must follow Create.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionInboundEmailView
{
    /// <summary>
    /// The inbound e-mail view of an interaction: its model loads the e-mail given by the view's
    /// context ("Interaction") on Create, again once its content is loaded (after the accept that
    /// makes this view), and lets it go on Destroy.
    /// </summary>
    public partial class InboundEmailView : UserControl, IInboundEmailView
    {
        private readonly IViewManager viewManager;

        public InboundEmailView(IInboundEmailViewModel model, IViewManager viewManager)
        {
            this.viewManager = viewManager;
            InitializeComponent();
            Model = model;
        }

        /// <summary>
        /// The model lives in DataContext so the XAML bindings see it; if DataContext is replaced
        /// by another type, Model returns null.
        /// </summary>
        public IInboundEmailViewModel Model
        {
            get { return DataContext as IInboundEmailViewModel; }
            set { DataContext = value; }
        }

        public object Context { get; set; }

        public void Create()
        {
            var context = Context as IDictionary<string, object>;
            // Without a dictionary context the model keeps its current interaction, and Load still
            // runs.
            if (context != null)
                Model.Interaction = context.TryGetValue("Interaction") as IInteractionInboundEmail;
            Model.Load();
            if (Model.Interaction != null)
                Model.Interaction.PropertyChanged += Interaction_PropertyChanged;

            viewManager.InstantiateViewsInRegion(this, "EmailAttachmentsContentControlRegion");
            // The attachments view is looked up by name once the region is filled; if it is not
            // there, the attachment set-up is skipped.
            var attachmentsViewer = viewManager.GetViewInRegion(this, "EmailAttachmentsContentControlRegion", "EmailAttachmentsContentControlView") as IAttachmentView;
            if (attachmentsViewer != null)
            {
                attachmentsViewer.Model.ListAttachmentGraphic = Model.Attachments;
                attachmentsViewer.Model.Interaction = Model.Interaction;
                attachmentsViewer.AttributDragDrop.TempFolder = Model.AttachmentsTempFolder;
            }
        }

        public void Destroy()
        {
            // Unsubscribing first keeps later content-loaded notices from reloading a model that
            // is being unloaded.
            if (Model.Interaction != null)
                Model.Interaction.PropertyChanged -= Interaction_PropertyChanged;
            viewManager.RemoveAllViewsInRegion(this, "EmailAttachmentsContentControlRegion");
            Model.Unload();
        }

        private void Interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Loaded on a worker thread: shown on the view's.
            if (e.PropertyName != "IsFullContentLoaded")
                return;
            // BeginInvoke queues this same handler on the view's thread, where CheckAccess is
            // true, so Load runs there; the thread that raised the event does not wait for it.
            if (!Dispatcher.CheckAccess())
                Dispatcher.BeginInvoke(new PropertyChangedEventHandler(Interaction_PropertyChanged), sender, e);
            else
                Model.Load();
        }
    }
}
