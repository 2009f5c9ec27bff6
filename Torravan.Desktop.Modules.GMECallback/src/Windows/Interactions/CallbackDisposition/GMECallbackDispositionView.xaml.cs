/*
 * Hosts the callback disposition panel for a case's main interaction and keeps the panel's
 * visibility and model in step with that interaction. Create takes the case and an expander opener
 * from the context dictionary, gives the case's main interaction to the view model, and subscribes
 * to case, interaction and interaction ViewData changes. Destroy removes these subscriptions. When
 * the case's main interaction is replaced, the handlers move to the new interaction and the model
 * is loaded again. Visibility follows the interaction's disposition flags, and while the panel is
 * hidden, a selected call result stored in ViewData is copied back into the model.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Composite.Regions;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackDisposition
{
	/// <summary>
	/// Interaction logic for GMECallbackDispositionView.xaml
	/// </summary>
	public partial class GMECallbackDispositionView : UserControl, IGMECallbackDispositionView
	{
		/// <summary>
		/// The view model uses this same key string when it writes the selected index into
		/// ViewData, so the two must stay identical or the restore in
		/// InteractionViewData_CollectionChanged never matches.
		/// </summary>
		private const string ViewDataKey_SelectedIndexCallResult = "GMECallbackDispositionView_SelectedIndexCallResult";

		private readonly ILogger log;
		private readonly IViewManager viewManager;
		private IExpanderGroupOpener expanderGroupOpener;
		private ICase myCase;
		/// <summary>
		/// Set on the first height request, so RequestHeight asks the expander opener only once per
		/// control, although both Loaded and UpdateVisibility call it.
		/// </summary>
		private bool isAlreadyRequestHeight;

		public GMECallbackDispositionView(ILogger log, IViewManager viewManager, IGMECallbackDispositionViewModel callbackDispositionViewModel)
		{
			this.log = log.CreateChildLogger("GMECallbackDispositionView");
			this.log.Debug("GMECallbackDispositionView()");
			this.viewManager = viewManager;
			// The model becomes the DataContext before InitializeComponent, so bindings created
			// there find it already set.
			Model = callbackDispositionViewModel;
			InitializeComponent();
			// NaN lets WPF size the control from its content in both directions.
			Width = Double.NaN;
			Height = Double.NaN;
		}

		#region IView Members

		public IRegionManager RegionManager { get; set; }

		public object Context { get; set; }

		public void Create()
		{
			// Context is expected to be a dictionary; any other object leaves the case and opener
			// null, and Create then does nothing further.
			var dico = Context as IDictionary<string, object>;
			if (dico != null)
			{
				myCase = dico.TryGetValue("Case") as ICase;
				expanderGroupOpener = dico.TryGetValue("ExpanderGroupOpener") as IExpanderGroupOpener;
			}

			// at first attach must be already done
			if (myCase != null)
			{
				// Order matters here: the interaction must be on the model before UpdateVisibility
				// and SubscribeInteraction run, since both read Model.Interaction.
				Model.Interaction = myCase.MainInteraction;
				myCase.PropertyChanged += case_PropertyChanged;
				UpdateVisibility();
				SubscribeInteraction();
				Model.Load();
			}
		}

		public void Destroy()
		{
			if (myCase != null)
			{
				myCase.PropertyChanged -= case_PropertyChanged;
				myCase = null;
			}
			// This must run while Model.Interaction still holds the old interaction, because it
			// detaches from whatever the model currently references.
			UnsubscribeInteraction();
			Model.Interaction = null;
			Model.Unload();
		}

		public IGMECallbackDispositionViewModel Model
		{
			get { return DataContext as IGMECallbackDispositionViewModel; }
			set { DataContext = value; }
		}

		#endregion

		#region ISortableItem Members

		public int SortIndex
		{
			get { return 10; }
		}

		#endregion

		/// <summary>
		/// Attaches to the model's current interaction; ViewData is cast to
		/// INotifyCollectionChanged, so it must implement that interface. Each call should be
		/// paired with UnsubscribeInteraction on the same interaction.
		/// </summary>
		private void SubscribeInteraction()
		{
			if (Model.Interaction != null)
			{
				Model.Interaction.PropertyChanged += interaction_PropertyChanged;
				((INotifyCollectionChanged)Model.Interaction.ViewData).CollectionChanged += InteractionViewData_CollectionChanged;
			}
		}

		private void UnsubscribeInteraction()
		{
			if (Model.Interaction != null)
			{
				Model.Interaction.PropertyChanged -= interaction_PropertyChanged;
				((INotifyCollectionChanged)Model.Interaction.ViewData).CollectionChanged -= InteractionViewData_CollectionChanged;
			}
		}



		private void interaction_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (!Dispatcher.CheckAccess())
			{
				// When raised from another thread, the same handler is posted asynchronously to
				// this control's dispatcher and this call returns, so the rest only runs on the UI
				// thread.
				Dispatcher.BeginInvoke(new System.ComponentModel.PropertyChangedEventHandler(interaction_PropertyChanged), sender, e);
				return;
			}
			if ((Model == null) || (Model.Interaction == null))
			{
				return;
			}
			var interaction = sender as IInteraction;
			if (interaction == null)
			{
				return;
			}
			// Only these two flags affect visibility; the view model's disposition timer changes
			// IsItPossibleToSetCallResult, and that change arrives here.
			if ((e.PropertyName == "IsItPossibleToSetCallResult") || (e.PropertyName == "GMECallbackDispositionAvailable"))
			{
				log.Debug("[.GMECallback.Dispo.] interaction_PropertyChanged... PropertyName : " + e.PropertyName);
				UpdateVisibility();
			}
		}

		private void case_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			var mycase = sender as ICase;
			if (mycase == null)
			{
				return;
			}
			if (Application.Current == null)
			{
				return;
			}
			if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
			{
				// Unlike the interaction handler, this one blocks the raising thread until the UI
				// thread has run it, at Send priority.
				Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new System.ComponentModel.PropertyChangedEventHandler(case_PropertyChanged), sender, e);
				return;
			}

			// Reacts only to a real change to a non-null main interaction. The old interaction is
			// unsubscribed before Model.Interaction is overwritten, so its handlers are removed
			// from the right object.
			if ((e.PropertyName == "MainInteraction")
				&& (Model.Interaction != mycase.MainInteraction)
				&& (mycase.MainInteraction != null))
			{
				UnsubscribeInteraction();
				Model.Interaction = mycase.MainInteraction;
				UpdateVisibility();
				SubscribeInteraction();
				Model.Load();
			}
		}

		private void InteractionViewData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// The restore only applies while the control is hidden; while it is visible, ViewData
			// changes are ignored.
			if (IsVisible)
			{
				return;
			}
			if (Application.Current == null)
			{
				return;
			}
			if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(InteractionViewData_CollectionChanged), sender, e);
				return;
			}

			// Only added entries are read, each as a string/object pair; a value under the
			// selected-index key is unboxed as int and pushed into the model. The model's setter
			// writes that key back only when the value differs, so the round trip stops after one
			// pass.
			if (e.NewItems != null)
			{
				foreach (KeyValuePair<string, object> o in e.NewItems)
				{
					var kvp = o;
					switch (kvp.Key)
					{
						case ViewDataKey_SelectedIndexCallResult:
							Model.SelectedIndexCallResult = (int)kvp.Value;
							break;
					}
				}
			}
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			RequestHeight();
		}

		private void callResultComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

		}

		private void RequestHeight()
		{
			// Nothing is requested while hidden; a later UpdateVisibility that makes the control
			// visible calls this again.
			if (IsVisible && !isAlreadyRequestHeight)
			{
				isAlreadyRequestHeight = true;
				if (expanderGroupOpener != null)
				{
                    expanderGroupOpener.RequestHeight(this, 130, false); 
                }
			}
		}

		private void UpdateVisibility()
		{
			// The model's initDone flag guards InitializeGMEDisposition, so calling it here and
			// again in the visible branch performs its setup only once.
			if ((Model.Interaction != null) && Model.Interaction.GMECallbackDispositionAvailable)
			{
				Model.InitializeGMEDisposition();
			}

			if ((Model.Interaction != null) && Model.Interaction.IsDispositionTypeDisplayed("GMECallbackDisposition"))
			{
				log.Debug("[.GMECallback.Dispo.] UpdateVisivility... VISIBLE");
				Model.InitializeGMEDisposition();
				Visibility = Visibility.Visible;
				RequestHeight();
				log.Debug("[.GMECallback.Dispo.] [ " + Model.Interaction + " ] UpdateVisibility... Visibility == Visibility.Visible...ActivateView GMECallbackDispositionsView in Region InteractionDetailsDispositionsRegion");
				// The visible branch also activates this view in the dispositions region of the
				// interaction details.
				viewManager.ActivateViewInRegion(this, "InteractionDetailsDispositionsRegion", "GMECallbackDispositionView"); // hard-coded in the context of being used for our callback feature
			}
			else
			{
				log.Debug("[.GMECallback.Dispo.] UpdateVisivility... COLLAPSED");
				Visibility = Visibility.Collapsed;
			}
		}
	}
}
