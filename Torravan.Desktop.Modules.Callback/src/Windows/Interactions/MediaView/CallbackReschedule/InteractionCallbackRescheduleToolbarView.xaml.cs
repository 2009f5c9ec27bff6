/*
 * Code-behind for the callback reschedule toolbar. Its view model serves as the DataContext.
 * Create must run after Context is set: it hands the reschedule control to the model, takes the
 * case view, interaction and bundle from the Context dictionary, loads the model, and subscribes
 * to GenericViewEvent. Destroy undoes both subscriptions and unloads the model. While the view is
 * alive, it keeps the model's interaction in step with the bundle. It switches to an added
 * callback interaction, or, when a callback is removed, to a voice interaction that has a parent
 * callback. Matching generic events trigger a phone number reload.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Callback.Model.Interactions;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;
using System.Windows.Threading;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using System.Collections.Specialized;
using Torravan.Desktop.Modules.Callback;
using System.Windows.Media.Media3D;
using Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackToolbar;
using System.Collections.Generic;


namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackReschedule
{
    /// <summary>
    /// Logique d'interaction pour InteractionCallbackRescheduleToolbarView.xaml
    /// </summary>
    public partial class InteractionCallbackRescheduleToolbarView : UserControl, IInteractionCallbackRescheduleToolbarView
    {

        #region data members

        readonly ILogger log;

        readonly IEventAggregator aggregator;

        private IInteraction interaction;
        private IInteractionsBundle bundle;

        #endregion
        
        #region Constructor
        
        /// <summary>
        /// Initialisation de la vue 
        /// </summary>
		public InteractionCallbackRescheduleToolbarView(IInteractionCallbackRescheduleToolbarViewModel viewModel, ILogger log, IEventAggregator aggregator)
        {
            this.log = log.CreateChildLogger("InteractionCallbackRescheduleToolbarView");
			if (log.IsDebugEnabled) this.log.Debug("InteractionCallbackRescheduleToolbarView()");
			
            // Model is only a typed wrapper around DataContext, so setting it here makes the view
            // model available to the bindings created by InitializeComponent.
            this.Model = viewModel;
			this.aggregator = aggregator;
			
			InitializeComponent();
			
			// NaN lets WPF size the control to its content and container instead of a fixed size.
			this.Width = Double.NaN;
			this.Height = Double.NaN;
			
        }
        #endregion
        
        #region IInteractionCallbackRescheduleToolbarView Members

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>The model.</value>
        public IInteractionCallbackRescheduleToolbarViewModel Model 
        {
            get
            {
                return this.DataContext as IInteractionCallbackRescheduleToolbarViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public object Context { get; set; }

        /// <summary>
        /// Construction de la vue
        /// Création des services
        /// </summary>
        public void Create()
        {
            // The control is handed over before Load, so the model can use it while loading.
            this.Model.RescheduleControl = myRescheduleControl;

            // When Context is not a string-keyed dictionary, this whole block is skipped and the
            // model loads with no interaction or case view set.
            IDictionary<string, object> dict = Context as IDictionary<string, object>;
            if (dict != null)
            {
                ICaseView view = dict.TryGetValue("CaseView") as ICaseView;
                if (view != null)
                {
                    Model.CaseView = view;
                }

                interaction = dict.TryGetValue("Interaction") as IInteraction;
                bundle = dict.TryGetValue("Bundle") as IInteractionsBundle;

                // The cast assumes the Interactions collection implements
                // INotifyCollectionChanged. Otherwise it throws InvalidCastException.
                if (bundle != null && bundle.Interactions != null)
                {
                    ((INotifyCollectionChanged)bundle.Interactions).CollectionChanged += new NotifyCollectionChangedEventHandler(Bundle_CollectionChanged);
                }

                // An interaction given explicitly in Context takes priority. The bundle's main
                // interaction is used only as a fallback.
                if (interaction == null && bundle != null)
                    if (bundle.MainInteraction != null) interaction = bundle.MainInteraction;

                Model.Interaction = interaction;

                // If chat in context, retrieve and apply style to buttons
                HelperToolbarFramework.SetButtonStyle(dict, (IButtonStyle)Model);
            }

            Model.Load();
            
            // The third argument keeps a strong reference to this subscriber in the event
            // aggregator, so the Unsubscribe in Destroy is what releases it. Handlers are
            // delivered on the UI thread.
            this.aggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);
		}
		
        /// <summary>
        /// Destructuration de la vue
        /// Destruction des services
        /// </summary>
		public void Destroy()
		{
			if (bundle != null && bundle.Interactions != null)
            {
				((INotifyCollectionChanged)bundle.Interactions).CollectionChanged -= new NotifyCollectionChangedEventHandler(Bundle_CollectionChanged);
            }
			
			Model.Unload();
            
            if (this.aggregator != null)
                this.aggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);
        }

        /// <summary>
        /// On popup open, set datas before opening to be up to date...
        /// </summary>
        /// <param name="popupIsOpen"></param>
        private void myRescheduleControl_PopupOpened(bool popupIsOpen)
        {
            // The model's parameters are refreshed just before the popup opens and saved when it
            // closes.
            if(popupIsOpen)
            {
                Model.InitializeParametersBeforeOpen();
            }
            else
            {
                // Popup is closed => Save & Update
                Model.SaveParametersBeforeClose();
            }
        }

        void myRescheduleControl_RescheduleInProgress(bool rescheduleInProgress)
        {
            // The guard checks the model's interaction, but the flag is written through this
            // view's interaction field. Non-callback interactions are left alone.
            if (Model.Interaction != null)
            {
                IInteractionCallback callback = interaction as IInteractionCallback;
                if (callback != null)
                {
                    // Each time the value changed, force OnPropertyChanged in interaction
                    // For instance we can have the MyCallbackInteractionItem wich need to know the value :)
                    callback.IsRescheduleInProgress = rescheduleInProgress;
                }
            }
        }
        #endregion

        private delegate void ActionEventHandlerDelegate(object EventObject);
        public void ActionEventHandler(object EventObject)
        {
            // Events that arrive when there is no running application are ignored.
            if (System.Windows.Application.Current == null) return;

            if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                // Calls from other threads are re-posted asynchronously to the UI dispatcher with
                // Send priority, and this call returns.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ActionEventHandlerDelegate(ActionEventHandler), EventObject);
                return;
            }

            GenericEvent evt = EventObject as GenericEvent;
            string sid = null;

            // The id used for matching is the Case id if there is one, else the interaction id,
            // else the ContactMode string. For example, a context with case C1 and interaction I1
            // gives C1.
            if (Context is IDictionary<string, object>)
            {
                ICase c = (Context as IDictionary<string, object>).TryGetValue("Case") as ICase;
                IInteraction i = (Context as IDictionary<string, object>).TryGetValue("Interaction") as IInteraction;
                if (c != null) sid = c.CaseId;
                else if (i != null) sid = i.InteractionId;
                else sid = (Context as IDictionary<string, object>).TryGetValue("ContactMode") as string;
            }

            if (evt != null)
            {
                // Items that are not GenericAction, or whose Action is not a string, are skipped.
                foreach (object item in evt.Action)
                {
                    GenericAction action = item as GenericAction;
                    if (action != null)
                    {
                        string ActionName = action.Action as string;
                        var parameters = action.Parameters;
                        if (ActionName != null)
                        {
                            // An event matches when its SourceId equals the id, or when its
                            // Context equals the id and it has no TargetId. If the id and SourceId
                            // are both null, the event also matches.
                            if (evt.SourceId == sid || (evt.Context == sid && string.IsNullOrEmpty(evt.TargetId)))
                            {
                                // Only ContactIdChanged and ObjectUpdated reload the phone
                                // numbers. All other action names are ignored.
                                switch (ActionName)
                                {
                                    case "ContactIdChanged":
                                    case "ObjectUpdated":
                                        {
                                            log.Debug("[.Callback.Reschedule] ActionEventHandler... " + ActionName + " calls Model.LoadPhoneNumbers()");
                                            Model.LoadPhoneNumbers();
                                            break;
                                        }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void Bundle_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Ensure refresh on UI Thread if needed
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                // Unlike ActionEventHandler, this uses Invoke, so the thread raising the
                // collection change waits until the UI thread has handled it.
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(Bundle_CollectionChanged), sender, e);
                return;
            }

            if (bundle != null && bundle.Interactions != null)
            {
                // Only Add and Remove are handled. Other collection actions leave the current
                // interaction unchanged.
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    // Only the first callback interaction among the added items is used, because
                    // the break ends the loop.
                    foreach (var i in e.NewItems)
                    {
                        if (i is Modules.Callback.Model.Interactions.IInteractionCallback)
                        {
                            log.Debug("[.Callback.] Bundle_CollectionChanged... CallbackInteraction Added... set Interaction to Callback added !");
                            interaction = (Modules.Core.Model.Interactions.IInteraction)i;
                            Model.Interaction = interaction;
                            
                            Model.Load();
                            break;
                        }
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    // For each removed callback, the bundle is scanned again. The break leaves
                    // only the inner loop, so the last matching voice interaction found wins.
                    foreach (var i in e.OldItems)
                    {
                        if (i is Modules.Callback.Model.Interactions.IInteractionCallback)
                        {
                            log.Debug("[.Callback.] Bundle_CollectionChanged... CallbackInteraction Removed... search for voice one!");
                            foreach(var j in bundle.Interactions)
                            {
                                // Only a voice interaction that has a parent callback replaces the
                                // removed callback. If none exists, the model keeps its current
                                // interaction.
                                if(j is Modules.Voice.Model.Interactions.IInteractionVoice && j.HasParentCallback)
                                {
                                    log.Debug("[.Callback.] Bundle_CollectionChanged... CallbackInteraction Removed... set Interaction to voice !");
                                    interaction = (Modules.Core.Model.Interactions.IInteraction)j;
                                    Model.Interaction = interaction;

                                    Model.Load();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
