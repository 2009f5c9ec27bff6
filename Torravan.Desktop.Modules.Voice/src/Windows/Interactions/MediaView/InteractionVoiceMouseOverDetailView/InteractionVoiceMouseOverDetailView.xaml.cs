/*
 * A WPF user control that shows mouse-over details for a voice interaction, keeping its view model
 * as the DataContext. The host sets Context and then calls Create, which copies the "Interaction"
 * entry of a string-keyed dictionary into the model; Destroy does nothing.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionVoiceMouseOverDetailView
{
	/// <summary>
	/// Interaction logic for InteractionVoiceMouseOverDetailView.xaml
	/// </summary>
	public partial class InteractionVoiceMouseOverDetailView : UserControl, IInteractionVoiceMouseOverDetailView
	{
		public InteractionVoiceMouseOverDetailView(IInteractionVoiceMouseOverDetailViewModel viewModel)
		{
			this.Model = viewModel;
			InitializeComponent();

			// NaN leaves width and height unset, so the control sizes from its content and layout
			// instead of a fixed size.
			this.Width = double.NaN;
			this.Height = double.NaN;
		}

	    public object Context { get; set; }

        public void Create()
		{
            var context = Context as IDictionary<string, object>;
		    if (context != null)
		    {
		        // The as cast gives null when the entry is not an IInteraction.
		        Model.Interaction = context.TryGetValue("Interaction") as IInteraction;
		    }
		}

        public void Destroy()
		{
		}

        public IInteractionVoiceMouseOverDetailViewModel Model
        {
            // Reads back through DataContext, so this is null if DataContext is later replaced by
            // an object that does not implement the interface.
            get { return this.DataContext as IInteractionVoiceMouseOverDetailViewModel; }
            set { this.DataContext = value; }
        }
	}
}
