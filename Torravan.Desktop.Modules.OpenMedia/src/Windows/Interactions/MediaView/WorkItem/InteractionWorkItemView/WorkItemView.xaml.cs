/*
 * Hosts the work-item panel of an open-media interaction and binds it to an IWorkItemViewModel
 * that the constructor sets as DataContext. The view's host is expected to set Context to a
 * string-keyed dictionary and then call Create, which copies the "Interaction" entry into the
 * model. When the control loads, it may raise a mandatory disposition-code warning and then
 * publishes the interaction's suggested categories to the case container view. Destroy detaches
 * the three Content bindings so the labels stop tracking the model.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Event;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;

using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.WorkItem;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.WorkItem.InteractionWorkItemView
{
    public partial class WorkItemView : System.Windows.Controls.UserControl, IWorkItemView
    {
        /// <summary>
        /// Kept so later handlers can resolve the event aggregator on demand.
        /// </summary>
        private IUnityContainer container;

        public WorkItemView(IUnityContainer container, IWorkItemViewModel workItemViewModel)
        {
            this.container = container;
            // The model becomes the DataContext before InitializeComponent, so bindings declared
            // in the markup resolve against it as soon as they are created.
            Model = workItemViewModel;
            InitializeComponent();
            // NaN is the WPF value for automatic size, so the control sizes to its content or its
            // container rather than to a fixed size.
            Width  = double.NaN;
            Height = double.NaN;
        }

        #region IWorkItemView Members

        public object Context { get; set; }

        public IRegionManager RegionManager { get; set; }

        public void Create()
        {
            // If Context is not an IDictionary<string, object>, this cast gives null.
            IDictionary<string, object> context = Context as IDictionary<string, object>;

            // The "as" cast means a value that is not an IInteraction leaves Model.Interaction
            // null, and the Loaded handler then does nothing.
            Model.Interaction = context.TryGetValue("Interaction") as IInteraction;
        }

        public void Destroy()
        {
            // ContentProperty here is ContentControl.ContentProperty, inherited by UserControl. It
            // clears the binding on each named element.
            BindingOperations.ClearBinding(SubMediaTypeValue, ContentProperty);
            BindingOperations.ClearBinding(DirectionValue, ContentProperty);
            BindingOperations.ClearBinding(SubTypeValue, ContentProperty);
        }

        #endregion

        /// <summary>
        /// Backed by DataContext with no separate field, so replacing DataContext with another type
        /// makes this getter return null.
        /// </summary>
        public IWorkItemViewModel Model
        {
            get { return DataContext as IWorkItemViewModel; }
            set
            {
                DataContext = value;
            }
        }

        /// <summary>
        /// Fires only for a work item that was opened so an agent can set a mandatory disposition
        /// code, and only when its ids and the code label are all present. It publishes two events
        /// in order: one asks the disposition-code view of that interaction to expand, and one
        /// raises a warning alert for the case, with the code label as its text parameter.
        /// </summary>
        public void DispositionCodeWarningMessage()
        {
            IInteractionWorkItem interaction = Model.Interaction as IInteractionWorkItem;

            if (interaction != null &&
                interaction.OpenedToSetMandatoryDispositionCode == true &&
                interaction.InteractionId != null &&
                interaction.CaseId != null &&
                interaction.DispositionCode != null &&
                interaction.DispositionCode.Label != null)
            {
                container.Resolve<IEventAggregator>().GetEvent<Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView.DispositionCodeEvent>()
                    .Publish(new Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView.DispositionCodeAlert() { ExpandView = true, InteractionId = interaction.InteractionId });

                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().
                        Publish(new AlertWarning(interaction.CaseId)
                        {
                            Id = "Warning.DispositionCode.IsMandatory",
                            Target = "Text",
                            Parameters = new object[] { interaction.DispositionCode.Label }
                        });
            }

        }

        /// <summary>
        /// Runs the disposition check first and then, for open-media interactions only, announces
        /// the suggested categories. A null Model.Interaction fails both casts, so nothing is
        /// published.
        /// </summary>
        private void myWorkItemView_Loaded(object sender, RoutedEventArgs e)
        {
            DispositionCodeWarningMessage();

            IInteractionOpenMedia interactionOpenMedia = Model.Interaction as IInteractionOpenMedia;

            if (interactionOpenMedia != null)
            {
                var suggestedCategories = interactionOpenMedia.GetSuggestedCategories();

                // Addressed to the "ContainerView" of the interaction's case (TargetId), with the
                // interaction id as source. The single action carries the category list as its
                // only parameter.
                container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                {
                    SourceId = Model.Interaction.InteractionId,
                    Target = "ContainerView",
                    TargetId = Model.Interaction.CaseId,
                    Action = new GenericAction[] 
                    { 
                        new GenericAction()
                        {
                            Action = "SuggestedResponsesLoaded",
                            Parameters = new object[] { suggestedCategories }
                        }
                    }
                });
            }
        }
    }
}
