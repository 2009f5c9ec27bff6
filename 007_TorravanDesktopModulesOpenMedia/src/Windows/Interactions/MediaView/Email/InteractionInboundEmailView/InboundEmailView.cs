using System.Collections.Generic;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionInboundEmailView
{
    /// <summary>
    /// The inbound e-mail view of an interaction: its model loads the e-mail given by the view's
    /// context ("Interaction") on Create and lets it go on Destroy.
    /// </summary>
    public class InboundEmailView : UserControl, IInboundEmailView
    {
        public InboundEmailView(IInboundEmailViewModel model)
        {
            Model = model;
        }

        public IInboundEmailViewModel Model
        {
            get { return DataContext as IInboundEmailViewModel; }
            set { DataContext = value; }
        }

        public object Context { get; set; }

        public void Create()
        {
            var context = Context as IDictionary<string, object>;
            if (context != null)
                Model.Interaction = context.TryGetValue("Interaction") as IInteractionInboundEmail;
            Model.Load();
        }

        public void Destroy()
        {
            Model.Unload();
        }
    }
}
