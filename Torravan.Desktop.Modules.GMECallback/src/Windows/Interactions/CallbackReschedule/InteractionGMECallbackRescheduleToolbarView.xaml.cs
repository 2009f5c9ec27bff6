/*
 * Hosts the new-callback toolbar button and its reschedule control for one interaction, and hands
 * the work to its view model. Create reads the interaction and bundle from the Context dictionary,
 * falling back to the bundle's main interaction, then gives them to the model, loads it and
 * subscribes to GenericViewEvent. Destroy undoes those steps and tears down the reschedule
 * control. A click copies the context, adds the button, case and bundle ids and the interaction,
 * and runs the model's command. The control's popup opening and closing drives the model's
 * parameter setup and saving.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;

using Torravan.Platform.Commons.Logging;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.WPFCommon;

using Torravan.Desktop.Modules.Core.Model.Interactions;

using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackReschedule
{

	public partial class InteractionGMECallbackRescheduleToolbarView : UserControl, IInteractionGMECallbackRescheduleToolbarView
	{
		private readonly ILogger log;
		private readonly IEventAggregator aggregator;

		private IInteraction interaction;
		private IInteractionsBundle bundle;


		#region Constructor
		public InteractionGMECallbackRescheduleToolbarView(ILogger log, IEventAggregator aggregator, IInteractionGMECallbackRescheduleToolbarViewModel viewModel)
		{
			this.log = log.CreateChildLogger("InteractionGMECallbackRescheduleToolbarView");
			if (log.IsDebugEnabled) this.log.Debug("InteractionGMECallbackRescheduleToolbarView()");

			this.Model = viewModel;
			this.aggregator = aggregator;

			InitializeComponent();

			// NaN is WPF's Auto size, so the control sizes to its content and host.
			this.Width = double.NaN;
			this.Height = double.NaN;
		}
		#endregion

		#region IView implementation

		/// <summary>
		/// The model lives in DataContext so XAML bindings see it; the getter returns null if
		/// DataContext holds some other type.
		/// </summary>
		public IInteractionGMECallbackRescheduleToolbarViewModel Model
		{
			get
			{
				return (this.DataContext as IInteractionGMECallbackRescheduleToolbarViewModel);
			}
			set
			{
				this.DataContext = value;
			}
		}

		public object Context
		{
			get;
			set;
		}

		public void Create()
		{
			// Initiaite the RescheduleControl the button is associated to
			this.Model.RescheduleControl = this.myRescheduleControl;

			// Without a dictionary context no case view, interaction or bundle is set, but Load
			// and the event subscription still run.
			IDictionary<string, object> theDictionary = this.Context as IDictionary<string, object>;
			if (theDictionary != null)
			{
				ICaseView theCaseView = theDictionary.TryGetValue("CaseView") as ICaseView;
				if (theCaseView != null)
				{
					this.Model.CaseView = theCaseView;
				}

				// Try to gets the Interaction and its Bundle from the environment
				interaction = (theDictionary as IDictionary<string, object>).TryGetValue("Interaction") as IInteraction;
				bundle = (theDictionary as IDictionary<string, object>).TryGetValue("Bundle") as IInteractionsBundle;

				if (bundle != null)
				{
					// Link the "Bundle_CollectionChanged" event to the Bundle
					if (bundle.Interactions != null)
					{
						(bundle.Interactions as INotifyCollectionChanged).CollectionChanged += new NotifyCollectionChangedEventHandler(Bundle_CollectionChanged);
					}

					// Try to gets the Interaction from the Bundle
					if (interaction == null && bundle.MainInteraction != null)
					{
						interaction = bundle.MainInteraction;
					}
				}

				// This can be null when neither the context nor the bundle supplies an
				// interaction.
				this.Model.Interaction = interaction;
				log.Debug("[.GMECallback.Reschedule.] Create... Model.Interaction = " + interaction);

				// Set/Update the Button style (IButtonTyle setter)
				HelperToolbarFramework.SetButtonStyle(theDictionary, this.Model);
			}

			// Initalize the View Model
			this.Model.Load();

			// Passing true keeps a strong reference to this view, so the Unsubscribe in Destroy is
			// what releases it.
			aggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);
		}

		public void Destroy()
		{
			// Removing a new delegate instance works because delegates compare equal by target and
			// method.
			if (bundle != null && bundle.Interactions != null)
			{
				(bundle.Interactions as INotifyCollectionChanged).CollectionChanged -= new NotifyCollectionChangedEventHandler(Bundle_CollectionChanged);
			}

			// Uninitalize the View Model
			this.Model.Unload();

			if (aggregator != null)
			{
				aggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);
			}

			// Uninitiaite the RescheduleControl
			myRescheduleControl.Destroy();
		}
		#endregion

		#region IInteractionToolBarButtonView implementation

		/// <summary>
		/// Gets the sort index of the view
		/// </summary>
		public int SortIndex 
		{ 
			get 
			{ 
				// Need to be > 0 and greater than the other plugins buttons for...
				// the old criteria: to be the first button on near the Callback Button
				return 30; 
			} 
		}
		#endregion

		#region Private methods


		private void buttonNewGMECallback_Click(object sender, RoutedEventArgs e)
		{
			ExecutedNewGMECallbackCommand(sender, null);
		}


		/// <summary>
		/// The click handler passes null for e, and e is not read here.
		/// </summary>
		public void ExecutedNewGMECallbackCommand(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			// Set additional parameter to send to the command
			IDictionary<string, object> theParameters = new Dictionary<string, object>(this.Context as IDictionary<string, object>);

			// Copying the context keeps these additions out of Context itself; Add requires that
			// the copied context has none of these keys yet.
			theParameters.Add("Button", this.buttonNewGMECallback);

			Torravan.Platform.Commons.Collections.KeyValueCollection userData = new Torravan.Platform.Commons.Collections.KeyValueCollection();
			// The case and bundle ids travel in the user data under IW_ keys, next to the
			// interaction passed as the command parameter.
			userData.Add("IW_CaseUid", this.Model.Interaction.CaseId);
			userData.Add("IW_BundleUid", this.Model.Interaction.BundleId);
			theParameters.Add("UserData", userData);

			theParameters.Add("CommandParameter", this.Model.Interaction);

			// Execute the command asynchronously if possible
			Utils.ExecuteAsynchronousCommand(this.Model.NewGMECallbackCommand, theParameters, this.buttonNewGMECallback);
		}

		/// <summary>
		/// All five conditions must hold, so a hidden control or an email action in progress
		/// disables the command even when rescheduling is possible.
		/// </summary>
		public void CanExecuteNewGMECallbackCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			// Set Callback command availability
			e.CanExecute = (this.Model != null
							&& this.Model.Interaction != null
							&& this.Model.Interaction.IsItPossibleToReschedule
							&& this.IsVisible
							&& !this.Model.Interaction.IsEmailActionInProgress);
		}

		/// <summary>
		/// Event handler that allow the Reschedule Button to update its state if an action with a target has occurd
		/// </summary>
		/// <param name="EventObject"></param>
		public void ActionEventHandler(object EventObject)
		{
			if (Application.Current == null)
			{
				return;
			}

			// Threads management
			if ((Application.Current.Dispatcher != null) && (Application.Current.Dispatcher.CheckAccess() == false))
			{
				// Calls from another thread are queued on the UI thread and this call returns at
				// once without waiting.
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ActionEventHandlerDelegate(ActionEventHandler), EventObject);
				return;
			}

			GenericEvent eventObject = EventObject as GenericEvent;
			
			// Get the context and search for the right action
			string theContextId = null;
			// The context id is the case id if a case is present, else the interaction id, else
			// the ContactMode string; with no dictionary it stays null.
			if (Context is IDictionary<string, object>)
			{
				ICase theCase = (Context as IDictionary<string, object>).TryGetValue("Case") as ICase;
				IInteraction theConsultationInteraction = (Context as IDictionary<string, object>).TryGetValue("Interaction") as IInteraction;
				if (theCase != null)
				{
					theContextId = theCase.CaseId;
				}
				else if (theConsultationInteraction != null)
				{
					theContextId = theConsultationInteraction.InteractionId;
				}
				else
				{
					theContextId = (Context as IDictionary<string, object>).TryGetValue("ContactMode") as string;
				}
			}

			if (eventObject != null)
			{

				foreach (object theObject in eventObject.Action)
				{
					GenericAction theAction = theObject as GenericAction;
					if (theAction == null)
						continue;
					string theActionCode = theAction.Action as String;

					if (theActionCode == null)
						continue;

					// An event matches when it comes from this context, or is scoped to it with no
					// target. With a case whose id is C1, SourceId C1 matches; Context C1 with
					// TargetId X does not.
					if (eventObject.SourceId == theContextId || (eventObject.Context == theContextId && string.IsNullOrEmpty(eventObject.TargetId) == true))
					{

						switch (theActionCode)
						{
							case "ContactIdChanged":
							case "ObjectUpdated":
								log.Debug("[.Callback.Reschedule] ActionEventHandler... " + theActionCode + " calls Model.UpdateFromInteraction()");

								this.Model.UpdateFromInteraction();
								break;
							default:
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// BeginInvoke needs a concrete delegate type to wrap ActionEventHandler.
		/// </summary>
		private delegate void ActionEventHandlerDelegate(object EventObject);


		#endregion

		#region Multi Interactions Management

		/// <summary>
		/// Event appelé quand la collection d'Interactions du Bundle change.
		/// Peux correspondre à la désignation du MainInteraction.
		/// </summary>
		private void Bundle_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		}
		#endregion

		/// <summary>
		/// True means the popup is opening and the model prepares its parameters; false means it is
		/// closing and the model saves them.
		/// </summary>
		private void myRescheduleControl_PopupOpened(bool popupIsOpen)
		{
			if (popupIsOpen)
			{
				this.Model.InitializeParametersBeforeOpen();
			}
			else
			{
				this.Model.SaveParametersBeforeClose();
			}
		}

		private void myRescheduleControl_RescheduleInProgress(bool rescheduleInProgress)
		{
		}
	}
}
