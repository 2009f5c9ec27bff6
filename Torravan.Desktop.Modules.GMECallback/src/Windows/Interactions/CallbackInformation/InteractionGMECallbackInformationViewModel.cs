using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;


namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackInformation
{
	#region class InteractionGMECallbackInformationViewModel

	/// <summary>
	/// Interaction GME Callback Information View Model default Impelmentation
	/// </summary>
	public class InteractionGMECallbackInformationViewModel : IInteractionGMECallbackInformationViewModel
	{
		private readonly ILogger log;
		private readonly IUnityContainer container;
		private readonly IViewManager viewManager;
		private readonly IInteractionManager interactionManager;
		private readonly IEventAggregator eventAggregator;

		private IInteractionsBundle bundle;
		private IInteraction interaction;
		private bool hasGMECallbackInformation;
		private bool isReadOnly;

		#region MyID

		/// <summary>
		/// Unique Id generation code
		/// and Instance's one
		/// </summary>
		private static int idNum = 0;
		private static object idNumLock = new object();
		/// <summary>
		/// The lock keeps ids distinct when instances are built on several threads; ids run 0, 1, 2
		/// per process.
		/// </summary>
		private static int GetUniqueId()
		{
			int result;
			lock (idNumLock)
			{
				result = idNum++;
			}
			return result;
		}
		/// <summary>
		/// The field initializer runs before the constructor body, so the id is fixed at
		/// construction.
		/// </summary>
		private int id = GetUniqueId();
		public int Id
		{
			get { return id; }
		}

		#endregion

		#region Constructor (and injected data members)

		public InteractionGMECallbackInformationViewModel(ILogger logger,
														IUnityContainer container,
														IViewManager viewManager,
														IInteractionManager interactionManager,
														IEventAggregator eventAggregator)
		{
			log = logger.CreateChildLogger("InteractionGMECallbackInformationViewModel");
			log.Debug("InteractionGMECallbackInformationViewModel()");

			this.container = container;
			this.viewManager = viewManager;
			this.interactionManager = interactionManager;
			this.eventAggregator = eventAggregator;
		}
		#endregion

		#region Properties

		/// <summary>
		/// The UUI Frame OuterColor (to be exposed by XAML)
		/// </summary>
		public SolidColorBrush FrameColor
		{
			get
			{
				// Resolved on every read from the options for the current Interaction, which may
				// be null.
				return GMECallbackOptions.GetContextualInstance(this.Interaction).GMECallbackInformationFrameColor;
			}
		}

		/// <summary>
		/// The UUI Header's TextBlock Foreground color (to be exposed by XAML)
		/// </summary>
		public SolidColorBrush HeaderForegroundColor
		{
			get
			{
				return GMECallbackOptions.GetContextualInstance(this.Interaction).GMECallbackInformationHeaderForegroundColor;
			}
		}

		/// <summary>
		/// The current interaction to dispaly UUI for
		/// </summary>
		public IInteraction Interaction
		{
			get
			{
				return this.interaction;
			}
			set
			{
				// Reference comparison; re-setting the same interaction does nothing. The old
				// interaction is unhooked first so it no longer calls back into this instance.
				if (this.interaction != value)
				{
					if (this.interaction != null)
					{
						this.interaction.InteractionEvent -= new EventHandler<InteractionEventArgs>(this.interaction_InteractionEvent);
						this.interaction.PropertyChanged -= new PropertyChangedEventHandler(this.interaction_PropertyChanged);
					}
					// Any failure below is logged and swallowed, leaving the new interaction
					// assigned but possibly not subscribed or displayed.
					try
					{
						this.interaction = value;
						this.OnPropertyChanged("Interaction");

						if (this.interaction != null)
						{
							if (!string.IsNullOrEmpty(this.interaction.InteractionId))
							{
								log.DebugFormat("[.GMECallback.Info.] SetInteraction... New interaction set: {0}", this.interaction.InteractionId);
							}

							// Get the Bundle
							bundle = this.interactionManager.GetBundleById(this.interaction.BundleId);
							this.interaction.InteractionEvent += new EventHandler<InteractionEventArgs>(this.interaction_InteractionEvent);
							this.interaction.PropertyChanged += new PropertyChangedEventHandler(this.interaction_PropertyChanged);
							// Publishes this view model in the interaction's UserData so other
							// code can reach it; an earlier instance under the same key is
							// replaced.
							if (this.interaction.UserData != null)
							{
								((IDictionary<string, object>)this.interaction.UserData)["InteractionGMECallbackInformationViewModel"] = this;
							}

							// Reset UUI
							DisplayGMECallbackInformation();
						}
					}
					catch (Exception ex)
					{
						log.Error("Exception while setting interaction", ex);
					}
				}
			}
		}

		/// <summary>
		/// Flag that is set to true if UUI exist in the current Interaction
		/// </summary>
		public bool HasGMECallbackInformation
		{
			get
			{
				return this.hasGMECallbackInformation;
			}
			set
			{
				if (value != this.hasGMECallbackInformation)
				{
					this.hasGMECallbackInformation = value;
					this.OnPropertyChanged("HasGMECallbackInformation");
				}
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Instance initialization code, called after injection is done and view
		/// has been created.
		/// </summary>
		public void Initialize()
		{
		}

		/// <summary>
		/// Closing code
		/// </summary>
		public void Release()
		{
			// Unhooks the interaction and clears the list in place, so a view still bound to that
			// list shows it empty.
			log.Debug("[.GMECallback.Info.] Release");

			if (this.interaction != null)
			{
				this.interaction.InteractionEvent -= new EventHandler<InteractionEventArgs>(this.interaction_InteractionEvent);
				this.interaction.PropertyChanged -= new PropertyChangedEventHandler(this.interaction_PropertyChanged);
			}

			if (this.ListOfCaseData != null)
			{
				this.ListOfCaseData.Clear();
			}
		}


		/// <summary>
		/// Readonly flag
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return this.isReadOnly;
			}
			set
			{
				if (this.isReadOnly != value)
				{
					this.isReadOnly = value;
					this.OnPropertyChanged("ReadOnly");
				}
			}
		}

		/// <summary>
		/// Used to force the refreh by the designer.
		/// </summary>
		public void RefreshListOfCaseData()
		{
			// Raises the change without replacing the list, so bindings re-read the same instance.
			this.OnPropertyChanged("ListOfCaseData");
		}
		/// <summary>
		/// Gets or sets the list of case data.
		/// </summary>
		/// <value>The list of case data.</value>
		public IList<CaseData> ListOfCaseData
		{
			get { return this._ListOfCaseData; }
			set
			{
				// Notifies even when the same list is assigned again.
				this._ListOfCaseData = value;
				this.OnPropertyChanged("ListOfCaseData");
			}
		}
		private IList<CaseData> _ListOfCaseData;

		/// <summary>
		/// Called when a case data is saved or updated; only logs the call.
		/// </summary>
		/// <param name="caseData">The case data to save in the interaction</param>
		public void SaveUpdateCaseData(CaseData caseData)
		{
			log.Debug("[.GMECallback.Info.] SaveUpdateCaseData");
		}

		/// <summary>
		/// Removes the case data.
		/// </summary>
		/// <param name="caseData">The case data to remove from the Interaction.</param>
		public void RemoveCaseData(CaseData caseData)
		{
		}

		/// <summary>
		/// Adds the case data.
		/// </summary>
		/// <param name="caseData">The case data to add in the interaction</param>
		public void AddCaseData(CaseData caseData)
		{
		}

		/// <summary>
		/// Sets the editable current value.
		/// </summary>
		/// <param name="caseData">The case data.</param>
		/// <param name="value">The value.</param>
		public void SetEditableCurrentValue(CaseData caseData, object value)
		{
			// This plugin does not manage editable biz attr.
		}

		/// <summary>
		/// Determines whether the case data list is valid.
		/// </summary>
		/// <returns>Always <c>true</c>.</returns>
		public bool IsCaseDataListValid()
		{
			// This plugin does not manage editable biz attr.
			return true;
		}

		/// <summary>
		/// Discards the edited values.
		/// </summary>
		public void DiscardEditedValues()
		{
			// This plugin does not manage editable biz attr.
		}
		#endregion


		#region INotifyPropertyChanged Members

		/// <summary>
		/// Implements interface method.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Class internal OnPropertyChanged method.
		/// </summary>
		/// <param name="propertyName">Property name</param>
		private void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		#region Interaction object notifications callback

		/// <summary>
		/// Interaction Event handling method
		/// </summary>
		void interaction_InteractionEvent(object sender, InteractionEventArgs e)
		{
		}

		/// <summary>
		/// Interaction PropertyChanged handling method
		/// </summary>
		private void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}
		#endregion

		#region Additional Case Data code

		/// <summary>
		/// Gets or sets the list of case data.
		/// </summary>
		/// <value>The list of case data.</value>
		public IList<CaseData> ListOfAdditionalCaseData
		{
			get { return this._ListOfAdditionalCaseData; }
			set
			{
				this._ListOfAdditionalCaseData = value;
				this.OnPropertyChanged("ListOfAdditionalCaseData");
			}
		}
		private IList<CaseData> _ListOfAdditionalCaseData;

		/// <summary>
		/// Removes the case data.
		/// </summary>
		/// <param name="caseData">The case data to remove from the Interaction.</param>
		public void RemoveAdditionalCaseData(CaseData caseData)
		{
		}

		/// <summary>
		/// Adds the additional case data.
		/// </summary>
		/// <param name="caseData">The case data to add in the interaction</param>
		public void AddAdditionalCaseData(CaseData caseData)
		{
		}
		#endregion

		/// <summary>
		/// Display the GME Callback Information (UUI) for the current Interaction
		/// </summary>
		protected void DisplayGMECallbackInformation()
		{
			// Reset current GME Callback Information
			if (this.ListOfCaseData != null)
			{
				// Cleared in place before recomputing, so stale entries are not shown if the
				// checks below return early.
				this.ListOfCaseData.Clear();
			}

			// Gets the Mediatype specific CallbackInformation to display
			if (this.Interaction.IsMarkedConsultation == true && this.Interaction.ParentInteraction != null)
			{
				// A consultation attached to a parent shows no callback information.
				log.Debug("[.GMECallback.Info.] DisplayGMECallbackInformation... Interaction is a consultation with a parent Interaction... DO NOT display GME Callback Info!");
				this.HasGMECallbackInformation = false;
				return;
			}

			// Detect GME Callback Information from Task options
			if (GMECallbackOptions.Default.Task["InteractionWorkspace.Callback.canUse"] == true)
			{
				// Only recomputed when the canUse option is true; otherwise
				// HasGMECallbackInformation keeps its previous value.
				this.HasGMECallbackInformation = GMECallbackHelper.HasInteractionGMECallbackInformation(this.Interaction);
			}

			if (this.HasGMECallbackInformation == true)
			{
				// Update the CaseData
				this.ListOfCaseData = GMECallbackHelper.GetGMECallbackInformationToDisplay(this.Interaction);
			}
		}
	}
	#endregion
}
