using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Torravan.Platform.Commons.Logging;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;

using Tomers.WPF.Localization;
using System.Collections.Specialized;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;


namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackInformation
{
	public partial class InteractionGMECallbackInformationView : UserControl, IInteractionGMECallbackInformationView
	{
		private readonly ILogger log;
		private readonly IViewManager viewManager;

		private IInteraction interaction;
		private IInteractionsBundle bundle;
		private InteractionContainerType interactionContainer;

		#region Constructor
		/// <summary>
		/// Assigning Model sets the DataContext, so bindings see the view model as soon as
		/// InitializeComponent builds the tree.
		/// </summary>
		public InteractionGMECallbackInformationView(ILogger logger, IViewManager viewManager, IInteractionGMECallbackInformationViewModel viewModel)
		{
			log = logger.CreateChildLogger("InteractionGMECallbackInformationView");
			log.Debug("InteractionGMECallbackInformationView");

			this.viewManager = viewManager;
			this.Model = viewModel;

			InitializeComponent();

			// NaN is WPF's Auto size, so the control sizes to its content and container instead of
			// a fixed size.
			this.Width = double.NaN;
			this.Height = double.NaN;
		}
		#endregion

		
		#region IView implementation

		/// <summary>
		/// Returns null whenever the DataContext is not an
		/// IInteractionGMECallbackInformationViewModel.
		/// </summary>
		public IInteractionGMECallbackInformationViewModel Model
		{
			get
			{
				return (this.DataContext as IInteractionGMECallbackInformationViewModel);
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

		/// <summary>
		/// Requires Model to be set. The generic views get the model before Interaction is set, so
		/// they are bound when DisplayGMECallbackInformation fills the list.
		/// </summary>
		public void Create()
		{
			log.Debug("[.GMECallback.Info.] Create");

			// On considère que tant qu'un UUI n'a pas été validé, on peut toujours le modifier.
			this.Model.ReadOnly = false;

			// Initialisation des vues génériques associées
			InstantiatedViews theInstantiatedViews = viewManager.InstantiateViewsInRegion(this, "GMECallbackInformationRegion");
			InstantiatedView theInstantiatedView = theInstantiatedViews.GetViewByName("GMECallbackInformationView");
			if (theInstantiatedView != null)
			{
				IGenericDataView theIGenericDataView = theInstantiatedView.View as IGenericDataView;
				if (theIGenericDataView != null)
				{
					// Hard cast: throws InvalidCastException if the model does not also implement
					// IGenericDataViewModel.
					theIGenericDataView.Model = (IGenericDataViewModel)this.Model;
				}
			}

			IDictionary<string, object> theDictionary = this.Context as IDictionary<string, object>;
			if (theDictionary != null)
			{
				// Try to gets the Interaction and its Bundle from the environment
				interaction = theDictionary.TryGetValue("Interaction") as IInteraction;
				bundle = theDictionary.TryGetValue("Bundle") as IInteractionsBundle;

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
						// An Interaction in the context wins; the bundle's main interaction is
						// used only when none was given.
						interaction = bundle.MainInteraction;
					}
				}

				// Set the current Interaction
				log.Debug("[.GMECallback.Info.] Create... Model.Interaction = " + interaction);
				// Set even when null; the view model setter then only drops its old subscriptions
				// and displays nothing.
				this.Model.Interaction = interaction;

				// Determine the coontainer type from the context
				if (theDictionary.ContainsKey("InteractionContainerType"))
				{
					// A value of another type is swallowed and leaves interactionContainer at its
					// default.
					try
					{
						interactionContainer = (InteractionContainerType)theDictionary["InteractionContainerType"];
					}
					catch { ; }
				}

				// Si on n'est pas dans un CustomLayout, on active la vue ici
				if (interactionContainer != InteractionContainerType.CustomLayout)
				{
					// Inside a CustomLayout the view is not activated here.
					viewManager.ActivateViewInRegion(this, "CustomInfoOnInteractionsBundleRegion", "InteractionGMECallbackInformationView");
				}
			}

			// Inialisation du ViewModel
			this.Model.Initialize();

			// Donne un Set du ToolTip de l'expander (utilisé bar le style montrant ou cachant la ToolTip)
			SetExpenderHeaderToolTip();
		}

		/// <summary>
		/// The handler removed here matches the one added in Create by target and method, so the
		/// bundle no longer references this view.
		/// </summary>
		public void Destroy()
		{
			viewManager.RemoveAllViewsInRegion(this, "GMECallbackInformationRegion");
			if (bundle != null && bundle.Interactions != null)
			{
				(bundle.Interactions as INotifyCollectionChanged).CollectionChanged -= new NotifyCollectionChangedEventHandler(Bundle_CollectionChanged);
			}

			this.Model.Release();
		}
		#endregion



		#region protected methods

		/// <summary>
		/// Set the he expender header tool tip
		/// </summary>
		protected void SetExpenderHeaderToolTip()
		{
			// A disabled expander shows no tooltip; otherwise the text tells whether clicking will
			// show or hide.
			if (GMECallbackInformationExpanderButton.IsEnabled == true)
			{
				if (GMECallbackInformationExpanderButton.IsExpanded == true)
				{
					GMECallbackInformationExpanderButton.ToolTip = LanguageDictionary.Current.Translate<string>("GMECallback.CallbackInformation.ExpanderToolTip.Hide", "ToolTip");
				}
				else
				{
					GMECallbackInformationExpanderButton.ToolTip = LanguageDictionary.Current.Translate<string>("GMECallback.CallbackInformation.ExpanderToolTip.Show", "ToolTip");
				}
			}
			else
			{
				GMECallbackInformationExpanderButton.ToolTip = null;
			}
		}

		#endregion

		#region Controls events handlers

		// Expander state changed: Collapsed
		private void GMECallbackInformationExpanderButton_Collapsed(object sender, RoutedEventArgs e)
		{
			SetExpenderHeaderToolTip();
		}

		// Expander state changed: Expanded
		private void GMECallbackInformationExpanderButton_Expanded(object sender, RoutedEventArgs e)
		{
			SetExpenderHeaderToolTip();
		}

		
		/// <summary>
		/// Event appelé quand la collection d'Interactions du Bundle change.
		/// Peux correspondre à la désignation du MainInteraction.
		/// </summary>
		private void Bundle_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Threads management
			if ((Application.Current != null) && (Application.Current.Dispatcher != null)
				&& (Application.Current.Dispatcher.CheckAccess() == false))
			{
				// Re-enters on the UI thread synchronously at Send priority; the handler does
				// nothing further once there.
				Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(this.Bundle_CollectionChanged), sender, new object[] { e });
				return;
			}
		}
		#endregion

	}
}
