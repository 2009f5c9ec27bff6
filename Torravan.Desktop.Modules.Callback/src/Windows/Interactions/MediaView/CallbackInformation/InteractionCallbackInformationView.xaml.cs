/*
 * Shows the callback details of one interaction inside a WPF user control. Create fills
 * "CallbackInformationRegion" and gives the generic data view found there the same view model. It
 * then takes the interaction from the Context dictionary, or falls back to the bundle's main
 * interaction, subscribes to changes in the bundle's interaction list, and initializes the model.
 * While that subscription is live, an added callback becomes the shown interaction, and a removed
 * callback hands over to a voice interaction that has a parent callback. Destroy undoes Create by
 * clearing the region, unsubscribing and releasing the model, so every Create needs a matching
 * Destroy.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Callback.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackInformation
{
    using System.Windows.Controls;

    public partial class InteractionCallbackInformationView : UserControl, IInteractionCallbackInformationView
    {
        private readonly ILogger log;
        private readonly IViewManager viewManager;
        /// <summary>
        /// The interaction the model currently shows; bundle changes replace it.
        /// </summary>
        private IInteraction interaction;
        /// <summary>
        /// Kept so that Destroy unsubscribes from the same collection that Create subscribed to.
        /// </summary>
        private IInteractionsBundle bundle;
        /// <summary>
        /// Keeps its default value unless the context supplies a value that casts to the enum.
        /// </summary>
        private InteractionContainerType interactionContainer;

        public InteractionCallbackInformationView(ILogger logger,
            IViewManager viewManager,
            IInteractionCallbackInformationViewModel viewModel)
        {
            this.log = logger.CreateChildLogger("InteractionCallbackInformationView");
            this.log.Debug("InteractionCallbackInformationView");

            this.viewManager = viewManager;
            this.Model = viewModel;

            InitializeComponent();
            
            // NaN is WPF's Auto value, so the control sizes to its content instead of a fixed
            // size.
            this.Width = Double.NaN;
            this.Height = Double.NaN;
        }

        public IInteractionCallbackInformationViewModel Model
        {
            // Create and Destroy dereference this, so the DataContext must still hold the view
            // model when they run.
            get { return this.DataContext as IInteractionCallbackInformationViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Create expects an IDictionary&lt;string, object&gt; here. With anything else it skips
        /// the interaction and bundle setup but still initializes the model.
        /// </summary>
        public object Context { get; set; }

        public void Create()
        {
            this.log.Debug("Create");

            this.Model.ReadOnly = false;

            InstantiatedViews views = this.viewManager.InstantiateViewsInRegion(this, "CallbackInformationRegion");

            InstantiatedView view;

            // Initialize the generic information view.
            view = views.GetViewByName("CallbackInformationView");
            if (view != null)
            {
                // Giving the generic view the same model lets both views bind to one set of data.
                IGenericDataView genericDataView = view.View as IGenericDataView;
                if (genericDataView != null)
                {
                    genericDataView.Model = this.Model;
                }
            }

            var context = this.Context as IDictionary<string, object>;
            if (context != null)
            {
                this.interaction = context.TryGetValue("Interaction") as IInteraction;
                this.bundle = context.TryGetValue("Bundle") as IInteractionsBundle;
                // This subscription lets Bundle_CollectionChanged follow callbacks added to or
                // removed from the bundle.
                if (this.bundle != null && this.bundle.Interactions != null)
                {
                    (this.bundle.Interactions as INotifyCollectionChanged).CollectionChanged += this.Bundle_CollectionChanged;
                }
                // An interaction passed explicitly in the context wins, and the bundle's main
                // interaction is only a fallback.
                if (this.interaction == null && this.bundle != null && this.bundle.MainInteraction != null)
                {
                    this.interaction = this.bundle.MainInteraction;
                }

                this.log.Debug("[.Callback.Info.] Create... Model.Interaction = " + this.interaction);
                // The model must hold the interaction before Initialize runs below.
                Model.Interaction = this.interaction;

                if (context.ContainsKey("InteractionContainerType"))
                {
                    try
                    {
                        // A failed cast is swallowed, so the field keeps its previous value.
                        this.interactionContainer = (InteractionContainerType)context["InteractionContainerType"];
                    }
                    catch
                    { }
                }

                // Any container type other than SimpleContainer also activates this view in the
                // bundle's custom-info region.
                if (this.interactionContainer != InteractionContainerType.SimpleContainer)
                {
                    this.viewManager.ActivateViewInRegion(this, "CustomInfoOnInteractionsBundleRegion", "InteractionCallbackInformationView");
                }
            }

            Model.Initialize();

            // Runs after initialization so the tooltip matches the expander's starting state.
            this.SetExpenderHeaderToolTip();
        }

        public void Destroy()
        {
            this.viewManager.RemoveAllViewsInRegion(this, "CallbackInformationRegion");

            // Uses the same guard as Create, so it removes only the handler that Create could have
            // added.
            if (this.bundle != null && this.bundle.Interactions != null)
            {
                (this.bundle.Interactions as INotifyCollectionChanged).CollectionChanged -= this.Bundle_CollectionChanged;
            }

            Model.Release();
        }

        #region events

        /// <summary>
        /// Sets the speciality toolTip for the information expander which collapsable.
        /// </summary>
        protected void SetExpenderHeaderToolTip()
        {
            // There are three cases: enabled and expanded gets the "Hide" text, enabled and
            // collapsed gets "Show", and disabled gets no tooltip.
            if (this.CallbackInformationExpanderButton.IsEnabled && this.CallbackInformationExpanderButton.IsExpanded)
            {
                this.CallbackInformationExpanderButton.ToolTip = LanguageDictionary.Current.Translate<String>("Callback.CallbackInformation.ExpanderToolTip.Hide", "ToolTip");
            }
            else if (this.CallbackInformationExpanderButton.IsEnabled)
            {
                this.CallbackInformationExpanderButton.ToolTip = LanguageDictionary.Current.Translate<String>("Callback.CallbackInformation.ExpanderToolTip.Show", "ToolTip");
            }
            else
            {
                this.CallbackInformationExpanderButton.ToolTip = null;
            }
        }

        private void CallbackInformationExpanderButton_Collapsed(object sender, RoutedEventArgs e)
        {
            this.SetExpenderHeaderToolTip();
        }

        private void CallbackInformationExpanderButton_Expanded(object sender, RoutedEventArgs e)
        {
            this.SetExpenderHeaderToolTip();
        }

        private void Bundle_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Collection events can arrive off the UI thread. The handler re-invokes itself
            // synchronously on the dispatcher at Send priority and then returns, so the body runs
            // only on the UI thread.
            if (System.Windows.Application.Current != null &&
                System.Windows.Application.Current.Dispatcher != null &&
                !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                    new NotifyCollectionChangedEventHandler(this.Bundle_CollectionChanged), sender, e);
                return;
            }
            if (this.bundle != null && this.bundle.Interactions != null)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    // If one event adds several callbacks, each one re-initializes the model and
                    // the last one stays shown.
                    foreach (IInteraction bundleElement in e.NewItems)
                    {
                        if (bundleElement is IInteractionCallback)
                        {
                            log.Debug("[.Callback.Info.] Bundle_CollectionChanged... CallbackInteraction Added... set Interaction to Callback added ! ");
                            this.interaction = bundleElement;
                            Model.Interaction = this.interaction;
                            Model.Initialize();
                        }
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    // Replace, Move and Reset actions are ignored. For each removed callback, the
                    // first voice interaction with a parent callback becomes the shown
                    // interaction; if there is none, the model keeps the removed callback.
                    foreach (IInteraction bundleElement in e.OldItems)
                    {
                        if (bundleElement is IInteractionCallback)
                        {
                            log.Debug("[.Callback.Info.] Bundle_CollectionChanged... CallbackInteraction Removed... search for voice one!");
                            foreach (IInteraction interactionElement in this.bundle.Interactions)
                            {
                                if (interactionElement is IInteractionVoice && interactionElement.HasParentCallback)
                                {
                                    log.Debug("[.Callback.Info.] Bundle_CollectionChanged... CallbackInteraction Removed... set Interaction to voice !");
                                    this.interaction = interactionElement;
                                    Model.Interaction = this.interaction;
                                    Model.Initialize();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
