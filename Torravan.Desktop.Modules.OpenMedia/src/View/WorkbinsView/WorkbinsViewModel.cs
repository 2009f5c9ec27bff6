/*
 * Holds the state that a workbin explorer view binds to: a localized header, paging and row-limit
 * settings, interaction lists, flags for actions in progress, and the set of custom columns a user
 * may add. Each property setter raises PropertyChanged so WPF bindings refresh. The custom-column
 * dictionary is rebuilt either from the selected workbin's configuration or from the
 * interactions-filter options. Selecting a workbin flips IsSelected on the old and new workbin
 * objects and pushes the current workbin parameter into the selected one. A flag shared by two
 * setters lets a later parameter change reach a workbin that is already selected. Initialize and
 * Release add and remove a handler for language changes and should be called in pairs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;

using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;
using Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;

using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
	internal class WorkbinsViewModel : IWorkbinsViewModel, INotifyPropertyChanged
	{

		private ILastAlertErrorViewModel errorViewModel;

		private IUnityContainer container;

		private ILogger log;

		private string header;

		private string headerId;

		public string Name { get { return "WorkbinsViewModel"; } }

		/// <summary>
		/// When header is null, the getter falls back to the translated "no workbin selected" text,
		/// with an English default if no translation is found.
		/// </summary>
		public string Header
		{
			get
			{
				if (header != null)
					return header;

				LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
				return dictionary.Translate("Workbins.WorkbinsExplorerView.NoWorkbinSelected", "Text", "No Workbin Selected", typeof(string)) as string;
			}
			set
			{
				header = value;
				OnPropertyChanged("Header");
			}
		}

		/// <summary>
		/// Setting the id also raises "Header", so views bound to Header re-read it whenever the id
		/// changes.
		/// </summary>
		public string HeaderId
		{
			get
			{
				return headerId;
			}
			set
			{
				headerId = value;
				OnPropertyChanged("HeaderId");
				OnPropertyChanged("Header");
			}
		}



		/// <summary>
		/// Sets Header to the translated placeholder, so header is non-null from here on. The row
		/// limit comes from the interaction-management options, the row combo box is seeded with
		/// that limit as its current text, and the page size starts equal to it.
		/// </summary>
		public WorkbinsViewModel(IUnityContainer container, ILogger _log)
		{
			this.container = container;
			this.log = _log.CreateChildLogger("WorkbinsViewModel");
			LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
			this.Header = dictionary.Translate("Workbins.WorkbinsExplorerView.NoWorkbinSelected", "Text", "No Workbin Selected", typeof(string)) as string;

			string[] listMaxRows = InteractionManagementOptions.Default.ListMaxRows;
			this.MaxRows = InteractionManagementOptions.Default.MaxRows;
			this.ComboBoxMaxRows = new SelectorListStr();
			this.ComboBoxMaxRows.Init(MaxRows.ToString(), listMaxRows);

			IsPossibleListButton = new Dictionary<string, bool>();

			PageMaxSize = MaxRows;

			NoActionInProgress = true;
		}

		/// <summary>
		/// Backing store for CustomDataHeader. Each Update method replaces it with a new dictionary
		/// rather than clearing it.
		/// </summary>
		private IDictionary<string, string> DicoCustomDataHeader { get; set; }

		/// <summary>
		/// Builds the union of possible columns across every media type in the workbin's
		/// configuration, keeping first-seen order. It then drops six fixed column names, and each
		/// remaining name becomes both key and value. Example: one media type gives [Subject,
		/// Priority] and another gives [Priority, Category]. The union is [Subject, Priority,
		/// Category], and the result is {Priority, Category}.
		/// </summary>
		public void UpdateListCustomColumn(IWorkbinObject wo)
		{
			DicoCustomDataHeader = new Dictionary<string, string>();
			// Add PossibleColumns from Configuration
			List<string> resultColumns = new List<string>();

			foreach (string mediaType in wo.cfg.getMedias().Keys)
			{
				List<string> tmpResultColumns = new List<string>(WorkbinsOptions.Default.GetWorkbinsDisplayedColumnsPossible(mediaType, wo.cfg.getCfgName()));
				foreach (string col in tmpResultColumns)
				{
					// Deduplicating here keeps the Dictionary.Add below from throwing on a
					// repeated column name across media types.
					if (!resultColumns.Contains(col))
						resultColumns.Add(col);
				}
			}

			// These columns are left out of the combo-box choices.
			List<string> listExceptions = new List<string>();
			listExceptions.Add("Subject".ToString());
			listExceptions.Add("Received".ToString());
			listExceptions.Add("ContactId".ToString());
			listExceptions.Add("Delivered".ToString());
			listExceptions.Add("Queued".ToString());
			listExceptions.Add("Submitted".ToString());

			// Fill Dictionnary for Combobox
			foreach (string oneKey in resultColumns)
			{
				if (!listExceptions.Contains(oneKey))
					DicoCustomDataHeader.Add(oneKey.ToString(), oneKey.ToString());
			}

			// This assignment stores nothing. It only raises the change notifications for the
			// dictionary built above.
			CustomDataHeader = DicoCustomDataHeader;
		}

		/// <summary>
		/// Does the same as UpdateListCustomColumn, but reads columns from the interactions-filter
		/// options instead of a workbin configuration. Null or empty entries are skipped.
		/// </summary>
		public void UpdateListCustomColumnForInteractionsFilter()
		{
			DicoCustomDataHeader = new Dictionary<string, string>();

			// Add PossibleColumns from Configuration
			List<string> resultColumns = new List<string>();
			foreach (string possible in InteractionManagementOptions.Default.InteractionsFilterPossibleDisplayedColumns)
			{
				if (!string.IsNullOrEmpty(possible))
				{
					if (!resultColumns.Contains(possible))
						resultColumns.Add(possible);
				}
			}

			List<string> listExceptions = new List<string>();
			listExceptions.Add("Subject".ToString());
			listExceptions.Add("Received".ToString());
			listExceptions.Add("ContactId".ToString());
			listExceptions.Add("Delivered".ToString());
			listExceptions.Add("Queued".ToString());
			listExceptions.Add("Submitted".ToString());

			// Fill Dictionnary for Combobox
			foreach (string oneKey in resultColumns)
			{
				if (!listExceptions.Contains(oneKey))
					DicoCustomDataHeader.Add(oneKey, oneKey);
			}

			this.CustomDataHeader = DicoCustomDataHeader;
		}

		/// <summary>
		/// The setter stores nothing. The Update methods fill DicoCustomDataHeader first and then
		/// assign through the setter only to raise "CustomDataHeader" and "PossibleColumns".
		/// </summary>
		public IDictionary<string, string> CustomDataHeader
		{
			get
			{
				return DicoCustomDataHeader;
			}
			set
			{
				OnPropertyChanged("CustomDataHeader");
				OnPropertyChanged("PossibleColumns");
			}
		}

		private eTimePeriod _PeriodTimeSearch;

		private bool _MatchAnyCondition;

		private Visibility _LastPageAvailable;

		private SelectorListStr _ComboBoxMaxRows;

		private int _MaxRows;

		private int pageMaxSize;

		private int _IndexPage;

		private int nbMaxPages;

		private string summaryFound;

		private string snapshotInformation;

		private string errorMessage;

		private ObservableCollection<IItemWorkbins> _ListInteraction;

        private ObservableCollection<IItemWorkbins> _InteractionsListForActionResults;

		private bool _ActionResultsListShown;

		private bool _NoActionInProgress;

		public ILastAlertErrorViewModel LastAlertErrorViewModel
		{
			get { return errorViewModel; }
			// Each alert view model assigned here starts in the closed state.
			set
			{
				errorViewModel = value;
				errorViewModel.IsClosedAlert = true;
			}
		}

		public eTimePeriod PeriodTimeSearch
		{
			get { return _PeriodTimeSearch; }
			set
			{
				_PeriodTimeSearch = value;
				OnPropertyChanged("PeriodTimeSearch");
			}
		}

		public bool MatchAnyCondition
		{
			get { return _MatchAnyCondition; }
			set
			{
				_MatchAnyCondition = value;
				OnPropertyChanged("MatchAnyCondition");
			}
		}

		public Visibility LastPageAvailable
		{
			get { return _LastPageAvailable; }
			set
			{
				_LastPageAvailable = value;
				OnPropertyChanged("LastPageAvailable");
			}
		}

		public SelectorListStr ComboBoxMaxRows
		{
			get { return _ComboBoxMaxRows; }
			set
			{
				_ComboBoxMaxRows = value;
				OnPropertyChanged("ComboBoxMaxRows");
			}
		}

		public int MaxRows
		{
			get { return _MaxRows; }
			set
			{
				_MaxRows = value;
				OnPropertyChanged("MaxRows");
			}
		}

		public int PageMaxSize
		{
			get
			{
				return pageMaxSize;
			}
			set
			{
				pageMaxSize = value;
				OnPropertyChanged("PageMaxSize");
			}
		}

		public int IndexPage
		{
			get { return _IndexPage; }
			set
			{
				_IndexPage = value;
				OnPropertyChanged("IndexPage");
			}
		}

		public int NbMaxPages
		{
			get
			{
				return nbMaxPages;
			}
			set
			{
				nbMaxPages = value;
				OnPropertyChanged("NbMaxPages");
			}
		}

		public string SummaryFound
		{
			get { return summaryFound; }
			set
			{
				summaryFound = value;
				OnPropertyChanged("SummaryFound");
			}
		}

		public string SnapshotInformation
		{
			get { return snapshotInformation; }
			set
			{
				snapshotInformation = value;
				OnPropertyChanged("SnapshotInformation");
			}
		}

		public string ErrorMessage
		{
			get { return errorMessage; }
			set
			{
				errorMessage = value;
				OnPropertyChanged("ErrorMessage");
			}
		}

		public ObservableCollection<IItemWorkbins> ListInteraction
		{
			get { return _ListInteraction; }
			set
			{
				_ListInteraction = value;
				OnPropertyChanged("ListInteraction");
			}
		}

        public ObservableCollection<IItemWorkbins> InteractionsListForActionResults
        {
            get { return _InteractionsListForActionResults; }
            set
            {
                _InteractionsListForActionResults = value;
                OnPropertyChanged("InteractionsListForActionResults");
            }
        }

		public bool ActionResultsListShown
		{
			get { return _ActionResultsListShown; }
			set
			{
				_ActionResultsListShown = value;
				OnPropertyChanged("ActionResultsListShown");
			}
		}

		public bool NoActionInProgress
		{
			get { return _NoActionInProgress; }
			set
			{
				_NoActionInProgress = value;
				OnPropertyChanged("NoActionInProgress");
			}
		}

		private IInteractionsFilterExplorerObject currentInteractionsFilter;

        /// <summary>
        /// The setter raises a notification only when the reference changes. Assigning the same
        /// filter again is silent.
        /// </summary>
        public IInteractionsFilterExplorerObject CurrentInteractionsFilter
        {
            get { return currentInteractionsFilter; }
            set
            {
                if (currentInteractionsFilter != value)
                {
                    this.currentInteractionsFilter = value;
                    OnPropertyChanged("CurrentInteractionsFilter");
                }
            }
        }

		private string currentWorkbin;
		/// <summary>
		/// Unlike its neighbours, this property raises no PropertyChanged, so bindings to it do not
		/// refresh on change.
		/// </summary>
		public string CurrentWorkbin
		{
			get { return currentWorkbin; }
			set
			{
				if (currentWorkbin != value)
				{
					currentWorkbin = value;
				}
			}
		}

		private bool triggerParameter = false;

		private string _CurrentWorkbinParameter;
		/// <summary>
		/// A changed value also sets triggerParameter. The next assignment of the same workbin
		/// object to CurrentWorkbinObject then pushes this parameter into it.
		/// </summary>
		public string CurrentWorkbinParameter
		{
			get { return _CurrentWorkbinParameter; }
			set
			{
				if (_CurrentWorkbinParameter != value)
				{
					_CurrentWorkbinParameter = value;
					triggerParameter = true;

					OnPropertyChanged("CurrentWorkbinParameter");
				}
			}
		}

		private string _CurrentWorkbinParameterDisplay;
		public string CurrentWorkbinParameterDisplay
		{
			get { return _CurrentWorkbinParameterDisplay; }
			set
			{
				if (_CurrentWorkbinParameterDisplay != value)
				{
					_CurrentWorkbinParameterDisplay = value;
					OnPropertyChanged("CurrentWorkbinParameterDisplay");
				}
			}
		}

		private IWorkbinObject _CurrentWorkbinObject;

		/// <summary>
		/// A different object unselects the old one, selects the new one and copies the current
		/// parameter into it. Assigning the object that is already current does nothing unless a
		/// parameter change is pending. Example: the parameter changes to "A", then the same
		/// workbin is assigned again. SelectedParam becomes "A", the flag is cleared and
		/// "CurrentWorkbinObject" is raised once.
		/// </summary>
		public IWorkbinObject CurrentWorkbinObject
		{
			get { return _CurrentWorkbinObject; }
			set
			{
				if (_CurrentWorkbinObject != value)
				{
					if (_CurrentWorkbinObject != null)
					{
						_CurrentWorkbinObject.IsSelected= false;

						if (log.IsDebugEnabled)
							log.DebugFormat("CurrentWorkbinObject Unselected '{0}'", _CurrentWorkbinObject.cfg.GetName());
					}

					_CurrentWorkbinObject = value;


					if (_CurrentWorkbinObject != null)
					{
						if (log.IsDebugEnabled)
							log.DebugFormat("CurrentWorkbinObject Selected '{0}'", _CurrentWorkbinObject.cfg.GetName());

						_CurrentWorkbinObject.IsSelected= true;

						// The parameter is copied on every selection, so a newly selected workbin
						// receives whatever parameter is current at that moment.
						_CurrentWorkbinObject.SelectedParam = _CurrentWorkbinParameter;
					}
					else
					{
						if (log.IsDebugEnabled)
							log.Debug("CurrentWorkbinObject None");
					}
					OnPropertyChanged("CurrentWorkbinObject");
				}
				else
				{
					if (triggerParameter)
					{
						triggerParameter = false;

						if (_CurrentWorkbinObject != null)
						{
							_CurrentWorkbinObject.SelectedParam = _CurrentWorkbinParameter;

							if (log.IsDebugEnabled)
								log.DebugFormat("CurrentWorkbinObject '{0}' SelectedParam", _CurrentWorkbinObject.cfg.GetName(), _CurrentWorkbinParameter);
						}

						OnPropertyChanged("CurrentWorkbinObject");
					}
					else
						triggerParameter = false;
				}
				
			}
		}



		private Dictionary<string, bool> _IsPossibleListButton;

		public Dictionary<string, bool> IsPossibleListButton
		{
			get { return this._IsPossibleListButton;}
			set
			{
				_IsPossibleListButton = value;
				OnPropertyChanged("IsPossibleListButton");
			}
		}

		/// <summary>
		/// Lets callers that changed entries of the existing dictionary in place make bindings
		/// re-read it. Replacing the dictionary through the setter raises the same notification.
		/// </summary>
		public void RefreshIsPossibleListButton()
		{
			OnPropertyChanged("IsPossibleListButton");
		}
		#region Public Functions

		public void Initialize()
		{
			LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
		}

		public void Release()
		{
			LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
		}

		/// <summary>
		/// Re-assigns Header to itself only to raise "Header" after a culture or dictionary change.
		/// The stored string is unchanged, so freshly translated text appears only while header is
		/// null.
		/// </summary>
		private void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if ((e.PropertyName.ToString() == "Culture") || e.PropertyName.ToString() == "Dictionary")
			{
				Header = this.Header;
			}
		}

		#endregion

		#region Interface INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string name)
		{
			// The handler is copied to a local first, so an unsubscribe between the null check and
			// the call cannot leave a null delegate.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}
        #endregion Interface INotifyPropertyChanged
	}

}
