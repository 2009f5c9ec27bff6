#region

using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

#endregion

namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign
{
	/// <summary>
	/// Represents the ViewModel for the MyCampaignView
	/// </summary>
	public class MyCampaignsViewModel : IMyCampaignsViewModel, INotifyPropertyChanged
	{
		/// <summary>
		/// the initializer
		/// </summary>
		public MyCampaignsViewModel(
			IUnityContainer container,
			ILogger log,
			ICommandManager commandManager,
			IAgent agent,
			IEventAggregator aggregator,
			ICampaignManager campaignManager)
		{
			this.container = container;
			this.log = log.CreateChildLogger("MyCampaignsViewModel");

			if (this.log.IsDebugEnabled)
			{
				this.log.Debug("MyCampaignsViewModel()");
			}

			this.commandManager = commandManager;

			this.campaignManager = campaignManager;
			this.agent = agent;

			// The command chain is resolved once, by name, when the model is built. The view
			// always binds to this same instance.
			GetPreviewRecordCommand = commandManager.GetChainOfCommandByName("CampaignGetPreviewRecord");
		}

		#region Public properties

		#region Last error

		/// <summary>
		/// The ViewModel of last (unhandled) error on the view
		/// </summary>
		public ILastAlertErrorViewModel LastAlertErrorViewModel
		{
			set
			{
				errorViewModel = value;
				// The value must not be null, because IsClosedAlert is set on it straight away.
				// Every error view model assigned here starts out closed.
				errorViewModel.IsClosedAlert = true;
			}
			get { return errorViewModel; }
		}

		#endregion

		#region Header (title) to display on the view

		private string header;

		/// <summary>
		/// The Header to displays
		/// </summary>
		public string Header
		{
			 private set
			{
			    header = value;
			    OnPropertyChanged("Header");
			}
			get { return header; }
		}

		#endregion

		#region Agent

		private readonly IAgent agent;
		public IAgent Agent
		{
			get { return agent; }
		}

		#endregion

		#region Campaign items

		private object lockCampaigns = new object();

		private SortableObservableCollection<CampaignViewModelItem> campaignItems = null;

		/// <summary>
		/// Accessor to the list of campaigns to display in the MyCampaignsView
		/// </summary>
		public SortableObservableCollection<CampaignViewModelItem> CampaignItems
		{
		    get { return campaignItems;}
			set
			{
			    if (campaignItems!=value)
			    {
			        campaignItems=value;
			        OnPropertyChanged("CampaignItems");
			    }
			}
		}
		
		private CampaignViewModelItem selectedCampaign;

		/// <summary>
		/// Accessor to the selected campaign
		/// </summary>
		public CampaignViewModelItem SelectedCampaign
		{
            get { return selectedCampaign; }
			set
			{
				if (selectedCampaign != value)
				{
					selectedCampaign = value;

				    OnPropertyChanged("SelectedCampaign");
					// The button label is derived from SelectedCampaign, so it must be re-raised
					// whenever the selection changes.
					OnPropertyChanged("PropertiesNameButtonGetRecord");
				}
			}
		}
		#endregion

		#region MakeCallPossible
		private bool makeCallPossible;
		public bool MakeCallPossible
		{
			get { return makeCallPossible; }

			set
			{
				makeCallPossible = value;
				OnPropertyChanged("MakeCallPossible");
			}
		}
		#endregion
		#region UpdateGetRecordEnabled
		private bool getRecordEnabled;
		public bool GetRecordEnabled
		{
			get { return getRecordEnabled; }

			set
			{
				getRecordEnabled = value;
				OnPropertyChanged("GetRecordEnabled");
			}
		}
		#endregion
		#region IsCampaignNameColumnShown
		private bool isCampaignNameColumnShown;
		public bool IsCampaignNameColumnShown
		{
			get { return isCampaignNameColumnShown; }
			set
			{
				isCampaignNameColumnShown = value;
				OnPropertyChanged("IsCampaignNameColumnShown");
			}
		}
		#endregion
		#region IsCampaignDeliveryModeColumnShown
		private bool isCampaignDeliveryModeColumnShown;
		public bool IsCampaignDeliveryModeColumnShown
		{
			get { return isCampaignDeliveryModeColumnShown; }
			set
			{
				isCampaignDeliveryModeColumnShown = value;
				OnPropertyChanged("IsCampaignDeliveryModeColumnShown");
			}
		}
		#endregion
		#region IsCampaignDialingModeColumnShown
		private bool isCampaignDialingModeColumnShown;
		public bool IsCampaignDialingModeColumnShown
		{
			get { return isCampaignDialingModeColumnShown; }
			set
			{
				isCampaignDialingModeColumnShown = value;
				OnPropertyChanged("IsCampaignDialingModeColumnShown");
			}
		}
		#endregion
		#region IsCampaignDateColumnShown
		private bool isCampaignDateColumnShown;
		public bool IsCampaignDateColumnShown
		{
			get { return isCampaignDateColumnShown; }
			set
			{
				isCampaignDateColumnShown = value;
				OnPropertyChanged("IsCampaignDateColumnShown");
			}
		}
		#endregion
		#region IsCampaignDescriptionColumnShown
		private bool isCampaignDescriptionColumnShown;
		public bool IsCampaignDescriptionColumnShown
		{
			get { return isCampaignDescriptionColumnShown; }
			set
			{
				isCampaignDescriptionColumnShown = value;
				OnPropertyChanged("IsCampaignDescriptionColumnShown");
			}
		}
		#endregion
		#region GetPreviewRecordCommand
		/// <summary>
		/// Accessor to the GetPreviewRecord command
		/// </summary>
		public IChainOfCommand GetPreviewRecordCommand
		{
			get;
			private set;
		}
		#endregion

		#endregion

		#region Public methods

		/// <summary>
		/// Load this ViewModel instance
		/// </summary>
		public void Load()
		{
			log.Debug("Load()...");
            
			// Both subscriptions are removed again in Unload. A handler left on the static
			// LanguageContext instance would keep this view model alive.
			LanguageContext.Instance.PropertyChanged += LanguageContextInstance_PropertyChanged;

            agent.MediaCapacityChangedEvent += agent_MediaCapacityChanged;
			
			// init the header
			InitHeader();
			// update make call possible
			UpdateMakeCallPossible();
			// load campaignItems
			LoadCampaignItems();
			// select the campaign
			SelectFirstPreviewRunningCampaignOrFirstCampaign();
		}

		/// <summary>
		/// Unload this ViewModel instance
		/// </summary>
		public void Unload()
		{
			log.Debug("UnLoad()...");
            
			// unload campaignItems
			UnloadCampaignItems();

            agent.MediaCapacityChangedEvent -= agent_MediaCapacityChanged;

			LanguageContext.Instance.PropertyChanged -= LanguageContextInstance_PropertyChanged;
		}

		/// <summary>
		/// Select a given campaign item in the list of campaigns
		/// </summary>
		/// <param name="newSelectedCampaignItem">Campaign to select in list of campaigns</param>
		public void SelectCampaignItem(CampaignViewModelItem newSelectedCampaignItem)
		{
			// Re-selecting the same item returns early and does not recompute GetRecordEnabled.
			if (SelectedCampaign == newSelectedCampaignItem)
			{
				return;
			}

			// Null is accepted. It clears the selection, and Get Record then becomes disabled.
			if(null != newSelectedCampaignItem)
			{
				if (false == newSelectedCampaignItem.IsSelected)
				{
					// Force IsSelected = true if this campaign is not yet selected
					newSelectedCampaignItem.IsSelected = true;
				}
			}

			SelectedCampaign = newSelectedCampaignItem;

			UpdateGetRecordEnabled();
		}
        /// <summary>
        /// Return the selected campaign interraction
        /// </summary>
        /// <returns>the campaign interaction</returns>
        public ICampaign GetSelectedESdkCampaign()
		{
			if (null == SelectedCampaign)
				return null;

		    // Campaigns are matched by name. The result is null when the manager no longer knows
		    // that name.
		    var wCampaign = campaignManager.GetIWCampaignByName(SelectedCampaign.Name);

		    ICampaign campaignIx = null;
			if (null != wCampaign)
			{
				campaignIx = wCampaign.ESdkCampaign;
			}
			return campaignIx;
		}
		#endregion

		#region Properties built from Ressources strings

		public string PropertiesNameButtonGetRecord
		{
			get
			{
				// "Get Record on {0}"
				return string.Format(
					(string)LanguageDictionary.Current.Translate("Outbound.Campaign.MyCampaignsView.ButtonGetRecord", "Name", "Get Record on {0}", typeof(string))
					, new SelectedCampaignToStringConverter().Convert(SelectedCampaign, null, null, null));
			}
		}

		#endregion

		/// <summary>
		/// Implements PropertyChanged event
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raise the PropertyChanged event
		/// </summary>
		/// <param name="info">Concerned property name</param>
		protected void OnPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		#region Private variables



		/// <summary>
		/// Unity container
		/// </summary>
		private readonly IUnityContainer container;

		/// <summary>
		/// Log component
		/// </summary>
		private readonly ILogger log;

		/// <summary>
		/// Command manager reference, use to - for example - get and launch commands
		/// </summary>
		private readonly ICommandManager commandManager;

		private readonly ICampaignManager campaignManager;

		#endregion

		#region Private methods

		private ILastAlertErrorViewModel errorViewModel;

		#region Init header

		/// <summary>
		/// Compute the header to display on the view
		/// </summary>
		private void InitHeader()
		{
			// init the Header
			Header = LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.Header", "Header");
		}
		#endregion

		private void UpdateMakeCallPossible()
		{
            // With canMakeCall off, calls are never possible. With it on and no agent, calls are
            // allowed. Otherwise they depend on the agent's voice media capacity.
            if (WindowsOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"])
			{
				if (null != agent)
				{
                    if (agent.HasMediaCapacity("voice"))
					{
						MakeCallPossible = true;
					}
					else
					{
						MakeCallPossible = false;
					}
				}
				else
				{
					MakeCallPossible = true;
				}
			}
			else
			{
				MakeCallPossible = false;
			}
		}

        /// <summary>
        /// compute GetRecordEnabled property
        /// </summary>
        public void UpdateGetRecordEnabled()
        {
            // Get Record is enabled only when a campaign is selected, calls are possible, and that
            // item allows a record, which means a started Preview campaign.
            if (SelectedCampaign == null ||
                MakeCallPossible == false
                )
            {
                // disable GetRecord
                GetRecordEnabled = false;
            }
            else
            {
                GetRecordEnabled = SelectedCampaign.IsGetRecordPossible;
            }
        }

		/// <summary>
		/// Load the campaignItems list from all campaigns registered
		/// </summary>
		private void LoadCampaignItems()
		{
			// The flag makes Load idempotent. A second Load without Unload adds no duplicate items
			// or handlers.
			lock (lockCampaigns)
			{
				if (false == initialilized)
				{
					if (null == CampaignItems)
					{
						CampaignItems = new SortableObservableCollection<CampaignViewModelItem>();
					}
					else
					{
						// The existing collection is cleared rather than replaced, so bindings
						// keep the same instance and no CampaignItems change is raised.
						CampaignItems.Clear();
					}

					if (null != campaignManager)
					{
						foreach (var wCampaign in campaignManager.IWCampaigns)
						{
							AddCampaignItem(wCampaign);

							// Every subscription made here is removed in UnloadCampaignItems.
							wCampaign.PropertyChanged += IWCampaign_PropertyChanged;
						}

						campaignManager.IWCampaigns.CollectionChanged += IWCampaigns_CollectionChanged;
					}

					initialilized = true;
				}
			}
		}

		/// <summary>
		/// Fill the campaignItems list with sample data, for tests
		/// </summary>
		private void LoadCampaignItemsForTest()
		{
			// first item
			CampaignViewModelItem firstItem = container.Resolve<CampaignViewModelItem>();
			firstItem.Name = "First Campaign";
			firstItem.Description = "This is the first campaign";
			firstItem.DialingMode = CampaignViewModelItem.CampaignDialingModeToString(CampaignMode.PREVIEW);
			firstItem.DeliveryMode = CampaignViewModelItem.CampaignDialingModeToDeliveryModeString(CampaignMode.PREVIEW);
			firstItem.StrDate = DateTime.Now.ToString("G");
			firstItem.ImgState = CampaignViewModelItem.CampaignStateToImgSourcePath(CampaignState.RUNNING);
			firstItem.ToolTipState = CampaignViewModelItem.CampaignStateToString(CampaignState.RUNNING);
			firstItem.IsGetRecordPossible = true;
			CampaignItems.Add(firstItem);

			// last item
			CampaignViewModelItem lastItem = container.Resolve<CampaignViewModelItem>();
			lastItem.Name = "Last Campaign";
			lastItem.Description = "This is the last campaign";
			lastItem.DialingMode = CampaignViewModelItem.CampaignDialingModeToString(CampaignMode.PUSH_PREVIEW);
			lastItem.DeliveryMode = CampaignViewModelItem.CampaignDialingModeToDeliveryModeString(CampaignMode.PUSH_PREVIEW);
			lastItem.StrDate = DateTime.Now.AddMinutes(30).ToString("G");
			lastItem.ImgState = CampaignViewModelItem.CampaignStateToImgSourcePath(CampaignState.ACTIVE);
			lastItem.ToolTipState = CampaignViewModelItem.CampaignStateToString(CampaignState.ACTIVE);
			lastItem.IsGetRecordPossible = false;
			CampaignItems.Add(lastItem);
		}

		/// <summary>
		/// Hide all campaignItems list (no removing)
		/// </summary>
		private void UnloadCampaignItems()
		{
			// Unload empties the list but keeps the collection instance, so a later Load refills
			// the one the view is bound to.
			lock (lockCampaigns)
			{
				if (true == initialilized)
				{
					if (null != CampaignItems)
					{
						CampaignItems.Clear();
					}

					if (null != campaignManager
						&& null != campaignManager.IWCampaigns)
					{
						foreach (var wCampaign in campaignManager.IWCampaigns)
						{
							wCampaign.PropertyChanged -= IWCampaign_PropertyChanged;
						}

						campaignManager.IWCampaigns.CollectionChanged -= IWCampaigns_CollectionChanged;
					}

					initialilized = false;
				}
			}
		}

		/// <summary>
		/// Select the first campaign where a record can be got, or else the first campaign of the list
		/// </summary>
		private void SelectFirstPreviewRunningCampaignOrFirstCampaign()
		{
			// With items [A, B] where only B allows a record, B is selected. If neither does, A is
			// selected. With an empty list, null is passed, which changes nothing when there is no
			// current selection.
			CampaignViewModelItem firstCampaignAvailable = null;

			foreach (var campaignItem in CampaignItems)
			{
				if (null == firstCampaignAvailable)
				{
					firstCampaignAvailable = campaignItem;
				}

                if (campaignItem.IsGetRecordPossible )
				{
					SelectCampaignItem(campaignItem);
					return;
				}
			}
			SelectCampaignItem(firstCampaignAvailable);
		}

		/// <summary>
		/// Return the campaign item from his name
		/// </summary>
		/// <param name="campaignName">Name of the campaign to return</param>
		/// <returns>Found campaign item from name or null if not found</returns>
		private CampaignViewModelItem GetCampaignItemByName(string campaignName)
		{
			if (string.IsNullOrEmpty(campaignName))
			{
				return null;
			}

			foreach (var campaignItem in CampaignItems)
			{
				// Names act as keys. The comparison is case-sensitive and ordinal, and the first
				// match wins.
				if (campaignItem.Name == campaignName)
				{
					log.Debug("GetCampaignItem:: Campaign " + campaignName + " found in the list of campaigns");
					return campaignItem;
				}
			}

			log.Debug("GetCampaignItem:: Campaign " + campaignName + " not found in the list of campaigns");

			return null;
		}

        /// <summary>
        /// Add a campaign to the campaign items list
        /// </summary>
        /// <param name="iWCampaignAdded">the campaign to add</param>
        private CampaignViewModelItem AddCampaignItem(IWCampaign iWCampaignAdded)
		{
			if (null == iWCampaignAdded)
			{
				return null;
			}

			var newCampaign = container.Resolve<CampaignViewModelItem>();
			newCampaign.Initialize(iWCampaignAdded);

			log.Debug("AddCampaignItem:: Campaign " + iWCampaignAdded.Name + " added to the list of campaigns");

			CampaignItems.Add(newCampaign);

			return newCampaign;
		}

		/// <summary>
		/// Remove a campaign to the campaign items list
		/// </summary>
		/// <param name="iWCampaignRemoved">the campaign to remove</param>
		private void RemoveCampaignItem(IWCampaign iWCampaignRemoved)
		{
			if (null == iWCampaignRemoved)
			{
				return;
			}

			CampaignViewModelItem campaignItem = GetCampaignItemByName(iWCampaignRemoved.Name);
			if (null == campaignItem)
			{
				log.Debug("RemoveCampaignItem:: Campaign " + iWCampaignRemoved.Name 
					+ " not found in the list of campaigns... no need to remove it...");
				return;
			}

			CampaignItems.Remove(campaignItem);

			log.Debug("RemoveCampaignItem:: Campaign " + iWCampaignRemoved.Name + " removed from the list of campaigns");
		}

		/// <summary>
		/// Update campaign items list
		/// </summary>
		/// <param name="iWCampaignUpdated">campaign to update</param>
		private void UpdateCampaignItem(IWCampaign iWCampaignUpdated)
		{
			if (null == iWCampaignUpdated)
			{
				return;
			}

			CampaignViewModelItem campaignItem = GetCampaignItemByName(iWCampaignUpdated.Name);
			if (null == campaignItem)
			{
				// A property change for a campaign not yet listed adds it rather than being
				// ignored.
				campaignItem = AddCampaignItem(iWCampaignUpdated);
			}
			else
			{
				campaignItem.Update(iWCampaignUpdated);
			}

            // The updated item may be the selected one, and its IsGetRecordPossible may have
            // changed.
            UpdateGetRecordEnabled();

			log.Debug("UpdateCampaignItem:: Campaign " + iWCampaignUpdated.Name + " updated in the list of campaigns");
		}

		#region Event handlers

		/// <summary>
		/// Listen to changes on LanguageContext instance to modify string accordingly
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void LanguageContextInstance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// handle the changes of culture language
			if (e.PropertyName.ToString() == "Culture" ||
				e.PropertyName.ToString() == "Dictionary")
			{
				// Init the header
				InitHeader();
			}
		}

		void agent_MediaCapacityChanged(object sender, EventArgs e)
		{
			// MakeCallPossible must be refreshed first, because GetRecordEnabled reads it.
			UpdateMakeCallPossible();
			UpdateGetRecordEnabled();
		}

		/// <summary>
		/// Listen to changes in the campaign items collection and react accordingly to update states
		/// </summary>
		/// <param name="sender">Collection sender</param>
		/// <param name="e">Update action</param>
		void IWCampaigns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Without a running WPF application there is no UI to update, so the event is dropped.
			if (null == Application.Current)
			{
				return;
			}

			// CampaignItems is bound to the view and must be changed on the UI thread. The handler
			// re-enters itself there at Send priority, the highest, with the same sender and
			// arguments.
			if (null != Application.Current.Dispatcher && false == Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
														   new NotifyCollectionChangedEventHandler(
														   	IWCampaigns_CollectionChanged), sender, new object[] { e });
				return;
			}

			CampaignViewModelItem campaignItem;

			switch (e.Action)
			{

				case NotifyCollectionChangedAction.Add:
					// A name already in the list is updated in place instead of being added twice.
					foreach (IWCampaign iWCampaign in e.NewItems)
					{
						// check if already exists,
						campaignItem = GetCampaignItemByName(iWCampaign.Name);
						if (null == campaignItem)
						{
							// add if not exists
							campaignItem = AddCampaignItem(iWCampaign);
						}
						else
						{
							// update if already exist
							campaignItem.Update(iWCampaign);
						}

						// to carried out with accurracy, if the event propertychanged already plugged,
						// remove it, and plugged again...
						iWCampaign.PropertyChanged -= IWCampaign_PropertyChanged;
						iWCampaign.PropertyChanged += IWCampaign_PropertyChanged;
					}

					break;

				case NotifyCollectionChangedAction.Remove:
					// Only Add and Remove are handled. Reset, Replace and Move leave the list as
					// it is.
					foreach (IWCampaign iWCampaign in e.OldItems)
					{
						iWCampaign.PropertyChanged -= IWCampaign_PropertyChanged;
						RemoveCampaignItem(iWCampaign);
					}
					break;
			}

			// Automatic selection happens only when the list holds exactly one item and nothing is
			// selected.
			if (null == SelectedCampaign
			    && null != CampaignItems
			    && CampaignItems.Count == 1)
			{
				// select the first item
				SelectFirstPreviewRunningCampaignOrFirstCampaign();
			}
		}

		/// <summary>
		/// Handle all properties changed that occurs on a campaign
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void IWCampaign_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Senders that are not IWCampaign are ignored.
			var campaign = sender as IWCampaign;
			if (null == campaign)
			{
				return;
			}

			// CampaignItems is bound to the view and must be changed on the UI thread.
			if (null != Application.Current && null != Application.Current.Dispatcher
				&& false == Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
														   new PropertyChangedEventHandler(
														   	IWCampaign_PropertyChanged), sender, new object[] { e });
				return;
			}

			UpdateCampaignItem(campaign);
		}
		#endregion

		#endregion

    	private bool initialilized;
}
}
