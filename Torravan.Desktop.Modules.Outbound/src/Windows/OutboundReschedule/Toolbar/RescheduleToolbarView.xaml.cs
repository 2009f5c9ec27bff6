/*
 * Code-behind for a toolbar control whose DataContext is a reschedule view model; it links that
 * model to an interaction and a case taken from a Context dictionary. Create must run after
 * Context is set: it gives the control to the model, resolves the interaction, subscribes to the
 * case and calls Load, while Destroy unsubscribes and calls Unload. Popup open and close events
 * initialize or save the model parameters. Reschedule progress is pushed to preview interactions,
 * and a case's MainInteraction change replaces the model's interaction on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using System.ComponentModel;
using Torravan.Desktop.Modules.Voice.Model.Interactions;

namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundReschedule.Toolbar
{
	/// <summary>
	/// View for the Outbound Reschedule Toolbar
	/// </summary>
	public partial class RescheduleToolbarView : UserControl, IRescheduleToolbarView
	{
		Platform.Commons.Logging.ILogger log;
        /// <summary>
        /// Set in Create from the Interaction entry, or else from the bundle's main interaction.
        /// </summary>
        IInteraction interaction;
        IInteractionsBundle bundle;
        /// <summary>
        /// Kept so that Destroy can remove the PropertyChanged handler.
        /// </summary>
        ICase myCase;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="viewModel"></param>
		/// <param name="log"></param>
		public RescheduleToolbarView(IRescheduleToolbarViewModel viewModel, Platform.Commons.Logging.ILogger log)
		{
			this.log = log.CreateChildLogger("RescheduleToolbarView");
			// The debug flag is checked on the parent logger, while the message goes to the child
			// logger.
			if (log.IsDebugEnabled)
				this.log.Debug("RescheduleToolbarView()");

			// This sets DataContext before InitializeComponent builds the XAML content.
			Model = viewModel;
			InitializeComponent();

			// Change the initialization of Width and Height to NaN to allow the resizing of the control
			// Width and Height were set in IRescheduleToolbarView initialize method and prevent initial resizing of the toolbar 
			Width = Double.NaN;
			Height = Double.NaN;
		}

		#region IView<IRescheduleToolbarViewModel> Members

		/// <summary>
		/// Model
		/// </summary>
		public IRescheduleToolbarViewModel Model
		{
			get
			{
				// Returns null when DataContext is not a view model of this type.
				return DataContext as IRescheduleToolbarViewModel;
			}
			set
			{
				DataContext = value;
			}
		}
		#endregion IView<IRescheduleToolbarViewModel> Members

		#region IContextProvider Members
		/// <summary>
		/// Context
		/// </summary>
		public object Context
		{
			get;
			set;
		}
		#endregion IContextProvider Members

		/// <summary>
		/// Creates this instance.
		/// </summary>
		public void Create()
		{
			// Fill the Model to the toolbar
			Model.RescheduleControl = myRescheduleControl;

			IDictionary<string, object> params_ = Context as IDictionary<string, object>;
			if (params_ != null)
			{
                interaction = params_.TryGetValue("Interaction") as IInteraction;
                bundle = params_.TryGetValue("Bundle") as IInteractionsBundle;
                if ((interaction == null) && (bundle != null) && (bundle.MainInteraction != null))
                {
                    interaction = bundle.MainInteraction;
                }
                
                // Assigned even when it is null, if neither entry yields an interaction.
                Model.Interaction = interaction;

				myCase = params_.TryGetValue("Case") as ICase;
				if (myCase != null)
				{
					myCase.PropertyChanged += case_PropertyChanged;
				}

				HelperToolbarFramework.SetButtonStyle(params_, Model);
			}

			// Load runs whether or not Context held a dictionary.
			Model.Load();
		}

		/// <summary>
		/// Destroys this instance.
		/// </summary>
		public void Destroy()
		{
			// Only the case subscription is undone here, then the model is unloaded.
			if (myCase != null)
			{
				myCase.PropertyChanged -= case_PropertyChanged;
				myCase = null;
			}

			Model.Unload();
		}

		private void myRescheduleControl_PopupOpened(bool popupIsOpen)
		{
			// Opening the popup initializes the parameters, and closing it saves them, passing the
			// bundle only for voice interactions.
			if (popupIsOpen)
				Model.InitializeParameters();
			else
			{
                IInteractionVoice voiceInteraction = Model.Interaction as IInteractionVoice;
                if (voiceInteraction != null)
                    Model.SaveParameters(bundle);
                else
				    Model.SaveParameters();
			}
		}

		private void myRescheduleControl_RescheduleInProgress(bool rescheduleInProgress)
		{
			if (Model.Interaction != null)
			{
				// Reads Model.Interaction, so a main interaction swapped in later by the case is
				// updated here.
				IInteractionPreview previewInteraction = Model.Interaction as IInteractionPreview;
				if (previewInteraction != null)
				{
					previewInteraction.IsRecordRescheduleInProgress = rescheduleInProgress;
				}
			}
		}

		private void case_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ICase case_ = sender as ICase;
			if (case_ == null)
				return;

			if ("MainInteraction" == e.PropertyName)
			{
				if (Application.Current == null)
					return;

				// An event raised off the UI thread is re-invoked synchronously on the dispatcher
				// at Send priority, and this call then returns.
				if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
				{
					Application.Current.Dispatcher.Invoke(
						System.Windows.Threading.DispatcherPriority.Send,
						new PropertyChangedEventHandler(case_PropertyChanged),
						sender, e);

					return;
				}

				if ("MainInteraction" == e.PropertyName)
				{
					// Only a non-null main interaction that differs from the current one replaces
					// the model's interaction.
					if (Model.Interaction != case_.MainInteraction && case_.MainInteraction != null)
					{
						Model.Interaction = case_.MainInteraction;
					}
				}
			}
		}
	}
}
