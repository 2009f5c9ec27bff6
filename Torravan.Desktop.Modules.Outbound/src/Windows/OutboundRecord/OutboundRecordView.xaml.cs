/*
 * Code-behind for the outbound record view shown inside an interaction. Create reads the
 * interaction, bundle, case and container type from the Context dictionary. It binds the
 * update-fields view to the same model and subscribes to the case's property changes and the
 * interaction's ViewData collection. Destroy undoes those subscriptions, removes the update-fields
 * views and releases the model, so it pairs with one earlier Create. A change of the case's main
 * interaction replaces the model's interaction. Prefixed ViewData entries update the matching
 * case-data values.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Specialized;

using Microsoft.Practices.Composite.Regions;
using Tomers.WPF.Localization;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;

using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;

using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;

namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundRecord
{
	/// <summary>
	/// Interaction logic for OutboundRecordView.xaml
	/// </summary>
	public partial class OutboundRecordView : UserControl, IOutboundRecordView
	{
		/// <summary>
		/// A ViewData key "OutboundRecordView_RecordInfo_Phone" updates the case-data entry whose
		/// key is "Phone".
		/// </summary>
		private const string ViewDataKey_RecordInfoPefix = "OutboundRecordView_RecordInfo_";

		private IInteraction interaction;
		IInteractionsBundle bundle;
		private readonly ICampaignManager campaignManager;
		private readonly ILogger log;
		private readonly IViewManager viewManager;
		/// <summary>
		/// Keeps its default value when the context lacks the entry or the cast fails.
		/// </summary>
		private InteractionContainerType interactionContainer;
		private ICase myCase;

		public OutboundRecordView(IOutboundRecordViewModel viewModel, ICampaignManager campaignManager, ILogger logger, IViewManager viewManager)
		{
			Model = viewModel;
			this.campaignManager = campaignManager;
			log = logger.CreateChildLogger("OutboundRecordView");
			log.Debug("OutboundRecordView");
			InitializeComponent();
			// NaN width and height let WPF size the control to its content and container.
			Width = Double.NaN;
			Height = Double.NaN;
			this.viewManager = viewManager;
		}

		public IRegionManager RegionManager { get; set; }

		public object Context { get; set; }

		public void Create()
		{
			log.Debug("Create");

			// The model is made editable before the field views are created and bound to it.
			Model.ReadOnly = false;
			var instantiatedViews = viewManager.InstantiateViewsInRegion(this, @"UpdateOutboundFieldsRegion");

			// Set the view data
			var updateOutboundFieldsView = instantiatedViews.GetViewByName("UpdateOutboundFieldsView");
			if (updateOutboundFieldsView != null)
			{
				var genericDataView = updateOutboundFieldsView.View as IGenericDataView;
				if (genericDataView != null)
				{
					// The update-fields view shares this view's model, which must therefore also
					// implement IGenericDataViewModel.
					genericDataView.Model = (IGenericDataViewModel)Model;
				}
			}

			// Set the interaction
			var context = Context as System.Collections.Generic.IDictionary<string, object>;
			if (context != null)
			{
				interaction = context.TryGetValue("Interaction") as IInteraction;
				bundle = context.TryGetValue("Bundle") as IInteractionsBundle;
				// Falls back to the bundle's main interaction when the context names no
				// interaction directly.
				if (interaction == null && bundle != null && bundle.MainInteraction != null)
				{
					interaction = bundle.MainInteraction;
				}
				Model.Interaction = interaction;

				myCase = context.TryGetValue("Case") as ICase;
				if (myCase != null)
				{
					// This subscription is removed in Destroy, and myCase is cleared there.
					myCase.PropertyChanged += case_PropertyChanged;
				}

				if (context.ContainsKey("InteractionContainerType"))
				{
					try
					{
						// A value of the wrong type is ignored, leaving interactionContainer
						// unchanged.
						interactionContainer = (InteractionContainerType)context["InteractionContainerType"];
					}
					catch { }
				}
				if (interactionContainer != InteractionContainerType.History) // History (Work in Progress) does not support call customized info
				{
					viewManager.ActivateViewInRegion(this, @"CustomInfoOnInteractionsBundleRegion", "OutboundRecordView");
				}
			}
			// Initialize runs after the interaction has been set, so the model can build its data
			// from it.
			Model.Initialize();
			SetExpenderHeaderToolTip();

			if (Model.Interaction != null)
			{
				var listeningHistorick = Model.Interaction.ViewData as INotifyCollectionChanged;
				if (listeningHistorick != null)
				{
					listeningHistorick.CollectionChanged += InteractionViewData_CollectionChanged;
				}
			}
		}

		public void Destroy()
		{
			log.Debug("Destroy");
			if (myCase != null)
			{
				myCase.PropertyChanged -= case_PropertyChanged;
				myCase = null;
			}

			if (Model.Interaction != null)
			{
				var listeningHistorick = Model.Interaction.ViewData as INotifyCollectionChanged;
				if (listeningHistorick != null)
				{
					listeningHistorick.CollectionChanged -= InteractionViewData_CollectionChanged;
				}
			}
			// Only the update-fields region is cleared here; the model is released last.
			viewManager.RemoveAllViewsInRegion(this, @"UpdateOutboundFieldsRegion");
			Model.Release();
		}

		public IOutboundRecordViewModel Model
		{
			// The model lives in DataContext, so XAML bindings and this property see the same
			// object.
			get { return DataContext as IOutboundRecordViewModel; }
			set { DataContext = value; }
		}

		#region Expander Header tooltip

		protected void SetExpenderHeaderToolTip()
		{
			// A disabled expander gets no tooltip; an enabled one shows "hide" while expanded and
			// "show" while collapsed.
			if (CallInformationExpanderButton.IsEnabled)
			{
				if (CallInformationExpanderButton.IsExpanded)
				{
					CallInformationExpanderButton.ToolTip = LanguageDictionary.Current.Translate<string>(
						"Outbound.OutboundRecord.ExpanderToolTip.Hide",
						"ToolTip");
				}
				else
				{
					CallInformationExpanderButton.ToolTip = LanguageDictionary.Current.Translate<string>(
						"Outbound.OutboundRecord.ExpanderToolTip.Show",
						"ToolTip");
				}
			}
			else
			{
				CallInformationExpanderButton.ToolTip = null;
			}
		}

		private void CallInformationExpanderButton_Collapsed(object sender, RoutedEventArgs e)
		{
			SetExpenderHeaderToolTip();
		}

		private void CallInformationExpanderButton_Expanded(object sender, RoutedEventArgs e)
		{
			SetExpenderHeaderToolTip();
		}

		#endregion

		private void case_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			var refreshedCase = sender as ICase;
			if (refreshedCase == null)
			{
				return;
			}

			// Only a change of the case's main interaction is handled; every other property change
			// is ignored.
			if ("MainInteraction" == e.PropertyName)
			{
				if (Application.Current == null)
				{
					return;
				}

				if (Application.Current.Dispatcher != null
					&& !Application.Current.Dispatcher.CheckAccess())
				{
					// Invoke blocks until this handler has re-run on the UI thread, where the
					// model is updated.
					Application.Current.Dispatcher.Invoke(
						System.Windows.Threading.DispatcherPriority.Send,
						new System.ComponentModel.PropertyChangedEventHandler(case_PropertyChanged),
						sender,
						new object[] { e });
					return;
				}

				// The model is left unchanged when the main interaction is the same object or
				// null.
				if ("MainInteraction" == e.PropertyName
					&& Model.Interaction != refreshedCase.MainInteraction
					&& refreshedCase.MainInteraction != null)
				{
					Model.Interaction = refreshedCase.MainInteraction;
				}
			}
		}


		private void InteractionViewData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsVisible)
			{
				return;
			}

			if (Application.Current == null)
			{
				return;
			}

			if (Application.Current.Dispatcher != null
				&& !Application.Current.Dispatcher.CheckAccess())
			{
				// Unlike the case handler, this re-dispatch is asynchronous, so the caller does
				// not wait for the update.
				Application.Current.Dispatcher.BeginInvoke(
					System.Windows.Threading.DispatcherPriority.Send,
					new NotifyCollectionChangedEventHandler(InteractionViewData_CollectionChanged),
					sender,
					new object[] { e });
				return;
			}

			if (e.NewItems != null)
			{
				foreach (var newItem in e.NewItems)
				{
					// Each new item must be a KeyValuePair<string, object>; any other item type
					// makes this cast throw.
					var newviewDataInfo = (KeyValuePair<string, object>)newItem;
					// Check record info.
					if (newviewDataInfo.Key.StartsWith(ViewDataKey_RecordInfoPefix))
					{
						// Removing the prefix yields the case-data key; a key that is only the
						// prefix yields an empty string and is skipped.
						var recordInfoKey = newviewDataInfo.Key.Replace(ViewDataKey_RecordInfoPefix, "");
						if (!string.IsNullOrEmpty(recordInfoKey) && Model.ListOfCaseData != null && Model.ListOfCaseData.Count > 0)
						{
							foreach (var caseData in Model.ListOfCaseData)
							{
								if (caseData.Key == recordInfoKey)
								{
									// Only the first case-data entry with a matching key is
									// updated before the list is refreshed.
									caseData.DataValue = newviewDataInfo.Value;
									Model.RefreshListOfCaseData();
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
