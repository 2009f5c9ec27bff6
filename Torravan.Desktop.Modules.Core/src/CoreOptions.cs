/*
 * Exposes typed reads of the desktop application's core options, each property or method asking
 * the wrapped IConfigManager for one key and passing a fallback value. A shared Default instance
 * is built by CreateInstance. GetContextualInstance swaps in an interaction's own contextual
 * manager when it has one. Some members bypass the manager's normal lookup and go straight to the
 * "ConfigLocalUser" or "ConfigAppSettings" dictionary in its DictionaryChain to read or save local
 * values. The record-location options first look in the agent's person user properties, resolved
 * through the container. CreateInstance must run before Default is used, including by the
 * per-media helpers that read their global switch through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using System.Windows.Media;
using System.Text.RegularExpressions;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Core
{
	public class CoreOptions : Options
	{
		static Dictionary<IInteraction, CoreOptions> dictionaryCoreOptionsByInteraction = new Dictionary<IInteraction, CoreOptions>();
		
		/// <summary>
		/// Set only by CreateInstance and null until then. InteractionBarQuickAccessAutoOpenModes
		/// and InteractionAutoFocusModes read their global flag through this instance, whatever
		/// instance they are called on.
		/// </summary>
		public static CoreOptions Default
		{
			get;
			private set;
		}

		/// <summary>
		/// Private, so instances come only from CreateInstance, CreateNewInstance and
		/// GetContextualInstance. The manager is handed to the Options base, and every getter below
		/// reads it through configManager.
		/// </summary>
		CoreOptions(IConfigManager configManager)
			: base(configManager)
		{
		}

		/// <summary>
		/// Each call replaces Default with a new instance. References to the previous Default held
		/// elsewhere keep pointing at the old object and its manager.
		/// </summary>
		public static void CreateInstance(IConfigManager theConfigManager)
		{
			Default = new CoreOptions(theConfigManager);
		}
		
		
		/// <summary>
		/// Builds an independent instance over the given manager without touching Default.
		/// </summary>
		public static CoreOptions CreateNewInstance(IConfigManager theConfigManager)
		{
			return new CoreOptions(theConfigManager);
		}

		/// <summary>
		/// Returns Default unless the interaction exists and carries a ContextualConfigManager. In
		/// that case a fresh instance is built on every call and nothing is cached, so two calls
		/// for the same interaction give two objects over the same manager.
		/// </summary>
		public static CoreOptions GetContextualInstance(IInteraction interaction)
		{
			// Par défaut le dictionnaire est le dictionnaire global : ConfigLocalUser
			CoreOptions coreOption = Default;

			// Dans le cas ou une interaction selectionné existe 
			// interaction != null
			// On vient récupérer cette interaction 
			if ((interaction != null) && (interaction.ContextualConfigManager != null))
			{
				coreOption = new CoreOptions(interaction.ContextualConfigManager);
			}
			return coreOption;
		}

		public string InteractionDispositionValueBusinessAttribute
		{
			get
			{
				// Uses the same "DispositionCode" fallback as the key-name option below, but it
				// reads a separate key.
				return configManager.GetValueAsString("interaction.disposition.value-business-attribute", "DispositionCode");
			}
		}

		public string InteractionDispositionDispositionCodeKeyName
		{
			get
			{
				// The key comes from the OptionId property, so other code can get the exact key
				// name without repeating the literal.
				return configManager.GetValueAsString(InteractionDispositionDispositionCodeKeyNameIOptionId, "DispositionCode");
			}
		}
		public string InteractionDispositionDispositionCodeKeyNameIOptionId
		{
			get
			{
				return "interaction.disposition.key-name";
			}
		}

		public bool InteractionDispositionCodeIsMandatory
		{
			get
			{
				return configManager.GetValueAsBoolean("interaction.disposition.is-mandatory", false);
			}
		}

		public string[] InteractionDispositionEmailMandatoryActions
		{
			get
			{
				// The fallback is an empty array, not null.
				return configManager.GetValueAsStringArray("interaction.disposition.email.mandatory-actions", new string[] { }); 
			}
		}

		public bool InteractionDispositionCodeUseConnectionId
		{
			get
			{
				// This disposition flag falls back to true, while the neighbouring disposition
				// flags fall back to false.
				return configManager.GetValueAsBoolean("interaction.disposition.use-connection-id", true);
			}
		}
		public bool InteractionDispositionCodeIsReadOnlyOnIdle
		{
			get
			{
				return configManager.GetValueAsBoolean("interaction.disposition.is-read-only-on-idle", false);
			}
		}
		public bool InteractionDispositionCodeUseAttachedData
		{
			get
			{
				return configManager.GetValueAsBoolean("interaction.disposition.use-attached-data", false);
			}
		}
		/// <summary>
		/// Fallback for InteractionOverWriteOptions when "interaction.override-option-key" has no
		/// value.
		/// </summary>
		private const string InteractionOverWriteOptionsKey = "IW_OverrideOptions";
		public string InteractionOverWriteOptions
		{
			get
			{
				return configManager.GetValueAsString("interaction.override-option-key", InteractionOverWriteOptionsKey);
			}
		}

		public string InteractionCaseDataFormatBusinessAttribute
		{
			get
			{
				// The empty-string fallback stands for no business attribute configured. The toast
				// variant below follows the same rule under its own key.
				return configManager.GetValueAsString("interaction.case-data.format-business-attribute", "");
			}
		}
		public string ToastCaseDataFormatBusinessAttribute
		{
			get
			{
				return configManager.GetValueAsString("toast.case-data.format-business-attribute", "");
			}
		}

		
		/// <summary>
		/// Get the case data frame color
		/// </summary>
		public SolidColorBrush InteractionCaseDataFrameColor
		{
			get
			{
				// Reads the colour under the key returned by
				// InteractionCaseDataFrameColorOptionId. The fallback is an ARGB hex string whose
				// leading FF means fully opaque.
				return configManager.GetValueAsSolidColorBrush(this.InteractionCaseDataFrameColorOptionId, "#FF17849D");
			}
		}

		public string InteractionCaseDataFrameColorOptionId
		{
			get
			{
				return "interaction.case-data.frame-color";
			}
		}

		public SolidColorBrush InteractionCaseDataHeaderForegroundColor
		{
			get
			{
				// The fallback is opaque white in the same ARGB hex form as the frame colour.
				return configManager.GetValueAsSolidColorBrush(this.InteractionCaseDataHeaderForegroundColorOptionId, "#FFFFFFFF");
			}
		}

		public string InteractionCaseDataHeaderForegroundColorOptionId
		{
			get
			{
				return "interaction.case-data.header-foreground-color";
			}
		}

        /// <summary>
        /// Key names for the log options. The Log* properties further down read through these
        /// fields rather than literals.
        /// </summary>
        public static readonly string LogVerboseConst = "log.verbose";
        public static readonly string LogSegmentConst = "log.segment";
        public static readonly string LogESDKConst = "log.ESDK";
        public static readonly string LogPSDKConst = "log.PSDK";
        public static readonly string LogPSDKSwitchPolicyConst = "log.PSDK.SwitchPolicy";
        public static readonly string LogExpireConst = "log.expire";
        public static readonly string LogMaxAgeConst = "log.max-age";
        public static readonly string LogDefaultFilterTypeConst = "log.default-filter-type";
        /// <summary>
        /// Ends with a dot and is the common start of the three filter-data keys below, so it can
        /// serve as a prefix when matching them.
        /// </summary>
        public static readonly string LogDataFilterDataConst = "log.filter-data.";
        public static readonly string LogDataFilterDataPasswordConst = "log.filter-data.password";
        public static readonly string LogDataFilterDataMmsContentConst = "log.filter-data._mmsContent";
        public static readonly string LogDataFilterDataContentConst = "log.filter-data.Content";

		public const string InteractionDispositionOrder = "interaction.disposition.order";
		
		/// <summary>
		/// Lower-case content names. The InteractionCaseDataContent fallback uses "History" and
		/// "CaseData" in mixed case instead.
		/// </summary>
		public const string InteractionCaseDataContentHistory = "history";
		public const string InteractionCaseDataContentCaseData = "casedata";
		public const string InteractionCaseDataOrder = "interaction.case-data.order";
		public const string ToastCaseDataOrder = "toast.case-data.order";
		public const string CaseDataListOrder = "order";
		
		/// <summary>
		/// The only three values InteractionConsultUserData can return.
		/// </summary>
		public const string InteractionConsultUserDataPublic = "public";
		public const string InteractionConsultUserDataPrivate = "private";
		public const string InteractionConsultUserDataNone = "none";
		
		#region URL preview
		/// <summary>
		/// Semicolon-separated fallback text for InteractionCaseDataSizeURLPreview.
		/// </summary>
		public const string InteractionCaseDataSizeURLPreviewDefault = "700;500";
		#endregion

		public string[] InteractionCaseDataContent
		{
			get
			{
				// With nothing configured, both content kinds are listed, in the order History
				// then CaseData. The toast property below uses the same fallback under its own
				// key.
				return configManager.GetValueAsStringArray("interaction.case-data.content",
														new string[] { "History", "CaseData" });
			}
		}

		public string[] ToastCaseDataContent
		{
			get
			{
				return configManager.GetValueAsStringArray("toast.case-data.content",
														new string[] { "History", "CaseData" });
			}
		}

		public int InteractionAttachedDataDelay
		{
			get
			{
				// GetValueAsUInt still returns int here. The fallback is 1000.
				return configManager.GetValueAsUInt("interaction.attached-data.delay", 1000);
			}
		}

		public string InteractionConsultUserData
		{
			get
			{
				// Normalises the configured text. Null or empty gives "public". Other text is
				// lower-cased and kept only if it is one of the three constants. For example,
				// "Private" becomes "private", and "team" falls back to "public".
				string val = configManager.GetValueAsString("interaction.consult-user-data", InteractionConsultUserDataPublic);
				if (String.IsNullOrEmpty(val)) return CoreOptions.InteractionConsultUserDataPublic;

				val = val.ToLowerInvariant();
				switch (val)
				{
					case InteractionConsultUserDataPublic:
					case InteractionConsultUserDataPrivate:
					case InteractionConsultUserDataNone:
						return val;
					default:
						return CoreOptions.InteractionConsultUserDataPublic;
				}
			}
		}

		#region URL preview
		public bool InteractionCaseDataEnableURLPreview
		{
			get
			{
				return configManager.GetValueAsBoolean("interaction.case-data.enable-url-preview", false);
			}
		}

		public string InteractionCaseDataSizeURLPreview
		{
			get
			{
				return configManager.GetValueAsString("interaction.case-data.size-url-preview", InteractionCaseDataSizeURLPreviewDefault);
			}
		}

		#endregion

		public int MediaTypeAutoAnswerTimer(string mediaType)
		{
			// The key is built from the media type. For example, "chat" reads
			// "chat.auto-answer.timer", with fallback 0.
			return configManager.GetValueAsInt(String.Format("{0}.auto-answer.timer", mediaType), 0);
		}
		
		public bool MediaTypeAutoAnswerEnableReject(string mediaType)
		{
			// Same key pattern as the timer. For example, "email" reads
			// "email.auto-answer.enable-reject", with fallback false.
			return configManager.GetValueAsBoolean(String.Format("{0}.auto-answer.enable-reject", mediaType), false);
		}

		
		public string VoiceOneStepTrsfMode
		{
			get
			{
				return configManager.GetValueAsString("voice.one-step-trsf-mode", "default");
			}
		}
		
		
		public string[] IntercommunicationVoiceRoutingBasePoint(string[] defaultValues)
		{
			// The caller supplies the fallback array, so each call site decides what to use when
			// the key is missing.
			return configManager.GetValueAsStringArray("intercommunication.voice.routing-points", defaultValues);
		}
		public string[] IntercommunicationVoiceRoutingBaseTarget(string[] defaultValues)
		{
			return configManager.GetValueAsStringArray("intercommunication.voice.routing-based-targets", defaultValues);
		}
		public string[] IntercommunicationVoiceRoutingBaseRequest(string[] defaultValues)
		{
			return configManager.GetValueAsStringArray("intercommunication.voice.routing-based-actions", defaultValues);
		}

		public string[] IntercommunicationIMRoutingBasePoint(string[] defaultValues)
		{
			return configManager.GetValueAsStringArray("intercommunication.im.routing-points", defaultValues);
		}
		public string[] IntercommunicationIMRoutingBaseTarget(string[] defaultValues)
		{
			return configManager.GetValueAsStringArray("intercommunication.im.routing-based-targets", defaultValues);
		}
		public string[] IntercommunicationIMRoutingBaseRequest(string[] defaultValues)
		{
			// Unlike the other routing getters, this one reads the raw indexer and splits it
			// itself. Only a null or non-string value returns defaultValues. For example, "a,
			// b;c|d" gives ["a","b","c","d"], while an empty string gives an empty array rather
			// than the defaults.
			String data = configManager["intercommunication.im.routing-based-actions"] as string;
			if (data == null)
			{
				return defaultValues;
			}
			return data.Split(new char[] { ',', ';', ' ', '|', '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
		}


		/// <summary>
		/// The Format* properties return option key names, not values. The actual format text is
		/// read elsewhere with these keys.
		/// </summary>
		public string FormatRoutingPoint
		{
			get
			{
				return "display-format.routing-point.name";
			}
		}
		public string FormatACDQueue
		{
			get
			{
				return "display-format.acd-queue.name";
			}
		}
		public string FormatVirtualQueue
		{
			get
			{
				return "display-format.virtual-queue.name";
			}
		}
		public string FormatInteractionQueue
		{
			get
			{
				return "display-format.interaction-queue.name";
			}
		}
		public string FormatMe
		{
			get
			{
				return "display-format.current-agent-name";
			}
		}
		public string FormatAgent
		{
			get
			{
				return "display-format.agent-name";
			}
		}
		public string FormatChatAgent
		{
			get
			{
				return "display-format.chat-agent-name";
			}
		}
		public string FormatApplication
		{
			get
			{
				return "display-format.application-name";
			}
		}
		public string FormatMediaVoice
		{
			get
			{
				return "display-format.mediavoice.name.format";
			}

		}

		public string FormatMediaVoiceValue
		{
			get
			{
				// Reads the format stored under FormatMediaVoice, falling back to "$Media.Name$".
				return configManager.GetValueAsString(FormatMediaVoice, "$Media.Name$");
			}

			set
			{
				// Writes only into the "ConfigLocalUser" dictionary, and only if it exists in the
				// chain. Unlike SetConfigLocalUser, it does not call Save.
				IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
				if (dic != null)
				{
					dic[FormatMediaVoice] = value;
				}
			}
		}
		public string FormatCase
		{
			get
			{
				return "display-format.case-name-format";
			}
		}
		public string FormatCaseDefaultOptionFormat
		{
			get
			{
				// Pipe-separated fallback format for the case name. It is the same text as
				// FormatBundleDefaultOptionFormat.
				return "$Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$";
			}
		}
		
		public string FormatBundle
		{
			get
			{
				return "display-format.bundle-name-format";
			}
		}
		
		public string FormatBundleDefaultOptionFormat
		{
			get
			{
				return "$Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$";
			}
		}
		
		public string FormatParty
		{
			get
			{
				return "display-format.party-name-format";
			}
		}
		public string FormatBundleParty
		{
			get
			{
				return "display-format.bundle-party-name-format";
			}
		}
		public string FormatCustomerParty
		{
			get
			{
				return "display-format.customer-name-format";
			}
		}
		public string FormatCustomerPartyDefaultOptionFormat
		{
			get
			{
				// Unlike the case and bundle fallbacks, this one has spaces around the pipe and
				// ends with $Party.DisplayName$.
				return "$Contact.FirstName$ $Contact.LastName$ | $Party.DisplayName$";
			}
		}
		public string FormatInteractionVoice
		{
			get
			{
				return "display-format.interaction-voice-name";
			}
		}
		public string FormatInteractionIM
		{
			get
			{
				return "display-format.interaction-im-name";
			}
		}
		public string FormatContact
		{
			get
			{
				return "display-format.contact-name";
			}
		}
		public string FormatActionCode
		{
			get
			{
				return "display-format.action-code.name";
			}
		}
		public string FormatBusinessAttribute
		{
			get
			{
				return "display-format.business-attribute.name";
			}
		}
		public string FormatWorkbin
		{
			get
			{
				return "display-format.workbin.name";
			}
		}
		public string FormatSkill
		{
			get
			{
				return "display-format.skill.name";
			}
		}
		public string FormatAgentGroup
		{
			get
			{
				return "display-format.agent-group.name";
			}
		}

		/// <summary>
		/// These fallback formats are public instance fields, not read-only properties. Each
		/// instance starts with this text, but callers can reassign it per instance.
		/// </summary>
		public string FormatAgentDefaultOptionFormat = "$Agent.FullName$|$Agent.UserName$";
		public string FormatChatAgentDefaultOptionFormat = "$ChatAgent.FullName$|$ChatAgent.Nickname$|$ChatAgent.UserName$";
		public string FormatContactDefaultOptionFormat = "$Contact.FullName$|$Contact.PhoneNumber$|$Contact.EmailAddress$";
		public string FormatActionCodeDefaultOptionFormat = "$ActionCode.AnnexValue$|$ActionCode.DictionaryValue$|$ActionCode.Name$";
		public string FormatBusinessAttributeDefaultOptionFormat = "$BusinessAttribute.AnnexValue$|$BusinessAttribute.DictionaryValue$|$BusinessAttribute.DisplayName$";
		public string FormatWorkbinDefaultOptionFormat = "$Workbin.AnnexValue$|$Workbin.DictionaryValue$|$Workbin.DisplayName$";
		public string FormatSkillDefaultOptionFormat = "$Skill.AnnexValue$|$Skill.DictionaryValue$|$Skill.Name$";
		public string FormatAgentGroupDefaultOptionFormat = "$AgentGroup.AnnexValue$|$AgentGroup.DictionaryValue$|$AgentGroup.Name$";

		public string LogVerbose
		{
			get
			{
				// Fallbacks for the log options: verbosity "Trace", segment "10MB", expire 10, max
				// age 10, filter type "Copy".
				return configManager.GetValueAsString(LogVerboseConst, "Trace");
			}
		}
		public string LogSegment
		{
			get
			{
				return configManager.GetValueAsString(LogSegmentConst, "10MB");
			}
		}
		public int LogExpire
		{
			get
			{
				return configManager.GetValueAsInt(LogExpireConst, 10);
			}
		}
		public int LogMaxAge
		{
			get
			{
				return configManager.GetValueAsInt(LogMaxAgeConst, 10);
			}
		}
		public string LogDefaultFilterType
		{
			get
			{
				return configManager.GetValueAsString(LogDefaultFilterTypeConst, "Copy");
			}
		}
		

		public bool DebugAddMultiMedia
		{
			get
			{
				return configManager.GetValueAsBoolean("debug.add.multimedia", false);
			}
		}

		public bool DebugDemoBroadcastMessages
		{
			get
			{
				return configManager.GetValueAsBoolean("debug.broadcast-message.demo", false);
			}
		}

		public bool ChannelBundleSplitEnable
		{
			get
			{
				return configManager.GetValueAsBoolean("channel.bundle.split-enable", false);
			}
		}

		public int SystemInformationInteraval
		{
			get
			{
				// Fallback 300 when "system.memory-capture-interval" is unset.
				return configManager.GetValueAsInt("system.memory-capture-interval", 300);
			}
		}

		public bool InteractionBarEnableQuickAccess
		{
			get
			{
				return configManager.GetValueAsBoolean("interaction-bar.enable-quick-access", true);
			}
		}
		
		/// <summary>
		/// Format for the per-media key. For example, media type "voice" gives
		/// "interaction-bar.quick-access-modes.setting.voice".
		/// </summary>
		const string InteractionBarQuickAccessModesSettingFormat = "interaction-bar.quick-access-modes.setting.{0}";
		public void SetInteractionBarQuickAccessModesSetting(string mediaType, string value)
		{
			// A null or empty media type is ignored, so no key ending in a bare dot is ever
			// written.
			if (!String.IsNullOrEmpty(mediaType))
			{
				configManager.SetValue(String.Format(InteractionBarQuickAccessModesSettingFormat, mediaType), value);
			}
		}

		public string GetInteractionBarQuickAccessModesSetting(string mediaType)
		{
			if (!String.IsNullOrEmpty(mediaType))
			{
				// Passes null as the fallback, and returns null for an empty media type as well,
				// so callers must handle null.
				return configManager.GetValueAsString(String.Format(InteractionBarQuickAccessModesSettingFormat, mediaType), null);
			}
			return null;
		}

		public bool InteractionBarQuickAccessAutoOpen
		{
			get
			{
				return configManager.GetValueAsBoolean("interaction-bar.quick-access-auto-open", true);
			}
		}

		const string InteractionBarQuickAccessAutoOpenFormat = "interaction-bar.quick-access-auto-open.{0}";
		public bool InteractionBarQuickAccessAutoOpenModes(string mediaType)
		{
			if (!String.IsNullOrEmpty(mediaType))
			{
				// The per-media fallback follows the global flag read from Default, not from this
				// instance. For example, with the global flag false and no
				// "interaction-bar.quick-access-auto-open.chat" key, "chat" gives false. An empty
				// media type always gives true.
				if (CoreOptions.Default.InteractionBarQuickAccessAutoOpen)
				{
					return configManager.GetValueAsBoolean(String.Format(InteractionBarQuickAccessAutoOpenFormat, mediaType), true);
				}
				return configManager.GetValueAsBoolean(String.Format(InteractionBarQuickAccessAutoOpenFormat, mediaType), false);
			}
			return true;
		}

		public bool InteractionAutoFocus
		{
			get
			{
				return configManager.GetValueAsBoolean("interaction.auto-focus", true);
			}
		}

		const string InteractionAutoFocusFormat = "interaction.auto-focus.{0}";
		public bool InteractionAutoFocusModes(string mediaType)
		{
			if (!String.IsNullOrEmpty(mediaType))
			{
				// Same scheme as the quick-access auto-open: a per-media key
				// "interaction.auto-focus.{media}" whose fallback is Default's global
				// InteractionAutoFocus. An empty media type returns true.
				if (CoreOptions.Default.InteractionAutoFocus)
				{
					return configManager.GetValueAsBoolean(String.Format(InteractionAutoFocusFormat, mediaType), true);
				}
				return configManager.GetValueAsBoolean(String.Format(InteractionAutoFocusFormat, mediaType), false);
			}
			return true;
		}

		public string[] InteractionBarQuickAccessModes
		{
			get
			{
				// Global list, falling back to "Pinned" and "Floating". The per-media list below
				// has an empty fallback instead.
				return configManager.GetValueAsStringArray("interaction-bar.quick-access-modes", new string[] { "Pinned", "Floating" });
			}
		}
		const string InteractionBarQuickAccessModesFormat = "interaction-bar.quick-access-modes.{0}";
		public string[] GetInteractionBarQuickAccessModes(string mediaType)
		{
			// Returns a new empty array for a null or empty media type, without consulting
			// configuration.
			if (String.IsNullOrEmpty(mediaType))
			{
				return new string[] {};
			}
			return configManager.GetValueAsStringArray(String.Format(InteractionBarQuickAccessModesFormat, mediaType), new string[] { });
		}

		public string ApplicationSecondaryAudioOutDevice
		{
			get
			{
				return configManager.GetValueAsString("application.secondary-audio-out-device", "$AllNonDefault$");
			}
		}

		public string VoiceRingingBell
		{
			get
			{
				// Pipe-separated fallback sound description. The IM ringing bell below uses the
				// same text.
				return configManager.GetValueAsString("voice.ringing-bell", @"Sounds\Ring.mp3|10|-1|primary");
			}
		}

		public string VoiceSIPPreviewBell
		{
			get
			{
				return configManager.GetValueAsString("voice.sip-preview-bell", "");
			}
		}

		public string IMRingingBell
		{
			get
			{
				return configManager.GetValueAsString("im.ringing-bell", @"Sounds\Ring.mp3|10|-1|primary");
			}
		}

		public string AccessibilityAgentStateChangeBell
		{
			get
			{
				return configManager.GetValueAsString("accessibility.agent-state-change-bell", "");
			}
		}

		public string AccessibilityInteractionStateChangeBell
		{
			get
			{
				return configManager.GetValueAsString("accessibility.interaction-state-change-bell", "");
			}
		}

		public string AccessibilityWarningMessageBell
		{
			get
			{
				return configManager.GetValueAsString("accessibility.warning-message-bell", "");
			}
		}
		
		public bool OptionsRecordLocallyOnly
		{
			get
			{
				return configManager.GetValueAsBoolean("options.record-option-locally-only", false);
			}
		}

		public string OptionsRecordLocation
		{
			get
			{
				// Tracks whether the agent's user properties held the key. If they did, the
				// configuration manager is not consulted at all, even when the stored value is
				// empty.
				bool bFoundInNewLocation = false;
				string location = String.Empty;

				// New Location
				IAgent theAgent = ContainerAccessPoint.Container.Resolve<IAgent>();
				KeyValueCollection userProperties = theAgent.ConfPerson.UserProperties;
				// Looks in the agent person's "interaction-workspace" section. A present key with
				// a null or non-string value becomes an empty string but still counts as found.
				if (userProperties.ContainsKey("interaction-workspace"))
				{
					KeyValueCollection workspaceOptions = userProperties.GetAsKeyValueCollection("interaction-workspace");
					if (workspaceOptions.Contains("options.record-location"))
					{
						location = workspaceOptions["options.record-location"] as string;
						if (location == null)
						{
							location = String.Empty;
						}
						bFoundInNewLocation = true;
					}
				}

				if (!bFoundInNewLocation)
				{
					// Former location
					location = configManager.GetValueAsString("options.record-location", String.Empty);
				}

				// Trim the location
				if (!String.IsNullOrEmpty(location))
				{
					// Trims surrounding spaces before the emptiness check. A value of only spaces
					// therefore ends up empty and is returned without formatting.
					location = location.Trim();
				}

				// Check if null or empty : dont apply it
				if (!String.IsNullOrEmpty(location))
				{
					IFormattedCfgAgent currentAgent = ContainerAccessPoint.Container.Resolve<IAgent>().FormattedAgent;
					IFormattedEnv formattedEnv = ContainerAccessPoint.Container.Resolve<IFormattedEnv>();
					// Formatting and the trailing-backslash removal happen only when both the
					// formatted agent and the formatted environment are available. Otherwise the
					// trimmed text is returned as is.
					if ((currentAgent != null) && (formattedEnv != null))
					{
						// Apply the format
						location = ContainerAccessPoint.Container.Resolve<IFormatManager>().GetFormattedString(new IFormattedObject[] { currentAgent, formattedEnv }, location);

						// removing last '\\'
						if (location.EndsWith(@"\"))
						{
							// Removes one trailing backslash only. For example, "D:\Rec\" becomes
							// "D:\Rec", while "D:\Rec\\" becomes "D:\Rec\".
							location = location.Remove(location.Length - 1);
						}
					}
				}

				return location;
			}
		}

		public bool OptionsCleanUpFormerRecordLocation
		{
			get
			{
				string useNewLocation = String.Empty;

				IAgent theAgent = ContainerAccessPoint.Container.Resolve<IAgent>();
				KeyValueCollection userProperties = theAgent.ConfPerson.UserProperties;
				// The user-property value wins whenever the key exists there. After lower-casing,
				// "true" or "yes" gives true, and anything else, including empty, "1" or "on",
				// gives false. Only when the key is absent is the configuration manager read, with
				// fallback false.
				if (userProperties.ContainsKey("interaction-workspace"))
				{
					KeyValueCollection workspaceOptions = userProperties.GetAsKeyValueCollection("interaction-workspace");
					if (workspaceOptions.Contains("options.clean-up-former-record-location"))
					{
						useNewLocation = workspaceOptions["options.clean-up-former-record-location"] as string;
						if (String.IsNullOrEmpty(useNewLocation))
						{
							return false;
						}

						useNewLocation = useNewLocation.ToLowerInvariant();
						if ((useNewLocation == "true") || (useNewLocation == "yes"))
						{
							return true;
						}
						if ((useNewLocation == "false") || (useNewLocation == "no"))
						{
							return false;
						}
						return false;
					}
				}

				return configManager.GetValueAsBoolean("options.clean-up-former-record-location", false);
			}
		}

		public bool UseDebugRoleHack
		{
			get
			{
				return configManager.GetValueAsBoolean("security.use-debug-role-hack", false);
			}
		}
		
		public bool IsGADCompliant
		{
			get
			{
				return configManager.GetValueAsBoolean("general.gad.attached-data", false);
			}
		}

		public List<eConfigServerNotification> UpdateNotification
		{
			get
			{
				List<eConfigServerNotification> notifications = new List<eConfigServerNotification>();
				// The fallback is a one-element array holding the name of the All member.
				string[] values = configManager.GetValueAsStringArray("general.configuration-update-notification", new string[] { eConfigServerNotification.All.ToString() });
				
				foreach (string value in values)
				{
					// Only purely alphanumeric values are passed to Enum.Parse. Anything with a
					// hyphen, space or other symbol is skipped silently.
					Regex rgx = new Regex("[^a-zA-Z0-9]");
					if (!rgx.IsMatch(value))
					{
						try
						{
							// Enum.Parse is case-sensitive here. Parse failures are swallowed by
							// the empty catch, so a bad entry is dropped without affecting the
							// others.
							object objVal = Enum.Parse(typeof(eConfigServerNotification), value);
							if ((objVal != null) && (objVal is eConfigServerNotification))
							{
								eConfigServerNotification val = (eConfigServerNotification)objVal;
								// Maps the ThisAplication member onto ThisApplication, so callers
								// only need to test the latter.
								if (val == eConfigServerNotification.ThisAplication)
								{
									val = eConfigServerNotification.ThisApplication;
								}
								notifications.Add(val);
							}
						}
						catch
						{
						}
					}
				}

				// If no entry parsed, the result is [All]. For example, ["Bad-Value","nope"] gives
				// [All], and ["ThisAplication"] gives [ThisApplication].
				if (notifications.Count == 0)
				{
					notifications.Add(eConfigServerNotification.All);
				}

				return notifications;
			}
		}

		public string[] GeneralConfigurationCacheTransaction()
		{
			return configManager.GetValueAsStringArray(GeneralConfigurationTransactionCachePreloadOptionName, new string[] { });
		}
		public const string GeneralConfigurationTransactionCachePreloadOptionName = "general.configuration-transaction-cache-preload";
		/// <summary>
		/// Keyword value callers can compare against the cache-preload lists. The login place-group
		/// list uses the same "$All$" text.
		/// </summary>
		public const string GeneralConfigurationCacheKeywordAll = "$All$";

		public string[] GeneralConfigurationCacheBusinessAttribute()
		{
			return configManager.GetValueAsStringArray(GeneralConfigurationBusinessAttributeCachePreloadOptionName, new string[] { });
		}
		public const string GeneralConfigurationBusinessAttributeCachePreloadOptionName = "general.configuration-business-attribute-cache-preload";

		/// <summary>
		/// Gets the general.configuration-object-collection-cache-timeout option value
		/// </summary>
		public int GeneralConfigurationObjectCollectionCacheTimeout
		{
			get
			{
				return configManager.GetValueAsInt("general.configuration-object-collection-cache-timeout", 0);
			}
		}

		/// <summary>
		/// Gets the sounds.preloadfiles option value
		/// </summary>
		public string SoundsPreloadFiles
		{
			get
			{
				return configManager.GetValueAsString("sounds.preloadfiles", @"Sounds\Ring.mp3");
			}
		}

		/// <summary>
		/// Static cache shared by every instance. The first instance to read the property fixes the
		/// value for all instances, including contextual ones, for the rest of the process.
		/// </summary>
		private static String GeneralConfigurationAgenCollectionLoadingMethodValue = null;
		public const string GeneralConfigurationAgenCollectionLoadingMethodBriefInfo = "brief-info";
		public const string GeneralConfigurationAgenCollectionLoadingMethodReadObjects = "read-objects";
		public string GeneralConfigurationAgenCollectionLoadingMethod
		{
			get
			{
				if (String.IsNullOrEmpty(GeneralConfigurationAgenCollectionLoadingMethodValue) == true)
				{
					string value = configManager.GetValueAsString("general.configuration-agent-collection-loading-method", GeneralConfigurationAgenCollectionLoadingMethodReadObjects);
					// Case-insensitive match. Only "brief-info" selects brief-info; any other
					// text, including a misspelling, selects "read-objects".
					if (value.ToLowerInvariant() == GeneralConfigurationAgenCollectionLoadingMethodBriefInfo)
					{
						GeneralConfigurationAgenCollectionLoadingMethodValue = GeneralConfigurationAgenCollectionLoadingMethodBriefInfo;
					}
					else
					{
						GeneralConfigurationAgenCollectionLoadingMethodValue = GeneralConfigurationAgenCollectionLoadingMethodReadObjects;
					}
				}
				return GeneralConfigurationAgenCollectionLoadingMethodValue;
			}
		}

		public string GetConfigDRServer(string key)
		{
			// Reads only the "ConfigLocalUser" dictionary and lower-cases the key, unlike
			// GetConfigBackupServer and GetConfigLocalUser. Returns "" when that dictionary is
			// missing, and null when the entry is not a string.
			IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
			if (dic != null)
			{
				return dic[key.ToLowerInvariant()] as string;
			}
			return "";
		}


		public bool LoginConnectionsParametersIsEnable
		{
			get
			{
				return configManager.GetValueAsBoolean("login.connections.parameters.isenable", false);
			}
		}

		/// <summary>
		/// Lookup in three tiers: a string in "ConfigLocalUser" first, then a non-empty string in
		/// "ConfigAppSettings", then the Options base indexer.
		/// </summary>
		public string GetConfigInformationNodes(string key)
		{
			string result = null;

			// Retunr the value in the dictionary ConfigLocalUser under the key 'key'
			IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
			if (dic != null)
			{
				result = dic[key] as string;
				if (result != null)
				{
					return result;
				}
			}

            /*
             * category like "connections configuration" are stored in file ConfigAppSettings as appSettings
             * but are also stored like calculated KeyValue in the full configuration file 
             * therefore tehy can be taken from file ConfigAppSettings only if option is not provided by DisasterRecovery from server
             */
            if (!LoginConnectionsParametersIsEnable)
            {
                // The app-settings tier is used only while "login.connections.parameters.isenable"
                // is false. Otherwise the lookup goes straight from the local-user dictionary to
                // the base indexer.
                IConfigDictionary dicAppSettings = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigAppSettings");
                if (dicAppSettings != null)
                {
                    string resultAppSettings = dicAppSettings[key] as string;
                    if (!string.IsNullOrEmpty(resultAppSettings))
                    {
                        return resultAppSettings;
                    }
                } 
            }

            // Final fallback through the base indexer. A non-string value gives null.
            return base[key] as string;
		}

		public string GetConfigBackupServer(string key)
		{
			// Returns "" when there is no "ConfigLocalUser" dictionary, and null when the stored
			// entry is absent or not a string.
			IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
			if (dic != null)
			{
				return dic[key] as string;
			}
			return "";
		}

		public void SetConfigBackupServer(string key, string value)
		{
			// Writes then saves immediately, so the key is persisted on each call. With no
			// local-user dictionary, the call does nothing.
			IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
			if (dic != null)
			{
				dic[key] = value;
				dic.Save();
			}
		}

		public void RemoveConfigBackupServer(string key)
		{
			IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
			// Removes and saves only when the key is present, so removing an unknown key does not
			// trigger a save.
			if ((dic != null) && dic.AllKeys.Contains(key))
			{
				dic.RemoveImpl(key);
				dic.Save();
			}
		}

		public bool LoginBunbleCanUnactivateChannel(string name)
		{
			// The key embeds the given name. For example, "voice" reads
			// "login.voice.can-unactivate-channel", with fallback false.
			return configManager.GetValueAsBoolean(String.Format("login.{0}.can-unactivate-channel", name), false); 
		}


		public string[] PlaceLocationSelectionType
		{
			get
			{
				// Falls back to a single "Place" entry. "PlaceGroup" is the other value defined
				// alongside it.
				return configManager.GetValueAsStringArray("login.place-selection-type", new string[] { PlaceLocationSelectionPlaceType }); 
			}
		}
		public const string PlaceLocationSelectionPlaceType = "Place";
		public const string PlaceLocationSelectionPlaceGroupType = "PlaceGroup";

		public string[] LoginAvailblePlaceGroups()
		{
			return configManager.GetValueAsStringArray("login.available-place-groups", new string[] { });
		}
		public const string LoginAvailblePlaceGroupsAllKey = "$All$";

		public int LoginPlaceGroupReservationTimeout
		{
			get
			{
				// Fallback 10 for "login.place-group-reservation-timeout".
				return configManager.GetValueAsInt("login.place-group-reservation-timeout", 10);
			}
		}

		public bool EvaluateRealPartyForAgent
		{
			get
			{
				return configManager.GetValueAsBoolean("interaction.evaluate-real-party-for-agent", true);
			}
		}
		public string EvaluateRealPartyForAgentExpression
		{
			get
			{
				// The fallback ".*" is a regular expression that matches any text.
				return configManager.GetValueAsString("interaction.evaluate-real-party-for-agent.expression", ".*");
			}
		}

		public string BroadcastTopics
		{
			get
			{
				// Comma-separated fallback topic list, returned as one string rather than split.
				return configManager.GetValueAsString("broadcast.subscribed.topics", "All,$Agent$,$AgentGroup$");
			}
		}

		public string BroadcastImportantPriorityBell
		{
			get
			{
				return configManager.GetValueAsString("broadcast.sound.important-priority", "");
			}
		}
		public string BroadcastHighPriorityBell
		{
			get
			{
				return configManager.GetValueAsString("broadcast.sound.high-priority", "");
			}
		}
		public string BroadcastNormalPriorityBell
		{
			get
			{
				return configManager.GetValueAsString("broadcast.sound.normal-priority", "");
			}
		}
		public string BroadcastLowPriorityBell
		{
			get
			{
				return configManager.GetValueAsString("broadcast.sound.low-priority", "");
			}
		}
		public string BroadcastMinimalPriorityBell
		{
			get
			{
				return configManager.GetValueAsString("broadcast.sound.minimal-priority", "");
			}
		}
		
		public string BroadcastMessageValueBusinessAttribute
		{
			get
			{
				return configManager.GetValueAsString("broadcast.value-business-attribute", "");
			}
		}
		public string[] BroadcastEnableToRemove
		{
			get
			{
				// The fallback is a single "all" entry. The priority fallback below is
				// "Important".
				return configManager.GetValueAsStringArray("broadcast.enable-removal", new string[] { "all" });
			}
		}
		public string BroadcastEnablePriorityToRemove
		{
			get
			{
				return configManager.GetValueAsString("broadcast.enable-removal-priority", "Important");
			}
		}

		public int InactivityTimeout
		{
			get
			{
				return configManager.GetValueAsInt("security.inactivity-timeout", 0);
			}
		}

		public string InteractionRejectRoute
		{
			get
			{
				return configManager.GetValueAsString("interaction.reject-route", "");
			}
		}

		public string ExpressionPhoneNumber
		{
			get
			{
				// The fallback pattern ends with a capture of five or more digits. Shorter digit
				// runs only match as the optional prefix groups before it.
				return configManager.GetValueAsString("expression.phone-number", @"(?:(?:[\+]?([\d]{1,3}(?:[ ]*|[\-.])))?[(]?([\d]{1,3})[\-/)]?(?:[ ]+|[\-.])?)?([\d]{5,})");
			}
		}

		public string ExpressionPhoneNumberTeamCommunicator
		{
			get
			{
				// Anchored pattern requiring at least one digit. It allows brackets, dash, dot,
				// plus, whitespace, * and # around the digits, and also / after them. The outbound
				// campaign pattern below is identical.
				return configManager.GetValueAsString("expression.team-communicator-phone-number", @"^[\(\)\-\.\+\d\s\*#]*[\d]+[\(\)\-\.\+\d\s\*#/]*$");
			}
		}

		public string ExpressionOutboundCampaignPhoneNumber
		{
			get
			{
				return configManager.GetValueAsString("expression.outbound-campaign-phone-number", @"^[\(\)\-\.\+\d\s\*#]*[\d]+[\(\)\-\.\+\d\s\*#/]*$");
			}
		}

		public string ExpressionPhoneNumberSupportedChars
		{
			get
			{
				// Fallback set of characters: the ten digits plus # and *.
				return configManager.GetValueAsString("expression.phone-number.supported-characters", @"0123456789#*");
			}
		}


		public string ExpressionEmailAddress
		{
			get
			{
				return configManager.GetValueAsString("expression.email-address", @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
			}
		}

		public string ExpressionURL
		{
			get
			{
				// Reads the key from ExpressionURLOptionId. The fallback pattern is split into
				// parts marked by (?#...) regex comments.
				return configManager.GetValueAsString(this.ExpressionURLOptionId, @"(?#Protocol)(?:(?:ht|f)tp(?:s?)\:\/\/|~/|/)?(?#Username:Password)(?:\w+:\w+@)?(?#Subdomains)(?:(?:[-\w]+\.)+(?#TopLevel Domains)(?:com|org|net|gov|mil|biz|info|mobi|name|aero|jobs|museum|travel|[a-z]{2}))(?#Port)(?::[\d]{1,5})?(?#Directories)(?:(?:(?:/(?:[-\w~!$+|.,=]|%[a-fA-F\d]{2})+)+|/)+)?(?#Query)(?:(?:\?(?:[-\w~!$+|.,*:]|%[a-fA-F\d]{2})+=(?:[-\w~!$+|.,*:=]|%[a-fA-F\d]{2})*)(?:&(?:[-\w~!$+|.,*:]|%[a-fA-F\d]{2})+=(?:[-\w~!$+|.,*:=]|%[a-fA-F\d]{2})*)*)*(?#Anchor)(?:#(?:[-\w~!$+|.,*:=]|%[a-fA-F\d]{2})*)?");
			}
		}
		public string ExpressionURLOptionId
		{
			get
			{
				return "expression.url";
			}
		}

		#region Disaster Recovery
		public bool DisasterRecoveryEnabled
		{
			get
			{
				return configManager.GetValueAsBoolean("disaster-recovery.enabled", false);
			}
		}

		public bool DisasterRecoveryCfgAutoSwitchoverBack
		{
			get
			{
				return configManager.GetValueAsBoolean("disaster-recovery.configuration.auto-restore", false);
			}
		}

		/// <summary>
		/// Returns configured name of the Disaster Recovery Preferred site.
		/// </summary>
		public string DisasterRecoveryPreferred
		{
			get
			{
				// Fallback site names are "Preferred" and "DRPeer". Nothing here checks that the
				// two differ.
				return configManager.GetValueAsString("disaster-recovery.preferred-site", "Preferred");
			}
		}

		/// <summary>
		/// Returns configured name of the Disaster Recovery Peer (Backup) site.
		/// </summary>
		public string DisasterRecoveryPeer
		{
			get
			{
				return configManager.GetValueAsString("disaster-recovery.peer-site", "DRPeer");
			}
		}

		/// <summary>
		/// Timeout between previous disconnect and new connection when switchover.
		/// </summary>
		public int DisasterRecoveryTimeout
		{
			get
			{
				// Fallback 60 for "disaster-recovery.timeout".
				return configManager.GetValueAsInt("disaster-recovery.timeout", 60);
			}
		}

		public bool LoginDisasterRecoveryEnabled
		{
			get
			{
				IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
				// Read only from "ConfigLocalUser", never through the manager's chain lookup. The
				// stored text goes through Boolean.Parse, which accepts "True"/"False" in any case
				// but throws FormatException on other text. With no dictionary or no key, the
				// result is false.
				if ((dic != null) && dic.AllKeys.Contains("login.disaster-recovery.enabled"))
				{
					return Boolean.Parse(dic["login.disaster-recovery.enabled"].ToString());
				}
				return false;
			}
			set
			{
				IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
				if (dic != null)
				{
					// Stored as bool.ToString(), so "True" or "False", which the getter's
					// Boolean.Parse reads back. Saved at once.
					dic["login.disaster-recovery.enabled"] = value.ToString();
					dic.Save();
				}
			}
		}

		public int LoginDRSwitchOverAttempts
		{
			get
			{
				IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
				if ((dic != null) && dic.AllKeys.Contains("login.dr-attempts"))
				{
					// Int32.Parse on the stored text, which throws FormatException on non-numeric
					// text. Falls back to 3 when the key or the dictionary is absent.
					return Int32.Parse(dic["login.dr-attempts"].ToString());
				}
				return 3;
			}
			set
			{
				IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
				if (dic != null)
				{
					dic["login.dr-attempts"] = value.ToString();
					dic.Save();
				}
			}
		}

		public void SetLoginDRServers(IDictionary<string, string> value)
		{
			IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
			if (dic != null)
			{
				if (value != null)
				{
					foreach (string key in value.Keys)
					{
						// Copies every pair through SetValueImpl. The dictionary is saved even
						// when value is null and nothing was copied.
						dic.SetValueImpl(key, value[key]);
					}
				}
				dic.Save();
			}
		}

		public string GetLocalUserPreferredURL_primary(string configurationKey)
		{
			IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
			// The key is the prefix plus the caller's key. For example, "x" gives
			// "login.preferred-site.primary.x". Returns null when that key is absent. The three
			// methods below differ only in prefix: preferred backup, dr-site primary and dr-site
			// backup.
			String key = "login.preferred-site.primary." + configurationKey;
			if (dic.AllKeys.Contains(key))
			{
				return dic[key].ToString();
			}
			return null;
		}

		public string GetLocalUserPreferredURL_backup(string configurationKey)
		{
			IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
			String key = "login.preferred-site.backup." + configurationKey;
			if (dic.AllKeys.Contains(key))
			{
				return dic[key].ToString();
			}
			return null;
		}

		public string GetLocalUserReservedURL_primary(string configurationKey)
		{
			IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
			String key = "login.dr-site.primary." + configurationKey;
			if (dic.AllKeys.Contains(key))
			{
				return dic[key].ToString();
			}
			return null;
		}

		public string GetLocalUserReservedURL_backup(string configurationKey)
		{
			IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
			String key = "login.dr-site.backup." + configurationKey;
			if (dic.AllKeys.Contains(key))
			{
				return dic[key].ToString();
			}
			return null;
		}

		public bool BCRestoreLastState
		{
			get
			{
				// Restore of the last agent state defaults to true. Suppression of login errors
				// defaults to false.
				return configManager.GetValueAsBoolean("disaster-recovery.restore-agent-state", true);
			}
		}

		public bool BCSupressLoginErrors
		{
			get
			{
				return configManager.GetValueAsBoolean("disaster-recovery.disable-login-errors", false);
			}
		}
		#endregion

		public string CampaignUpdatedSound
		{
			get
			{
				return configManager.GetValueAsString("outbound.sound.campaign-updated","");
			}
		}

		/// <summary>
		/// Default media-type names used when the outbound push-preview and web-callback lists are
		/// not configured.
		/// </summary>
		internal static readonly string OUTBOUNDPREVIEW = "outboundpreview";
		internal static readonly string WEBCALLBACK = "webcallback";

		public string[] OutboundPushPreviewMediaTypes
		{
			get
			{
				return configManager.GetValueAsStringArray("outbound.push-preview.media-types", new String[] 
					{
						CoreOptions.OUTBOUNDPREVIEW
					});
			}
		}

		public string[] CallbackMediaTypes
		{
			get
			{
				return configManager.GetValueAsStringArray("webcallback.media-types",new String[]
				{
					CoreOptions.WEBCALLBACK
				});
			}
			
		}

		public string GeneralNonUnicodeConnectionEncoding
		{
			get
			{
				return configManager.GetValueAsString("general.non-unicode-connection-encoding", "");
			}
		}

		/// <summary>
		/// Timeout on switchover when cluster node(s) down
		/// </summary>
		public int ClusterDRTimeout
		{
			get
			{
				// Fallback 10 for "sip-cluster.reconnect-timeout".
				return configManager.GetValueAsInt("sip-cluster.reconnect-timeout", 10);
			}
		}

        /// <summary>
        /// The two accepted values of IpVersion. "4,6" is the fallback.
        /// </summary>
        public static readonly string IpVersion4_6 = "4,6";
        public static readonly string IpVersion6_4 = "6,4";

        public  string[] SipClusterDataCenterLocations
		{
			get
			{
				return configManager.GetValueAsStringArray(SipClusterDataCenterLocationsOptionId, new string[]{});
			}
		}

		public const string SipClusterDataCenterLocationsOptionId = "sip-cluster.data-center-locations";
		
		public const string LocationDataCenterLocationFormat = "data-center.{0}.location";
		
		public string SipClusterDataCenterMode
		{
			get
			{
				// Exact, case-sensitive comparison. Any value other than "partitioned" or
				// "monolithic", for example "Partitioned", gives "monolithic".
				string value = configManager.GetValueAsString("sip-cluster.data-center-mode", SipClusterDataCenterModeMonolithic);
				if ((value != SipClusterDataCenterModePartitioned) &&
					(value != SipClusterDataCenterModeMonolithic))
				{
					return SipClusterDataCenterModeMonolithic;
				}
				return value;
			}
		}

		public bool IsSipClusterDataCenterModeMonolithic()
		{
			// Compares against the already normalised mode, so unknown configured text counts as
			// monolithic.
			if (this.SipClusterDataCenterMode == SipClusterDataCenterModeMonolithic)
			{
				return true;
			}
			return false;
		}

		public const string SipClusterDataCenterModeMonolithic = "monolithic";
		public const string SipClusterDataCenterModePartitioned = "partitioned";
            
		public void SetConfigLocalUser(string key, string value)
		{
			// Same write-then-save pattern as SetConfigBackupServer, for any key.
			IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
			if (dic != null)
			{
				dic[key] = value;
				dic.Save();
			}
		}

		public string GetConfigLocalUser(string key)
		{
			IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
			if (dic != null)
			{
				return dic[key] as string;
			}
			return "";
		}

		public const string LoginEnableLoginWithoutChannelKey = "login.enable-login-without-channel";
		
		public bool LoginEnableLoginWithoutChannel
		{
			get
			{
				// Falls back to true, so login without a channel is enabled unless configured
				// otherwise.
				return configManager.GetValueAsBoolean(LoginEnableLoginWithoutChannelKey, true);
			}
		}
		
		public int LoginPlaceStateTimeoutSec
		{
			get
			{
				return configManager.GetValueAsInt("login.place-state-timeout", 30);
			}
		}
		
		public const string SuppressIndexAlertKey = "contact.suppress-index-alerts";

		public bool SuppressIndexAlert
		{
			get
			{
				return configManager.GetValueAsBoolean(SuppressIndexAlertKey, true);
			}
		}
		
		public int ContactUITimeout
		{
			get
			{
				return configManager.GetValueAsInt("contact.ui.timeout", 2000);
			}
		}

		public string SecurityMemoryLeaksFile
		{
			get
			{
				return configManager.GetValueAsString("security.memory-leaks-file", string.Empty); // Do not activate the memory leak log
			}
		}

		public bool StopRecordingIndicatorByKVAbsence
		{
			get
			{
				return configManager.GetValueAsBoolean("active-recording.stop-by-absence", true);
			}
		}

		/// <summary>
		/// Static list shared by every instance and matched exactly by IsActiveRecordingEvent.
		/// </summary>
		static List<int> ids = new List<int>() 
		{ 
			85,64,69,68,70
		};

		public bool IsActiveRecordingEvent(int EventId)
		{
			return ids.Contains(EventId);
		}
		
		public static readonly String GCTI_CONN_IP_VERSION = "GCTI_CONN_IP_VERSION";

		public static readonly String GCTI_CONN_IPV6_ON = "GCTI_CONN_IPV6_ON";

		/// <summary>
		/// Per-instance cache, filled on the first read and never refreshed, so later environment
		/// or configuration changes are not seen by this instance.
		/// </summary>
		bool? isEnabledIPv6 = null;
		public bool IsEnabledIPv6
		{
			get
			{
				if (isEnabledIPv6 == null)
				{
					// From environment
					isEnabledIPv6 = false;
					string env_IpConn = Environment.GetEnvironmentVariable(GCTI_CONN_IPV6_ON);
					int val = 0;
					// The environment variable counts as on only when it parses as a non-zero
					// integer. For example, "1" or "-2" turn it on, while "yes" or "0" leave it
					// off.
					if ((env_IpConn != null) && int.TryParse(env_IpConn, out val) &&  (val != 0))
					{
							isEnabledIPv6 = true;
					}

					// From configuration
					IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigAppSettings");
					if (dic != null)
					{
						// A boolean under "enable-ipv6" in "ConfigAppSettings" overrides the
						// environment result whenever present. For example, environment "1" with
						// configuration false gives false.
						bool? conf_IpVersion = dic.GetValueAsNullableBoolean(OptionEnableIpv6);
						if (conf_IpVersion != null)
						{
							isEnabledIPv6 = (bool)conf_IpVersion;
						}
					}

					return (bool)isEnabledIPv6;
				}
				return (bool)isEnabledIPv6;
			}
		}

		public static readonly String OptionIpVersion = "ip-version";
        public static readonly String OptionEnableIpv6 = "enable-ipv6";
        String ipVersion = null;
		public String IpVersion
		{
			get
			{
				if (ipVersion == null)
				{
					// Starts from "4,6". The environment variable can only switch it to "6,4",
					// after lower-casing and trimming.
					ipVersion = IpVersion4_6;

					// From environment
					String env_IpVersion = Environment.GetEnvironmentVariable(GCTI_CONN_IP_VERSION);
					if (env_IpVersion != null)
					{
						env_IpVersion = env_IpVersion.ToLowerInvariant().Trim();
						if (IpVersion6_4 == env_IpVersion)
						{
							ipVersion = IpVersion6_4;
						}
					}

					// From configuration
					IConfigDictionary dic = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigAppSettings");
					if (dic != null)
					{
						String conf_IpVersion = dic[OptionIpVersion] as String;
						if (!String.IsNullOrEmpty(conf_IpVersion))
						{
							// A configured "6,4" or "4,6" replaces the environment result. Other
							// configured text leaves it unchanged. For example, environment " 6,4
							// " with configuration "4,6" gives "4,6", and with configuration "6"
							// it stays "6,4". The result is cached on this instance.
							conf_IpVersion = conf_IpVersion.ToLowerInvariant().Trim();
							if (IpVersion6_4 == conf_IpVersion)
							{
								ipVersion = IpVersion6_4;
							}
							if (IpVersion4_6 == conf_IpVersion)
							{
								ipVersion = IpVersion4_6;
							}
						}
					}

					return ipVersion;
				}
				else
				{
					return ipVersion;
				}
			}
		}

		public string DisasterRecoveryEserviceSite
		{
			get
			{
				return configManager.GetValueAsString(DisasterRecoveryEserviceSiteKey, "");
			}
		}
		public const string DisasterRecoveryEserviceSiteKey = "disaster-recovery.eservices-site";
		public int DisasterRecoveryEserviceRandomDelayRange
		{
			get
			{
				// Fallback 5 for the eServices delay range, and 2 for the warm-standby range
				// below.
				return configManager.GetValueAsUInt("disaster-recovery.eservices-random-delay-range", 5);
			}
		}
		public int WarmStandbyReconnectionRandomDelayRange
		{
			get
			{
				return configManager.GetValueAsUInt("warm-standby.reconnection-random-delay-range", 2);
			}
		}

		public const string WarmStandbyRetryDelayKey = "warm-standby.retry-delay";

		public int WarmStandbyRetryDelay
		{
			get
			{
				// minimum is 1 second
				int value = configManager.GetValueAsUInt(WarmStandbyRetryDelayKey, (int)WarmStandbyRetryDelayDefault);
				// Values below 1 are replaced by the default rather than clamped to the minimum.
				// For example, 0 gives 10, and 3 gives 3.
				if (value < WarmStandbyRetryDelayMin)
				{
					return (int)WarmStandbyRetryDelayDefault;
				}
				return value;
			}
		}



		public const int WarmStandbyRetryDelayMin = 1; //seconds
        public const int WarmStandbyRetryDelayDefault = 10;	// seconds
        public const string KerberosWindowsIdentity = "windowsidentity";
        public const string KerberosSamAccountName = "samaccountname";

		public String KerberosAgentIdentification
		{
			get
			{
				// Lower-cased, so it can be compared with the lower-case constants
				// "windowsidentity" and "samaccountname". The fallback is "samaccountname".
				return configManager.GetValueAsString("login.kerberos.agent-identification", KerberosSamAccountName).ToLowerInvariant();
			}
		}

		public bool ShowInFocusInteractionTime
		{
			get
			{
				return configManager.GetValueAsBoolean("interaction.show-in-focus-duration", false);
			}
		}
		public bool ReportInFocusInteractionTime
		{
			get
			{
				return configManager.GetValueAsBoolean("reporting.case.report-case-in-focus-duration", false);
			}
		}

		public String AgentCustomField
		{
			get
			{
                return "";
			}
		}

		public String[] AgentCustomFields
		{
			get
			{
				List<String> lstFieldsTitleStr = new List<String>();
				// Scans every key the manager exposes. For example,
				// "standard-response.field.Agent.Title" yields "Title". Order follows AllKeys.
				foreach(String fieldKey in configManager.AllKeys)
				{
					if (fieldKey.StartsWith("standard-response.field.Agent."))
					{
						// Cut the end code
						string fieldTitleStr = fieldKey.Substring("standard-response.field.Agent.".Length);
						lstFieldsTitleStr.Add(fieldTitleStr);
					}
				}

				return lstFieldsTitleStr.ToArray();
			}
		}

		public String GetAgentCustomFieldCode(string FieldCodeName)
        {
			// Prepends the Agent prefix, so pass the name without it. For example, "Title" reads
			// "standard-response.field.Agent.Title", with fallback "".
			return configManager.GetValueAsString("standard-response.field.Agent." + FieldCodeName, "");
        }

		String GetCustomFieldCode(string FieldCodeName)
        {
			return configManager.GetValueAsString("standard-response.field." + FieldCodeName, "");
        }

		public Torravan.Platform.Commons.Collections.KeyValueCollection CustomFieldCodes
		{
			get
			{
				Torravan.Platform.Commons.Collections.KeyValueCollection fieldsCode = new Torravan.Platform.Commons.Collections.KeyValueCollection();
				foreach (String fieldKey in configManager.AllKeys)
				{
					// Consider only standard-response.field.TITLE
					if (fieldKey.StartsWith("standard-response.field.") &&
						(!fieldKey.StartsWith("standard-response.field.<")))
					{
						// Cut the end code
						string fieldTitleStr = fieldKey.Substring("standard-response.field.".Length);

						// Do not consider Agent custom field here
						if (!fieldTitleStr.StartsWith("Agent."))
						{
							fieldsCode.Add(fieldTitleStr, this.GetCustomFieldCode(fieldTitleStr));
						}
					}
				}

				return fieldsCode;
			}
		}

		public bool EservicesDisconnectOnLogoff
		{
			get
			{
				return configManager.GetValueAsBoolean("eservices.disconnect-on-logoff", false);
			}
		}
		
        public const String TLS10 = "TLS1.0";
		public const String TLS11 = "TLS1.1";
        public const String TLS12 = "TLS1.2";
        public String CustomizeSslVersionList
        {
            get
            {
                // Returns the raw configured text, with fallback "TLS1.0". It is not checked
                // against the three TLS constants.
                return configManager.GetValueAsString("ssl-version", TLS10);
            }
        }
    }
}
