/*
 * Holds the display values for one campaign row and tells bound views when any of them changes.
 * Initialize sets the name and description once, clears the selection and then calls Update.
 * Update turns the campaign's mode and state into translated labels, a state image key, a tooltip,
 * a date string and a get-record flag, and it can be called again whenever the campaign changes.
 * The public static converters need no instance. Every setter raises PropertyChanged only when the
 * new value differs from the stored one.
 */
#region

using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;
using Torravan.Enterprise.Model.Interaction;
using Tomers.WPF.Localization;

#endregion

namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign
{
	/// <summary>
	/// Business object representing an campaign
	/// </summary>
	public class CampaignViewModelItem : INotifyPropertyChanged
	{
		#region Private variable

		/// <summary>
		/// Backing fields for the bound properties; the string fields hold text that has already
		/// been translated or formatted, so the view shows them as they are.
		/// </summary>
		private string name;
		private string description;
		private string deliveryMode;
		private string dialingMode;
		private string imgState;
		private string toolTipState;
		private string strDate;
		private bool isSelected;
		private bool isGetRecordPossible;
		private int? logoutTime;

		#endregion

		#region Public properties

		/// <summary>
		/// Accessor to the name
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				// String equality compares values, so setting the same text again raises no
				// notification and causes no needless rebinding.
				if (name != value)
				{
					name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		/// <summary>
		/// Accessor to the description
		/// </summary>
		public string Description
		{
			get
			{  return description; }
			set
			{
				if (description != value)
				{
				    description = value;
					OnPropertyChanged("Description");
				}
			}
		}

		/// <summary>
		/// Accessor to the delivery mode (Manual/Automatic)
		/// </summary>
		public string DeliveryMode
		{
			get
			{
			    return deliveryMode;
			}
			set
			{
				if (deliveryMode != value)
				{
					deliveryMode = value;
					OnPropertyChanged("DeliveryMode");
				}
			}
		}

		/// <summary>
		/// Only PREVIEW gives the manual label; every other mode, including any with no case here,
		/// gives the automatic label. A null mode gives the " - " placeholder instead of a
		/// translation.
		/// </summary>
		public static string CampaignDialingModeToDeliveryModeString(CampaignMode? mode)
		{
			if (null == mode)
			{
				return " - ";
			}

			switch (mode.Value)
			{
				case CampaignMode.PREVIEW:
					// Manual
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.DeliveryModeManual", "Text");

				default:
					// Automatic
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.DeliveryModeAutomatic", "Text");
			}
		}

		/// <summary>
		/// Each listed mode has its own translation key. A mode with no case falls back to its enum
		/// name, untranslated, because ToString on a nullable that has a value returns the
		/// underlying enum's name. A null mode gives " - ".
		/// </summary>
		public static string CampaignDialingModeToString(CampaignMode? mode)
		{
			if (mode == null)
			{
				return " - ";
			}

			switch (mode.Value)
			{
				case CampaignMode.PREVIEW:
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.DialingModePreview", "Text");
				case CampaignMode.PREDICTIVE:
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.DialingModePredictive", "Text");
				case CampaignMode.PROGRESSIVE:
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.DialingModeProgressive", "Text");
				case CampaignMode.ENGAGED_PREDICTIVE:
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.DialingModeEngagedPredictive", "Text");
				case CampaignMode.ENGAGED_PROGRESSIVE:
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.DialingModeEngagedProgressive", "Text");
				case CampaignMode.POWER:
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.DialingModePower", "Text");
				case CampaignMode.PUSH_PREVIEW:
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.DialingModePushPreview", "Text");
				case CampaignMode.ENGAGED_POWER:
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.DialingModeEngagedPower", "Text");
				case CampaignMode.PROGRESSIVE_GVP:
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.DialingModeProgressiveGVP", "Text");
				case CampaignMode.PREDICTIVE_GVP:
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.DialingModePredictiveGVP", "Text");
				case CampaignMode.POWER_GVP:
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.DialingModePowerGVP", "Text");
				default:
					// the default string is the mode name.
					return mode.ToString();
			}
		}

		/// <summary>
		/// Accessor to the dialing mode
		/// </summary>
		public string DialingMode
		{
			get
			{
				return dialingMode;
			}

			set
			{
				if (dialingMode != value)
				{
				    dialingMode = value;
					OnPropertyChanged("DialingMode");
				}
			}
		}

		/// <summary>
		/// Accessor to the image state path
		/// </summary>
		public string ImgState
		{
			get
			{
				return imgState;
			}
			set
			{
				if (imgState != value)
				{
				    imgState = value;
					OnPropertyChanged("ImgState");
				}
			}
		}

		/// <summary>
		/// Returns a resource key rather than a file path. Only RUNNING and ACTIVE have images; any
		/// other state returns null, so no state image is shown.
		/// </summary>
		public static string CampaignStateToImgSourcePath(CampaignState state)
		{
			switch (state)
			{
				case CampaignState.RUNNING:
					return "Common.Images.Campaign.StateRunning";
				case CampaignState.ACTIVE:
					return "Common.Images.Campaign.StateActive";
				default:
					return null;
			}
		}
		/// <summary>
		/// Uses the ToolTip entries of the dictionary, not Text. States other than RUNNING and
		/// ACTIVE return null, in line with the image converter above.
		/// </summary>
		public static string CampaignStateToString(CampaignState state)
		{
			switch (state)
			{
				case CampaignState.RUNNING:
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.StatusRunning", "ToolTip");
				case CampaignState.ACTIVE:
					return LanguageDictionary.Current.Translate<string>("Outbound.Campaign.MyCampaignsView.StatusActive", "ToolTip");
				default:
					return null;
			}
		}

		/// <summary>
		/// Accessor to the image tooltip string of image state
		/// </summary>
		public string ToolTipState
		{
			get
			{
				return toolTipState;
			}
			set
			{
				if (toolTipState != value)
				{
				    toolTipState = value;
					OnPropertyChanged("ToolTipState");
				}
			}
		}

		/// <summary>
		/// Accessor to the date
		/// </summary>
		public string StrDate
		{
			get
			{
				return strDate;
			}

			set
			{
				if (strDate != value)
				{
				    strDate = value;
					OnPropertyChanged("StrDate");
				}
			}
		}

		/// <summary>
		/// Accessor to the campaign item selected
		/// </summary>
		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				if (value != isSelected)
				{
					isSelected = value;

					OnPropertyChanged("IsSelected");
				}
			}
		}

        /// <summary>
        /// Accessor to IsGetRecordPossible
        /// </summary>
        public bool IsGetRecordPossible
        {
            get { return isGetRecordPossible; }
           set
            {
                if (value != isGetRecordPossible)
                {
                    isGetRecordPossible = value;

                    OnPropertyChanged("IsGetRecordPossible");
                }
            }
        }

        public int? LogoutTime
        {
            get { return logoutTime; }
            set 
            {
                // Lifted nullable comparison: null against a number counts as a change, and null
                // against null does not, so clearing an already empty value raises nothing.
                if (logoutTime != value)
                {
                    logoutTime = value;

                    OnPropertyChanged("LogoutTime");
                }
            }
        }
		#endregion

		#region Public methods

		/// <summary>
		/// Name and Description are set only here, because Update never touches them. The name is
		/// what the list view model uses to match items to campaigns, so it must be set before the
		/// item is looked up.
		/// </summary>
		public void Initialize(IWCampaign campaign)
		{
			Name = campaign.Name;
		    Description = campaign.Description;

			IsSelected = false;

			Update(campaign);
		}

		/// <summary>
		/// Recomputes every value that comes from the mode and the state. Because the setters skip
		/// equal values, a repeated call raises events only for properties that actually changed.
		/// </summary>
		public void Update(IWCampaign campaign)
		{
			DeliveryMode = CampaignDialingModeToDeliveryModeString(campaign.Mode);
			DialingMode = CampaignDialingModeToString(campaign.Mode);
			ImgState = CampaignStateToImgSourcePath(campaign.State);
			// An ACTIVE campaign that has both an unload time and an unload timer gets a formatted
			// "unloaded, delayed" tooltip instead of the plain state text. The configured clean
			// timeout is passed as the format argument.
			if (campaign.State == CampaignState.ACTIVE && campaign.CampaignUnloadedTime != null && campaign.CampaignUnloadedTimer != null)
			{
				ToolTipState = LanguageDictionary.Current.TranslateFormat("Outbound.Campaign.UnloadedDelayed", "ToolTip",
																  OutboundOptions.Default.CampaignUnloadedCleanTimeout);
			}
			else
			{
				ToolTipState = CampaignStateToString(campaign.State);
			}

		    StrDate = campaign.DateStr;

		    // Getting a record is possible only for PREVIEW mode in RUNNING state. For example, a
		    // RUNNING PUSH_PREVIEW campaign or an ACTIVE PREVIEW campaign gives false.
		    if (campaign.Mode == CampaignMode.PREVIEW && campaign.State == CampaignState.RUNNING)
		    {
				IsGetRecordPossible = true;
		    }
		    else
		    {
		        IsGetRecordPossible = false;
		    }
		}

		#endregion

		#region Implement INotifyPropertyChanged interface

		/// <summary>
		/// Implements the PropertyChanged event
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raise the PropertyChanged event
		/// </summary>
		/// <param name="info">Concerned property name</param>
		protected void OnPropertyChanged(string info)
		{
			// The event is null while nothing is subscribed, so raising it without this check
			// would throw.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		#endregion
	}
}
