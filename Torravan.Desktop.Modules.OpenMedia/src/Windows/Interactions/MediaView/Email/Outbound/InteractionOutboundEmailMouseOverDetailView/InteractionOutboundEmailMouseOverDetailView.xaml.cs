using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using System.Windows;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Outbound.InteractionOutboundEmailMouseOverDetailView
{
    public partial class InteractionOutboundEmailMouseOverDetailView : IInteractionOutboundEmailMouseOverDetailView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionOutboundEmailMouseOverDetailView"/> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public InteractionOutboundEmailMouseOverDetailView(IInteractionOutboundEmailMouseOverDetailViewModel viewModel)
        {
            this.Model = viewModel;
            InitializeComponent();

            // NaN lets WPF size the control to its content.
            Width = double.NaN;
            Height = double.NaN;
        }

        #region Implementation of IView

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public object Context { get; set; }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        public void Create()
        {
            // get interaction from context
            var parameters = Context as IDictionary<string, object>;
            // Only a dictionary context sets the interaction. A value that is not an IInteraction
            // becomes null.
            if (parameters != null)
            {
                Model.Interaction = parameters.TryGetValue("Interaction") as IInteraction;
            }
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
            // Clearing the interaction raises PropertyChanged, so the bound text falls back to
            // "?".
            Model.Interaction = null;
        }

        #endregion

        #region Implementation of IView<IInteractionOutboundEmailMouseOverDetailViewModel>

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>The model.</value>
        public IInteractionOutboundEmailMouseOverDetailViewModel Model
        {
            get { return DataContext as IInteractionOutboundEmailMouseOverDetailViewModel; }
            set { DataContext = value; }
        }

        #endregion
    }
}
