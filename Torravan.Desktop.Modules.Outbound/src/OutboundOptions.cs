/*
 * Gives typed read access to the outbound module's configuration options, built on the Options
 * base class and its configManager. Most getters query configManager on every access, passing a
 * hard-coded option key and a default argument, and convert the result to a bool, int, string,
 * string array, brush or KeyGesture, so nothing is cached here. CreateInstance creates a shared
 * instance and stores it in Default, while GetContextualInstance builds a separate instance for
 * each interaction over that interaction's own config manager. The campaign column and width lists
 * are checked as they are read and written back as comma-joined strings, and both setters write
 * through Default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.Outbound
{
    using Utils = Torravan.Desktop.WPFCommon.Utils;

	/// <summary>
	/// The constructor is private, so instances come from CreateInstance, CreateNewInstance or
	/// GetContextualInstance, which calls CreateNewInstance; the key, call-result and treatment
	/// strings below are public constants.
	/// </summary>
	public class OutboundOptions : Options
	{
		#region Shortcut

		// Outbound
		public const string ShortcutGetRecordRoutedKey = "keyboard.shortcut.campaign.get-record";
		// Outbound Preview
		public const string ShortcutInteractionPreviewCallRecordKey = "keyboard.shortcut.interaction.preview.call-record";
		public const string ShortcutInteractionPreviewRejectRecordKey = "keyboard.shortcut.interaction.preview.reject-record";
		public const string ShortcutInteractionPreviewCancelRecordKey = "keyboard.shortcut.interaction.preview.cancel-record";
		public const string ShortcutInteractionPreviewMarkDoneKey = "keyboard.shortcut.interaction.preview.mark-done";
		public const string ShortcutInteractionPreviewMarkDoneAndGetNextKey = "keyboard.shortcut.interaction.preview.mark-done-get-next";
		// Outbound Pull preview
		public const string ShortcutInteractionPullPreviewMarkDoneKey = "keyboard.shortcut.interaction.pull-preview.mark-done";
		public const string ShortcutInteractionPullPreviewMarkDoneAndGetNextKey = "keyboard.shortcut.interaction.pull-preview.mark-done-get-next";

		#endregion

		// Format
		public const string DefaultFormatInteractionPushPreview = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";
		/// <summary>
		/// The push and pull templates are identical strings, and the $...$ tokens refer to
		/// interaction and contact fields.
		/// </summary>
		public const string DefaultFormatInteractionPullPreview = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";

		/// <summary>
		/// Constants
		/// </summary>
		public const string callResultValue_Abandoned = "Abandoned";
		/// <summary>
		/// Each call-result constant's value equals the part of its name after the underscore, and
		/// OutboundCallResultValues uses five of them as its default list.
		/// </summary>
		public const string callResultValue_AgentCallbackError = "AgentCallbackError";
		public const string callResultValue_AllTrunksBusy = "AllTrunksBusy";
		public const string callResultValue_Answered = "Answered";
		public const string callResultValue_AnsweringMachine = "AnsweringMachine";
		public const string callResultValue_Busy = "Busy";
		public const string callResultValue_CallDropError = "CallDropError";
		public const string callResultValue_DialError = "DialError";
		public const string callResultValue_DoNotCall = "DoNotCall";
		public const string callResultValue_Dropped = "Dropped";
		public const string callResultValue_DroppedNoAnswer = "DroppedNoAnswer";
		public const string callResultValue_FaxDetected = "FaxDetected";
		public const string callResultValue_GeneralError = "GeneralError";
		public const string callResultValue_GroupCallbackError = "GroupCallbackError";
		public const string callResultValue_NoAnswer = "NoAnswer";
		public const string callResultValue_NoDialTone = "NoDialTone";
		public const string callResultValue_NoExtablished = "NoExtablished";
		public const string callResultValue_NoFreePortError = "NoFreePortError";
		public const string callResultValue_NoProgress = "NoProgress";
		public const string callResultValue_NoRingback = "NoRingback";
		public const string callResultValue_NuTone = "NuTone";
		public const string callResultValue_Ok = "Ok";
		public const string callResultValue_PagerDetected = "PagerDetected";
		public const string callResultValue_Silence = "Silence";
		public const string callResultValue_SitDetected = "SitDetected";
		public const string callResultValue_SitInvalidNum = "SitInvalidNum";
		public const string callResultValue_SitNoCircuit = "SitNoCircuit";
		public const string callResultValue_SitOperintercept = "SitOperintercept";
		public const string callResultValue_SitReorder = "SitReorder";
		public const string callResultValue_SitUnknown = "SitUnknown";
		public const string callResultValue_SitVacant = "SitVacant";
		public const string callResultValue_Stale = "Stale";
		public const string callResultValue_SwitchError = "SwitchError";
		public const string callResultValue_SystemError = "SystemError";
		public const string callResultValue_TransferError = "TransferError";
		public const string callResultValue_Unknown = "Unknown";
		public const string callResultValue_WrongNumber = "WrongNumber";
		public const string callResultValue_WrongParty = "WrongParty";
		public const string callResultValue_CancelRecord = "CancelRecord";

		/// <summary>
		/// These hold the same strings as callbackTypeValue_Personal and
		/// callbackTypeValue_Campaign, so a comparison against either pair matches the same values.
		/// </summary>
		public const string PersonalTreatment = "personal";
		public const string CampaignTreatment = "campaign";

		public const string RecordTreatmentPersonal = "RecordTreatPersonal";
		public const string RecordTreatmentCampaign = "RecordTreatCampaign";
		public const string GswTreatment = "GSW_TREATMENT";

		public const string callbackTypeValue_Personal = "personal";
		public const string callbackTypeValue_Campaign = "campaign";

		/// <summary>
		/// This is an option key name, not an option value like the constants around it.
		/// </summary>
		public const string OutboundFieldsOrder = "outbound.fields.order";


		/// <summary>
		/// Get Singleton instance of OutboundOptions
		/// </summary>
		public static OutboundOptions Default { get; private set; }

		/// <summary>
		/// Create singleton object
		/// </summary>
		private OutboundOptions(IConfigManager configManager)
			: base(configManager)
		{ }

		/// <summary>
		/// Replaces Default on every call, so a later call swaps the shared instance that both
		/// column setters write through; until the first call, Default is null.
		/// </summary>
		public static void CreateInstance(IConfigManager theConfigManager)
		{
			Default = new OutboundOptions(theConfigManager);
		}

		/// <summary>
		/// Returns a fresh instance and leaves Default untouched; GetContextualInstance relies on
		/// this to build options for one interaction.
		/// </summary>
		public static OutboundOptions CreateNewInstance(IConfigManager configManager)
		{
			return new OutboundOptions(configManager);
		}

		/// <summary>
		/// Get mandatory Campaigns Columns
		/// </summary>
		public string[] MandatoryColumns
		{
			// Each access allocates a new array, and GetDisplayedColumns appends any of these
			// names that are missing after filtering, so State is always in its result.
			get { return new string[] { "State" }; }
		}

		/// <summary>
		/// Get possible Campaigns Columns
		/// </summary>
		public string[] PossibleColumns
		{
			get
			{
				// Works as the allow list for GetDisplayedColumns; names are compared with
				// case-sensitive string equality, so "state" would be dropped.
				return new string[]
		                	{
		                		"State", 
		                		"Name", 
		                		"DeliveryMode", 
		                		"DialingMode", 
		                		"Date", 
								"Description"
		                	};
			}
		}

		/// <summary>
		/// Get Displayed Columns
		/// </summary>
		public List<string> GetDisplayedColumns()
		{
			string optionId = "campaign.displayed-columns";
			// DialingMode is accepted by PossibleColumns but is not in this default set, so it
			// appears only when configured.
			string[] defaultValues = new string[]
		                           	{
		                           		"State",
		                           		"Name",
		                           		"DeliveryMode",
		                           		"Date",
		                           		"Description"
		                           	};

			string[] displayedColumns = configManager.GetValueAsStringArray(optionId, defaultValues);
			List<string> columns = new List<string>();

			// Keeps the configured order and drops unknown names, but keeps duplicates that pass
			// the filter. Example: a stored list of Name, Foo, Date becomes Name, Date here and
			// Name, Date, State after the mandatory pass.
			foreach (string displayedColumn in displayedColumns)
			{
				if (PossibleColumns.Contains(displayedColumn))
				{
					columns.Add(displayedColumn);
				}
			}

			// Manage mandatory columns
			foreach (string mandatoryColumn in MandatoryColumns)
			{
				// Missing mandatory columns are added at the end, not at their position in
				// PossibleColumns.
				if (!columns.Contains(mandatoryColumn))
				{
					columns.Add(mandatoryColumn);
				}
			}

			return columns;
		}

		/// <summary>
		/// Set Displayed Columns
		/// </summary>
		/// <param name="columns"></param>
		public void SetDisplayedColumns(List<string> columns)
		{
			// Uses the same key GetDisplayedColumns reads, so a list written here goes through
			// that filter on the next read.
			string optionId = "campaign.displayed-columns";
			StringBuilder sb = null;
			// Joins the entries with commas and no spaces, so State, Name becomes "State,Name"; a
			// null list throws in this foreach, and an empty list leaves sb null.
			foreach (string column in columns)
			{
				if (sb == null)
				{
					sb = new StringBuilder(column);
				}
				else
				{
					sb.Append(","+column);
				}
			}
			if (sb != null)
			{
				// Writes through Default rather than this instance, so Default must already exist,
				// and the value goes to Default's configuration even when called on a contextual
				// instance.
				Default.configManager[optionId] = sb.ToString();
			} else
			{
				// An empty list stores null under the key.
				Default.configManager[optionId] = null;
			}
		}

		/// <summary>
		/// Get Displayed Columns Widths
		/// </summary>
		public List<string> GetDisplayedColumnsWidths()
		{
			string optionId = "campaign.displayed-columns-widths";
			// Any entry that fails to parse below becomes "-1.0", the same string used for each
			// default entry.
			string[] defaultValues = new string[] { "-1.0", "-1.0", "-1.0", "-1.0" };

			string[] displayedColumnsWidths = configManager.GetValueAsStringArray(optionId, defaultValues);
			List<string> columnsWidths = new List<string>();
			string columnWidth;
			double columnWidthDbl;
			foreach (string displayedColumnWidth in displayedColumnsWidths)
			{
				columnWidthDbl = -1;
				// Parsing and formatting both use the current culture, and a parsed value is
				// re-rendered by ToString. With "." as the decimal separator, "-1.0" comes back as
				// "-1", "120.50" as "120.5", and "abc" as "-1.0".
				if (!double.TryParse(displayedColumnWidth, out columnWidthDbl))
				{
					columnWidth = "-1.0";
				}
				else
				{
					columnWidth = columnWidthDbl.ToString();
				}
				columnsWidths.Add(columnWidth);
			}

			return columnsWidths;
		}

		/// <summary>
		/// Set Displayed Columns Widths
		/// </summary>
		/// <param name="widths"></param>
		public void SetDisplayedColumnsWidths(List<string> widths)
		{
			// Uses the same comma join and null-on-empty rule as SetDisplayedColumns and writes
			// the key GetDisplayedColumnsWidths reads; entries are stored as given, without the
			// parse check that runs on read.
			StringBuilder sb = null;
			foreach (string width in widths)
			{
				if (sb == null)
				{
					sb = new StringBuilder(width);
				}
				else
				{
					sb.Append("," + width);
				}
			}
			if (sb != null)
			{
				Default.configManager["campaign.displayed-columns-widths"] = sb.ToString();
			}
			else
			{
				Default.configManager["campaign.displayed-columns-widths"] = null;
			}
		}

		/// <summary>
		/// The property name differs from the key it reads, the campaign stale-timeout option, and
		/// 0 is the default argument.
		/// </summary>
		public int CampaignUnloadedCleanTimeout
		{
			get { return configManager.GetValueAsInt("outbound.campaign-stale-timeout", 0); }
		}

		public KeyGesture ShortcutGetRecordRouted
		{
			// Only this shortcut and ShortcutInteractionPreviewMarkDoneAndGetNext have non-empty
			// defaults, Ctrl+Alt+G and Ctrl+E; the others pass an empty string, and each getter
			// converts the configured text through Utils.ConvertKeyGesture on every access.
			get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutGetRecordRoutedKey, "Ctrl+Alt+G")); }
		}

		public KeyGesture ShortcutInteractionPreviewCallRecord
		{
			get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionPreviewCallRecordKey, "")); }
		}

		public KeyGesture ShortcutInteractionPreviewRejectRecord
		{
			get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionPreviewRejectRecordKey, "")); }
		}

		public KeyGesture ShortcutInteractionPreviewCancelRecord
		{
			get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionPreviewCancelRecordKey, "")); }
		}

		public KeyGesture ShortcutInteractionPreviewMarkDone
		{
			get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionPreviewMarkDoneKey, "")); }
		}

		public KeyGesture ShortcutInteractionPreviewMarkDoneAndGetNext
		{
			get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionPreviewMarkDoneAndGetNextKey, "Ctrl+E")); }
		}

		public KeyGesture ShortcutInteractionPullPreviewMarkDone
		{
			get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionPullPreviewMarkDoneKey, "")); }
		}

		public KeyGesture ShortcutInteractionPullPreviewMarkDoneAndGetNext
		{
			get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionPullPreviewMarkDoneAndGetNextKey, "")); }
		}

		#region Contextual instnce
		/// <summary>
		/// A null interaction returns the shared Default; otherwise each call builds a new,
		/// uncached instance whose getters read the interaction's ContextualConfigManager.
		/// </summary>
		public static OutboundOptions GetContextualInstance(IInteraction interaction)
		{
			OutboundOptions res = OutboundOptions.Default;
			if (interaction != null)
				res = OutboundOptions.CreateNewInstance(interaction.ContextualConfigManager);

			return res;
		}
		#endregion Contextual instnce

		#region Outbound Preview General Options
		/// <summary>
		/// Set the option to use combined channel or not for outbound push preview interaction
		/// </summary>
		public bool OutboundPushPreviewUseCombinedChannel
		{
			get { return configManager.GetValueAsBoolean("outbound.push-preview.use-combined-channel", true); }
		}

		/// <summary>
		/// Set the option if agents need to manually accept outbound preview interaction or not
		/// </summary>
		public bool OutboundPushPreviewAutoAnswer
		{
			get { return configManager.GetValueAsBoolean("outbound.push-preview.auto-answer", false); }
		}

		/// <summary>
		/// Outbound Push Preview - Set option whether to force logoff when User get Negociated Logout Ack
		/// </summary>
		public bool OutboundIsLogoffOnNegociatedLogoutAck
		{
			get { return configManager.GetValueAsBoolean("outbound.logoff-on-negociated-logout-ack", true); }
		}

		/// <summary>
		/// Get the option key of the format to display the outbound push preview interaction
		/// </summary>
		public string FormatInteractionPushPreview
		{
			// Returns the option key, not its configured value; unlike most getters here, it never
			// touches configManager.
			get { return "display-format.interaction-outbound-push-preview-name"; }
		}

		/// <summary>
		/// Get the option key of the format to display the outbound pull preview interaction
		/// </summary>
		public string FormatInteractionPullPreview
		{
			get { return "display-format.interaction-outbound-pull-preview-name"; }
		}
		#endregion Outbound Preview General Options

		#region Record view
		/// <summary>
		/// Frame color of Outbound Record Information.
		/// </summary>
		public SolidColorBrush OutboundCallInformationFrameColor
		{
			// Reads the key through the OptionId property below, so the key string is written only
			// once; the default is an ARGB hex string with full alpha.
			get { return configManager.GetValueAsSolidColorBrush(this.OutboundCallInformationFrameColorOptionId, "#FF17849D"); }
		}

		/// <summary>
		/// Public, so other code can get the key on its own, separately from the brush value.
		/// </summary>
		public String OutboundCallInformationFrameColorOptionId
		{
			get { return "outbound.record-information.frame-color"; }
		}

		/// <summary>
		/// Foreground color of the header of Outbound Record Information.
		/// </summary>
		public SolidColorBrush OutboundCallInformationHeaderForegroundColor
		{
			get { return configManager.GetValueAsSolidColorBrush(this.OutboundCallInformationHeaderForegroundColorOptionId, "#FFFFFFFF"); }
		}

		public String OutboundCallInformationHeaderForegroundColorOptionId
		{
			get { return "outbound.record-information.header-foreground-color"; }
		}

		/// <summary>
		/// Get Call result
		/// </summary>
		public String[] OutboundCallResultValues
		{
			get
			{
				// The default list is Answered, AnsweringMachine, Busy, NoAnswer and WrongNumber;
				// the value returned here is not checked against the callResultValue constants.
				return configManager.GetValueAsStringArray("outbound.call-result-values",
					new String[]
					{
						callResultValue_Answered,
						callResultValue_AnsweringMachine,
						callResultValue_Busy,
						callResultValue_NoAnswer,
						callResultValue_WrongNumber,
					});
			}
		}

		/// <summary>
		/// Outbound Call Result Automatically Selected
		/// </summary>
		public String OutboundCallResultAutomaticallySelected
		{
			get
			{
				// An empty string is the default argument, and the value is not checked against
				// OutboundCallResultValues here.
				return configManager.GetValueAsString("outbound.call-result-automatically-selected", "");
			}
		}

		/// <summary>
		/// Outbound Call Result Is Mandatory
		/// </summary>
		public bool OutboundCallResultIsMandatory
		{
			get
			{
				return configManager.GetValueAsBoolean("outbound.call-result-is-mandatory", false);
			}
		}

		/// <summary>
		/// Defines what treatment userinterface uses for Next Record operation
		/// </summary>
		public String OutboundTreatmentMode
		{
			get
			{
				// The default "none" matches neither PersonalTreatment nor CampaignTreatment.
				return configManager.GetValueAsString("outbound.treatment-mode", "none");
			}
		}

		/// <summary>
		/// Defines what type of callbacks agent can use. Possible options are personal and campain. 
		/// </summary>
		public String[] OutboundCallbackTypes
		{
			get
			{
				// By default both callback types are offered, personal first and then campaign.
				return configManager.GetValueAsStringArray("outbound.callback-types", new String[] { callbackTypeValue_Personal, callbackTypeValue_Campaign });
			}
		}
		#endregion Record view


		#region Preview View

		/// <summary>
		/// Set the file url or the directory to search file (with extension wav, mp3)
		/// </summary>
		public String CallbackRingingBell
		{
			get { return configManager.GetValueAsString("outbound-callback.ringing-bell", ""); }
		}

		public string OutboundFieldsFloatSeparator
		{
			get { return configManager.GetValueAsString("outbound.fields.float-separator-in-db", ""); }
		}

		/// <summary>
		/// Allow to load the Campaign at startup.
		/// </summary>
		public bool OutboundLoadAtStartup
		{
			get { return configManager.GetValueAsBoolean("outbound.load-at-startup", false); }
		}

		/// <summary>
		/// Get the timeout (sec)
		/// - -1 : valeur par défaut (timeout fixé par le serveur)
		/// - 0 : pas de timeout
		/// - 1... : le timeout (en seconde)
		/// </summary>
		public int OutboundTimedPreviewAutoDial
		{
			get { return configManager.GetValueAsInt("outbound.timed-preview-auto-dial", -1); }
		}

		#endregion Preview View
	}
}
