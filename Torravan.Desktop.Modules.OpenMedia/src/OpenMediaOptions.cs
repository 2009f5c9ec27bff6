/*
 * Exposes the module's open-media settings (work items, SMS, chat, email, intercommunication,
 * keyboard shortcuts and chat server connection) as typed properties and methods. Each one reads a
 * single option from the inherited config manager on every call and passes a built-in default, and
 * this class keeps no copy of the result. Instances come only from the static factories.
 * CreateInstance must run first to set the shared Default, and GetContextualInstance switches to
 * an instance bound to an interaction's own config manager when an interaction is given. Several
 * methods build keys from a media type or identity through format strings, so one option can be
 * reached by both a fixed-media property and a parameterised method. The email font properties
 * also write values back through the config manager's indexer.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Collections;
using System.Globalization;

namespace Torravan.Desktop.Modules.OpenMedia
{
    /// <summary>
    /// The Options base supplies the configManager that every accessor below reads. This class adds
    /// only the static Default and the ChatAgentNickNameDefault field as state of its own.
    /// </summary>
    public class OpenMediaOptions : Options
    {
        #region Properties

        /// <summary>
        /// Shared instance, assigned only by CreateInstance. It stays null until that call, and
        /// GetContextualInstance returns it for a null interaction, so CreateInstance has to run
        /// before that path is used.
        /// </summary>
        public static OpenMediaOptions Default { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Private, so instances come only from CreateInstance, CreateNewInstance or
        /// GetContextualInstance. The manager is handed to the Options base, which holds it as the
        /// configManager that all accessors read.
        /// </summary>
        private OpenMediaOptions(IConfigManager configManager) : base(configManager)
        {
        }

        #endregion

        #region Instance

        public static void CreateInstance(IConfigManager theConfigManager)
        {
            // Replaces any earlier Default. Code still holding the old instance keeps reading the
            // old config manager.
            OpenMediaOptions.Default = new OpenMediaOptions(theConfigManager);
        }

        public static OpenMediaOptions CreateNewInstance(IConfigManager theConfigManager)
        {
            // Builds a separate instance bound to the given manager and leaves Default untouched.
            return new OpenMediaOptions(theConfigManager);
        }

        public static OpenMediaOptions GetContextualInstance(IInteraction interaction)
        {
            // Starts from the shared Default, so a null interaction yields the global settings.
            OpenMediaOptions tmp = OpenMediaOptions.Default;
            if (interaction != null)
            {
                    // A non-null interaction gets a fresh instance on every call, reading through
                    // the interaction's ContextualConfigManager. Two calls for the same
                    // interaction therefore never return the same object reference.
                    tmp = OpenMediaOptions.CreateNewInstance(interaction.ContextualConfigManager);
            }
            return tmp;
        }
        #endregion

        #region Constants

        /// <summary>
        /// Prefix for bundle keys. Appending a bundle name such as "sms" gives
        /// "openmedia.bundle.sms", which is the key OpenMediaBundleSms reads.
        /// </summary>
        public static readonly string OpenMediaBundle = "openmedia.bundle.";

        #endregion

        #region Phone login

        /// <summary>
        /// Defaults to false, as do the chat and SMS variants below. These three are fixed-media
        /// forms of LoginIdentityCanUnactivateChannel.
        /// </summary>
        public bool LoginEmailCanUnactivateChannel

        {
            get
            {
                return configManager.GetValueAsBoolean("login.email.can-unactivate-channel", false);
            }
        }
        public bool LoginChatCanUnactivateChannel
        {
            get
            {
                return configManager.GetValueAsBoolean("login.chat.can-unactivate-channel", false);
            }
        }
        public bool LoginSmsCanUnactivateChannel
        {
            get
            {
                return configManager.GetValueAsBoolean("login.sms.can-unactivate-channel", false);
            }
        }
        public bool LoginIdentityCanUnactivateChannel(string identity)
        {
            // The identity goes into the key unchanged. "email" gives
            // "login.email.can-unactivate-channel", the same option LoginEmailCanUnactivateChannel
            // reads. A null identity formats as an empty segment, giving
            // "login..can-unactivate-channel".
            string key = string.Format("login.{0}.can-unactivate-channel", identity);
            return configManager.GetValueAsBoolean(key, false);
        }

        public bool LoginEmailAutoReady
        {
            get
            {
                return configManager.GetValueAsBoolean("login.email.is-auto-ready", false);
            }
        }

        private const string LoginEmailAutoNotReadyReason = "login.email.auto-not-ready-reason";
        public bool LoginChatAutoReady
        {
            get
            {
                // Reads through the public LoginChatAutoReadyKey so other code can refer to the
                // same key. Formatting IsAutoReadyFormat with "chat" produces the same text.
                return configManager.GetValueAsBoolean(LoginChatAutoReadyKey, false);
            }
        }
        public const string LoginChatAutoReadyKey = "login.chat.is-auto-ready";
        private const string LoginChatAutoNotReadyReason = "login.chat.auto-not-ready-reason";

        public bool LoginSmsAutoReady
        {
            get
            {
                return configManager.GetValueAsBoolean("login.sms.is-auto-ready", false);
            }
        }

        private const string LoginSMSAutoNotReadyReason = "login.sms.auto-not-ready-reason";

        public bool LoginWorkItemAutoReady(string identity)
        {
			// Uses the same format as LoginBundleOpenMediaAutoReady, so for a given identity both
			// methods read one option. For example, "sms" gives "login.sms.is-auto-ready", the key
			// behind LoginSmsAutoReady.
			string key = string.Format(IsAutoReadyFormat, identity);
            return configManager.GetValueAsBoolean(key, false);
        }
        public string LoginWorkItemAutoNotReadyReason(string identity)
        {
			string key = string.Format(AutoNotReadyReasonFormat, identity);
            // Passes an empty string as the default, so callers test for an empty reason rather
            // than for null.
            return configManager.GetValueAsString(key, "");
        }

        public bool LoginBundleOpenMediaAutoReady(string identity)
        {
            string key = string.Format(IsAutoReadyFormat, identity);
            return configManager.GetValueAsBoolean(key, false);
        }

        public string LoginBundleOpenMediaAutoNotReadyReason(string identity)
        {
            // Same key and the same empty-string default as LoginWorkItemAutoNotReadyReason.
            string key = string.Format(AutoNotReadyReasonFormat, identity);
            return configManager.GetValueAsString(key, "");
        }

        /// <summary>
        /// Public formats with one placeholder for the identity or media type. Changing either one
        /// changes the keys read by all four work-item and bundle login methods above.
        /// </summary>
        public const string IsAutoReadyFormat = "login.{0}.is-auto-ready";
        public const string AutoNotReadyReasonFormat = "login.{0}.auto-not-ready-reason";
        #endregion 

        #region  Common Options

        public string OpenMediaConnectionInteractionServerTimeout
        {
            get
            {
                // Returned as text with "10" as the default, so the caller has to parse it. No
                // numeric check is made here.
                return configManager.GetValueAsString("openmedia.connection.interactionserver.timeout", "10");
            }
        }


        //  work item 

        
        public bool WorkItemAutoAnswer(string identity)
        {
            // Here the identity is the whole key prefix, with no "login." section. "chat" gives
            // "chat.auto-answer", the same option ChatAutoAnswer reads.
            string key = String.Format("{0}.auto-answer", identity);
            return configManager.GetValueAsBoolean(key, false);
        }

        private const string WorkItemRingingBellFormat = "{0}.ringing-bell";
        public string WorkItemRingingBell(string mediaType)
        {
            // SMS session and MMS items share the SMS bell, so "smssession" and "mms" both read
            // "sms.ringing-bell". Every other media type is formatted unchanged, and null gives
            // ".ringing-bell".
            if (mediaType == "smssession" || mediaType == "mms")
            {
                mediaType = "sms";
            }
            
            string key = String.Format(WorkItemRingingBellFormat, mediaType);
            // The default is one pipe-separated string, returned as is. This class neither splits
            // nor checks its fields.
            return configManager.GetValueAsString(key, "Sounds\\Ring.mp3|10|-1|primary");
        }
        public bool WorkItemPullFromHistoryIsEnabled(string mediaType)
        {
            // Uses the PullFromHistoryIsEnabled format declared in the email region and passes
            // false. For "email" this reads the same key as EmailPullFromHistoryIsEnabled, which
            // passes true instead.
            string key = String.Format(PullFromHistoryIsEnabled, mediaType);
            return configManager.GetValueAsBoolean(key, false);
        }
        public string ToastInformationKey(string identity)
        {
            string key = String.Format("{0}.toast-information-key", identity);
            // The default passed is "Subject". As in WorkItemAutoAnswer, the identity forms the
            // whole key prefix.
            return configManager.GetValueAsString(key, "Subject");
        }

        public string[] OpenMediaChannelExtended
        {
            get
            {
                // Passes a null array as the default, so callers must handle a null result as well
                // as an empty one.
                return configManager.GetValueAsStringArray("openmedia.workitem-channels", (string[])null);
            }
        }

        public string[] OpenMediaBundles
        {
            get
            {
                // The default bundle list holds only "sms", whose members are read by
                // OpenMediaBundleSms.
                return configManager.GetValueAsStringArray("openmedia.bundles", new string[] { "sms" });
            }
        }

        public string[] OpenMediaBundleSms
        {
            get
            {
                // The default holds "sms" and "smssession". "mms" is not in it, even though
                // WorkItemRingingBell maps "mms" to the SMS bell.
                return configManager.GetValueAsStringArray("openmedia.bundle.sms", new string[] { "sms", "smssession" });
            }
        }

        public bool OpenMediaEnablePublishAlert(string identity)
        {
            // Unlike most flags in this class, this one passes true as its default.
            return configManager.GetValueAsBoolean(String.Format(OpenMediaEnablePublishAlertFormat, identity), true);
        }
        /// <summary>
        /// Public so the key for a media type can be built elsewhere. For example, "email" gives
        /// "email.enable-publish-alert".
        /// </summary>
        public const string OpenMediaEnablePublishAlertFormat = "{0}.enable-publish-alert";

        private const string PromptForDoneFormat = "{0}.prompt-for-done";
        public bool OpenMediaPromptForDone(string mediatype)
        {
            // Generic form of SmsPromptForDone and EmailPromptForDone, which pass "sms" and
            // "email" to the same format.
            return configManager.GetValueAsBoolean(String.Format(PromptForDoneFormat, mediatype), false);
        }

        #endregion 

        #region SMS

        public bool SmsAutoAnswer
        {
            get
            {
                // Same key as WorkItemAutoAnswer("sms").
                string key = "sms.auto-answer";
                return configManager.GetValueAsBoolean(key, false);
            }
        }

        public const string SmsDefaultQueueKey = "sms.default-queue";
        public string SmsDefaultQueue
        {
            get
            {
                // Passes an empty string as the default, while SmsOutboundQueue passes null, so
                // callers must check these two queues differently.
                return configManager.GetValueAsString(SmsDefaultQueueKey, "");
            }
        }

        public const string SmsOutboundQueueKey = "sms.outbound-queue";
        public string SmsOutboundQueue
        {
            get
            {
                return configManager.GetValueAsString(SmsOutboundQueueKey, (string)null);
            }
        }

        public const string SmsFromNumbersKey = "sms.from-numbers-business-attribute";
        public string SmsFromNumbers
        {
            get
            {
                // Name of a business attribute, read as a single string with an empty default.
                return configManager.GetValueAsString(SmsFromNumbersKey, "");
            }
        }

        private const string SMSRingingBell = "SMSRingingBell";

        public int SmsMaxNumberOfSms
        {
            get
            {
                // Default 8.
                return configManager.GetValueAsInt("sms.max-message-number", 8);
            }
        }

        public SolidColorBrush SmsAgentTextColor
        {
            // Colours are #AARRGGBB text. Agent text and agent prompt share one default, as do the
            // other-agent and client pairs, so setting only one key of a pair makes the two
            // differ.
            get { return configManager.GetValueAsSolidColorBrush("sms.agent.text-color", "#FF385078"); }
        }

        public SolidColorBrush SmsAgentPromptColor
        {
            get { return configManager.GetValueAsSolidColorBrush("sms.agent.prompt-color", "#FF385078"); }
        }

        public SolidColorBrush SmsOtherAgentTextColor
        {
            get { return configManager.GetValueAsSolidColorBrush("sms.other-agent.text-color", "#FFD88000"); }
        }

        public SolidColorBrush SmsOtherAgentPromptColor
        {
            get { return configManager.GetValueAsSolidColorBrush("sms.other-agent.prompt-color", "#FFD88000"); }
        }

        public SolidColorBrush SmsClientTextColor
        {
            get { return configManager.GetValueAsSolidColorBrush("sms.client.text-color", "#FF166FFF"); }
        }

        public SolidColorBrush SmsClientPromptColor
        {
            get { return configManager.GetValueAsSolidColorBrush("sms.client.prompt-color", "#FF166FFF"); }
        }

        public SolidColorBrush SmsSystemTextColor
        {
            get { return configManager.GetValueAsSolidColorBrush("sms.system.text-color", "#FF8C8C8C"); }
        }

        public bool SmsTimeStamp
        {
            get
            {
                // Time stamps default to on.
                return configManager.GetValueAsBoolean("sms.time-stamp", true);
            }
        }

        public int SmsTranscriptTimeFrame
        {
            get
            {
                // Read through GetValueAsUInt but returned as int. The default is 24.
                return configManager.GetValueAsUInt("sms.transcript-time-frame", 24);
            }
        }

        public int SmsSubjectMaxChars
        {
            get
            {
                // Default 25.
                return configManager.GetValueAsUInt("sms.subject-max-chars", 25);
            }
        }

        private const string ToastChatInformationKey = "chat.toast-information-key";

        public bool SmsPromptForDone
        {
            get
            {
                // Same as OpenMediaPromptForDone("sms").
                return configManager.GetValueAsBoolean(String.Format(PromptForDoneFormat, "sms"), false);
            }
        }

        #endregion

        #region Chat

        public SolidColorBrush ChatAgentTextColor
        {
            // The chat colours use the same defaults as the SMS colours above, under chat. keys.
            get { return configManager.GetValueAsSolidColorBrush("chat.agent.text-color", "#FF385078"); }
        }

        public SolidColorBrush ChatAgentPromptColor
        {
            get { return configManager.GetValueAsSolidColorBrush("chat.agent.prompt-color", "#FF385078"); }
        }

        public SolidColorBrush ChatOtherAgentTextColor
        {
            get { return configManager.GetValueAsSolidColorBrush("chat.other-agent.text-color", "#FFD88000"); }
        }

        public SolidColorBrush ChatOtherAgentPromptColor
        {
            get { return configManager.GetValueAsSolidColorBrush("chat.other-agent.prompt-color", "#FFD88000"); }
        }

        public SolidColorBrush ChatClientTextColor
        {
            get { return configManager.GetValueAsSolidColorBrush("chat.client.text-color", "#FF166FFF"); }
        }

        public SolidColorBrush ChatClientPromptColor
        {
            get { return configManager.GetValueAsSolidColorBrush("chat.client.prompt-color", "#FF166FFF"); }
        }

        public SolidColorBrush ChatSystemTextColor
        {
            get { return configManager.GetValueAsSolidColorBrush("chat.system.text-color", "#FF8C8C8C"); }
        }

        /// <summary>
        /// A public instance field, not a constant, holding the template used when the nickname
        /// option is empty. The getter returns the $…$ markers unexpanded.
        /// </summary>
        public string ChatAgentNickNameDefault = "$Agent.UserName$";
        public string ChatAgentNickName
        {
            get
            {
                string agentNickName = configManager.GetValueAsString("chat.nickname", ChatAgentNickNameDefault);
                // Replaces a null or empty result with the template, so a "chat.nickname" set to
                // "" still yields "$Agent.UserName$".
                if (string.IsNullOrEmpty(agentNickName))
                {
                    agentNickName = ChatAgentNickNameDefault;
                }
                return agentNickName;
            }
        }

        public int ChatTypingTimeout
        {
            get
            {
                // Default 5.
                return configManager.GetValueAsInt("chat.typing-timeout", 5);
            }
        }

        public bool ChatTypingIsEnabled
        {
            get
            {
                // Typing notification defaults to enabled.
                return configManager.GetValueAsBoolean("chat.typing-isenabled", true);
            }
        }

        public bool ChatAutoAnswer
        {
            get
            {
                string key = "chat.auto-answer";
                return configManager.GetValueAsBoolean(key, false);
            }
        }

        public bool ChatTimeStamp
        {
            get
            {
                return configManager.GetValueAsBoolean("chat.time-stamp", true);
            }
        }

        public string[] ChatPendingResponseToCustomer
        {
            get
            {
                // The default is a two-item array of numeric strings. This getter returns them as
                // text without parsing.
                return configManager.GetValueAsStringArray("chat.pending-response-to-customer", new string[]{"30", "50"});
            }
        }

        public string ChatNewMessageBell
        {
            get
            {
                // Empty default. By contrast, WorkItemRingingBell supplies a sound by default.
                return configManager.GetValueAsString("chat.new-message-bell", "");
            }
        }

        public bool ChatEnableAutoDisconnect
        {
            get
            {
                // Auto-disconnect defaults to enabled.
                return configManager.GetValueAsBoolean("chat.enable-auto-disconnect", true);
            }
        }

        public int ChatReconnectTimeout
        {
            get
            {
                // The reconnect timeout and reconnect attempts default to 10 and 5. They are
                // separate reads, so a caller that combines them sees each option as it stood at
                // its own read.
                return configManager.GetValueAsInt("chat.reconnect-timeout", 10);
            }
        }

        public int ChatReconnectAttempts
        {
            get
            {
                return configManager.GetValueAsInt("chat.reconnect-attempts", 5);
            }
        }

        public bool ChatPromptForEnd
        {
            get
            {
                // Default false.
                return configManager.GetValueAsBoolean("chat.prompt-for-end", false);
            }
        }

        private const string ChatRingingBell = "ChatRingingBell";

        #endregion

        #region Email

        public bool EmailAutoAnswer
        {
            get 
            {
                string key = "email.auto-answer";
                // Same key as WorkItemAutoAnswer("email").
                return configManager.GetValueAsBoolean(key, false);
            }
        }

        public const string EmailOutboundQueueKey = "email.outbound-queue";
        public const string EmailForwardQueueKey = "email.forward-queue";
        /// <summary>
        /// These public defaults are used by EmailReplyPrefix and EmailInLineForwardPrefix. Each
        /// keeps its trailing space, so "Re: " + "Hello" gives "Re: Hello".
        /// </summary>
        public const string EmailDefaultReplyPrefix = "Re: ";
        public const string EmailDefaultInLineForwardPrefix = "Fwd: ";
        public const string EmailInLineForwardQueueKey = "email.inline-forward-queue";

        public string EmailDefaultQueue
        {
            get
            {
                // Passes null as the default, as do the outbound, forward and inline-forward
                // queues. Among the queue options only SmsDefaultQueue uses an empty string.
                return configManager.GetValueAsString("email.default-queue", (string)null);
            }
        }

        public string EmailOutboundQueue
        {
            get 
            {
                return configManager.GetValueAsString(EmailOutboundQueueKey, (string)null);
            }
        }

        public string EmailForwardQueue
        {
            get 
            {
                return configManager.GetValueAsString(EmailForwardQueueKey, (string)null);
            }
        }

        public bool EmailForwardEnableMultipleToAddresses
        {
            get
            {
                // The three forward options (multiple To addresses, Cc addresses, instructions)
                // all default to false.
                return configManager.GetValueAsBoolean("email.forward.enable-multiple-to-addresses", false);
            }
        }

        public bool EmailForwardEnableCcAddresses
        {
            get
            {
                return configManager.GetValueAsBoolean("email.forward.enable-cc-addresses", false);
            }
        }

        public bool EmailForwardEnableInstructions
        {
            get
            {
                return configManager.GetValueAsBoolean("email.forward.enable-instructions", false);
            }
        }

        public string EmailQAReviewDispositionsBusinessAttribute
        {
            get 
            {
                return configManager.GetValueAsString("email.qa-review-dispositions-business-attribute", "");
            }
        }

        public bool EmailHtmlFormat
        {
            get
            {
                // HTML format defaults to on.
                return configManager.GetValueAsBoolean("email.html-format", true);
            }
        }
        
        public string EmailReplyFormat
        {
            get
            {
                // The default is "auto". The text is returned without being validated.
                return configManager.GetValueAsString("email.reply-format", "auto");
            }
        }

        public string EmailQuoteChar
        {
            get
            {
                return configManager.GetValueAsString("email.quote-char", ">");
            }
        }

        public string EmailQuoteHeader
        {
            get
            {
                // The <date> and <contact> markers in the default are returned as written. No
                // substitution happens here.
                return configManager.GetValueAsString("email.quote-header", "On <date>, <contact> wrote:");
            }
        }

        public string EmailReplyPrefix
        {
            get
            {
                // Reads through the EmailDefaultReplyPrefix constant, so the literal and this
                // default cannot drift apart.
                return configManager.GetValueAsString("email.reply-prefix", EmailDefaultReplyPrefix);
            }
        }

        public string EmailInLineForwardPrefix
        {
            get
            {
                return configManager.GetValueAsString("email.inline-forward-prefix", EmailDefaultInLineForwardPrefix);
            }
        }

        public string EmailInLineForwardQueue
        {
            get
            {
                return configManager.GetValueAsString(EmailInLineForwardQueueKey, (string)null);
            }
        }

        public string EmailSignature
        {
            get
            {
                return configManager.GetValueAsString("email.signature", "");
            }
        }

        public const string EmailFromAddressesKey = "email.from-addresses";
        public const string EmailFromAddressesEmailServer = "$EMAILSERVER$";
        public string EmailFromAddresses
        {
            get
            {
                // The default is the $EMAILSERVER$ token, also public as
                // EmailFromAddressesEmailServer so callers can compare the returned value against
                // it.
                return configManager.GetValueAsString(EmailFromAddressesKey, EmailFromAddressesEmailServer);
            }
        }

        public bool EmailOutboundEditableToAddresses
        {
            get
            {
                // The three editable-address flags (To, Cc, Bcc) all default to true.
                return configManager.GetValueAsBoolean("email.outbound.editable-to-addresses", true);
            }
        }

        public bool EmailOutboundEditableCcAddresses
        {
            get
            {
                return configManager.GetValueAsBoolean("email.outbound.editable-cc-addresses", true);
            }
        }

        public bool EmailOutboundEditableBccAddresses
        {
            get
            {
                return configManager.GetValueAsBoolean("email.outbound.editable-bcc-addresses", true);
            }
        }

        public bool EmailSetOwnerIdOnSend
        {
            get
            {
                // Default true.
                return configManager.GetValueAsBoolean("email.set-ownerid-on-send", true);
            }
        }

        public bool EmailMoveInboundToInProgressWorkbinOnReply
        {
            get
            {
                // Default false.
                return configManager.GetValueAsBoolean("email.move-inbound-to-in-progress-workbin-on-reply", false);
            }
        }

        private const string ToastEmailInformationKey = "email.toast-information-key";
        
        public bool EmailPromptForDone
        {
            get
            {
                // Same as OpenMediaPromptForDone("email").
                return configManager.GetValueAsBoolean(String.Format(PromptForDoneFormat, "email"), false);
            }
        }

        public bool EmailIncludeOriginalTextInReply
        {
            get
            {
                // Default true.
                return configManager.GetValueAsBoolean("email.include-original-text-in-reply", true);
            }
        }

		// The user’s last font family selection
        public string EmailLastFontFamily
        {
            get
            {
                return configManager.GetValueAsString("email.last-font-family", "");
            }
            set
            {
                // Writes through the config manager indexer under the same key the getter reads.
                // ToString on a string returns that string.
                configManager["email.last-font-family"] = value.ToString();
            }
        }

        // The user’s last font size selection
        public string EmailLastFontSize
        {
            get
            {
                return configManager.GetValueAsString("email.last-font-size", "");
            }
            set
            {
                // Same pattern as EmailLastFontFamily: the getter and the setter share the key
                // "email.last-font-size".
                configManager["email.last-font-size"] = value.ToString();
            }
        }

        // The user’s last font color selection
        public SolidColorBrush EmailLastFontColor
        {
            get
            {
                // The default #FF000000 uses the same #AARRGGBB form that the setter writes.
                return configManager.GetValueAsSolidColorBrush("email.last-font-color", "#FF000000");
            }
            set
            {
                // SolidColorBrush.ToString with the invariant culture writes the colour as
                // #AARRGGBB text. That matches the form of the getter's default, whatever the
                // user's culture.
                configManager["email.last-font-color"] = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        private const string EmailRingingBell = "EmailRingingBell";

        /// <summary>
        /// Format shared with WorkItemPullFromHistoryIsEnabled. "email" yields
        /// "email.pull-from-history-isenabled".
        /// </summary>
        private const string PullFromHistoryIsEnabled = "{0}.pull-from-history-isenabled";
        public bool EmailPullFromHistoryIsEnabled
        {
            get
            {
                return configManager.GetValueAsBoolean(String.Format(PullFromHistoryIsEnabled, "email"), true);
            }
        }

        public int EmailMaxAttachmentsSize
        {
            get
            {
                // Default 0.
                return configManager.GetValueAsInt("email.max-attachments-size", 0);
            }
        }

        public string[] EmailRestrictedAttachmentFileTypes
        {
            get
            {
                // Null default array, as with OpenMediaChannelExtended, so callers must handle
                // null.
                return configManager.GetValueAsStringArray("email.restricted-attachment-file-types", (string[])null);
            }
        }

        /// <summary>
        /// chat / show-image-thumbnail indicates whether the image attachment thumbnail is visible to the agent or not. 
        /// The possible values are <i>never</i>, <i>always</i>, <i>online</i>, or <i>history</i>.
        /// </summary>
        public string ChatShowAttachmentImageThumbnail
        {
            get
            {
                // Reads with "never" as the default, then lower-cases the result before checking
                // it.
                string value = configManager.GetValueAsString("chat.show-attachment-image-thumbnail", "never");
                string inv = value.ToLowerInvariant();
                // Any value outside the four listed ones becomes "never". So "Online" returns
                // "online", while "sometimes" or an empty string returns "never". Callers
                // therefore need to compare only against the lower-case literals.
                if ((inv != "never") && (inv != "always") && (inv != "online") && (inv != "history"))
                {
                    return "never";
                }
                else return inv;
            }
        }

        public bool ChatHistoryDownloadsEnabled
        {
            get
            {
                // Each comparison calls the getter again, so the option is read twice. "always"
                // enables both history and session downloads, "history" only this one, "online"
                // only session downloads, and "never" neither.
                return (ChatShowAttachmentImageThumbnail == "always") || (ChatShowAttachmentImageThumbnail == "history");
            }
        }

        public bool ChatSessionDownloadsEnabled
        {
            get
            {
                // Mirror of ChatHistoryDownloadsEnabled, with "online" in place of "history".
                return (ChatShowAttachmentImageThumbnail == "always") || (ChatShowAttachmentImageThumbnail == "online");
            }
        }

        public string ChatEmoticonsBA
        {
            get
            {
                // Empty default, meaning no emoji business attribute is named.
                return configManager.GetValueAsString("chat.emojis-business-attribute", "");
            }
        }

        public int ChatMaxAttachmentsSize
        {
            get
            {
                // The three chat attachment limits (total size, per-file size, file count) each
                // default to 0.
                return configManager.GetValueAsInt("chat.max-attachments-size", 0);
            }
        }

        public int ChatMaxFileSize
        {
            get
            {
                return configManager.GetValueAsInt("chat.max-file-size", 0);
            }
        }

        public int ChatMaxAttachmentsNumber
        {
            get
            {
                return configManager.GetValueAsInt("chat.max-attachments-files", 0);
            }
        }

        public string[] ChatRestrictedAttachmentFileTypes
        {
            get 
            {
                // Null default array, matching the email restricted-types option.
                return configManager.GetValueAsStringArray("chat.restricted-attachment-file-types", (string[])null);
            }
        }

        public bool EmailIncludeStandardResponseSubjectOnInsert
        {
            get
            {
                // Default false.
                return configManager.GetValueAsBoolean("email.include-standard-response-subject-on-insert", false);
            }
        }


        /// <summary>
        /// Number of truncated characters in the log for each html line.
        /// 0 means the html is not truncated.
        /// </summary>
        public int EmailLogTruncatedLine
        {
            get
            {
                // Default 100.
                return configManager.GetValueAsInt("log.email.truncated-line", 100);
            }
        }

        #endregion

        #region   Interaction Display Format

        /// <summary>
        /// The four default display formats are identical templates. The $…$ tokens and the |
        /// between the contact name and the main party are kept as plain text here.
        /// </summary>
        public const string DefaultFormatInteractionChat = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";
        public string FormatInteractionChat
        {
            get
            {
                // Returns the option key name itself, not a value read from configManager. The
                // email, work item and SMS format properties below behave the same way.
                return "display-format.interaction-chat-name";
            }
        }

        public const string DefaultFormatInteractionEmail = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";
        public string FormatInteractionEmail
        {
            get
            {
                return "display-format.interaction-email-name";
            }
        }

        public const string DefaultFormatInteractionWorkItem = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";
        public string FormatInteractionWorkItem
        {
            get
            {
                return "display-format.interaction-workitem-name";
            }
        }

        public const string DefaultFormatInteractionSms = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";
        public string FormatInteractionSms
        {
            get
            {
                return "display-format.interaction-sms-name";
            }
        }

        #endregion

        #region  Intercomunication between media

        //  Chat  Routing Based
        public const string IntercommunicationChatRoutingBaseTargetKey = "intercommunication.chat.routing-based-targets";
        public string[] IntercommunicationChatRoutingBaseTarget(string[] defaultValues)
        {
            // The caller supplies the default array, so the fallback can differ per call site. The
            // chat, email and SMS target and request methods all work this way.
            return configManager.GetValueAsStringArray(IntercommunicationChatRoutingBaseTargetKey, defaultValues);
        }
        /// <summary>
        /// This key uses "routing-base-actions", the same spelling as the email and SMS request
        /// keys. The work item format further down uses "routing-based-actions".
        /// </summary>
        public const string IntercommunicationChatRoutingBaseRequestKey = "intercommunication.chat.routing-base-actions";
        public string[] IntercommunicationChatRoutingBaseRequest(string[] defaultValues)
        {
            return configManager.GetValueAsStringArray(IntercommunicationChatRoutingBaseRequestKey, defaultValues);
        }
        public const string IntercommunicationChatRoutingBasePointKey = "intercommunication.chat.queue";
        public string IntercommunicationChatRoutingBasePoint
        {
            get
            {
                // Null default queue. The email and SMS queue properties also pass null.
                return configManager.GetValueAsString(IntercommunicationChatRoutingBasePointKey, (string)null);
            }
        }
        public int IntercommunicationConferenceInviteTimeout(string mediaType)
        {
            // The key is built from the media type, e.g. "chat" gives
            // "intercommunication.chat.conference.invite-timeout". It is read as unsigned, with 30
            // passed as both of the last two arguments.
            return configManager.GetValueAsUInt(String.Format("intercommunication.{0}.conference.invite-timeout", mediaType), 30, 30);
        }
        public int IntercommunicationConferenceAcceptTimeout(string mediaType)
        {
            // The key follows the media type, as with the invite timeout. Default 10.
            return configManager.GetValueAsInt(String.Format("intercommunication.{0}.conference.accept-timeout", mediaType), 10);
        }
        public int IntercommunicationConferenceDefenseTimeout(string mediaType)
        {
            return configManager.GetValueAsInt(String.Format("intercommunication.chat.conference.defense-timeout", mediaType), 30);
        }
        public bool IntercommunicationConferenceToastDebug(string mediaType)
        {
            return configManager.GetValueAsBoolean(String.Format("intercommunication.chat.conference.toast-debug", mediaType), false);
        }


        // email  Base Policy
        public const string IntercommunicationEmailRoutingBaseTargetKey = "intercommunication.email.routing-based-targets";
        public string[] IntercommunicationEmailRoutingBaseTarget(string[] defaultValues)
        {
            return configManager.GetValueAsStringArray(IntercommunicationEmailRoutingBaseTargetKey, defaultValues);
        }
        public const string IntercommunicationEmailRoutingBaseRequestKey = "intercommunication.email.routing-base-actions";
        public string[] IntercommunicationEmailRoutingBaseRequest(string[] defaultValues)
        {
            return configManager.GetValueAsStringArray(IntercommunicationEmailRoutingBaseRequestKey, defaultValues);
        }
        public const string IntercommunicationEmailRoutingBasePointKey = "intercommunication.email.queue";
        public string IntercommunicationEmailRoutingBasePoint
        {
            get
            {
                return configManager.GetValueAsString(IntercommunicationEmailRoutingBasePointKey, (string)null);
            }
        }


        // WorkItem  Routing Based
        public const string IntercommunicationWorkItemRoutingBaseTargetKey = "intercommunication.{0}.routing-based-targets";
        /// <summary>
        /// mediaType fills the {0} slot, so "chat" gives
        /// "intercommunication.chat.routing-based-targets", the same key as
        /// IntercommunicationChatRoutingBaseTargetKey.
        /// </summary>
        public string[] IntercommunicationWorkItemRoutingBaseTarget(string mediaType, string[] defaultValues)
        {
            return configManager.GetValueAsStringArray(string.Format(IntercommunicationWorkItemRoutingBaseTargetKey, mediaType), defaultValues);
        }
        public const string IntercommunicationWorkItemRoutingBaseRequestKey = "intercommunication.{0}.routing-based-actions";
        public string[] IntercommunicationWorkItemRoutingBaseRequest(string mediaType, string[] defaultValues)
        {
            // For "chat" this gives "intercommunication.chat.routing-based-actions", which differs
            // from the key IntercommunicationChatRoutingBaseRequestKey names.
            return configManager.GetValueAsStringArray(string.Format(IntercommunicationWorkItemRoutingBaseRequestKey, mediaType), defaultValues);
        }
        public const string IntercommunicationWorkItemRoutingBasePointKey = "intercommunication.{0}.queue";
        public string IntercommunicationWorkItemRoutingBasePoint(string mediaType)
        {
            // Formatting with "email" gives "intercommunication.email.queue", the key read by
            // IntercommunicationEmailRoutingBasePoint. Null is the default.
            return configManager.GetValueAsString(string.Format(IntercommunicationWorkItemRoutingBasePointKey, mediaType), (string)null);
        }

        // SMS  Routing Based
        public const string IntercommunicationSmsRoutingBaseTargetKey = "intercommunication.sms.routing-based-targets";
        public string[] IntercommunicationSmsRoutingBaseTarget(string[] defaultValues)
        {
            return configManager.GetValueAsStringArray(IntercommunicationSmsRoutingBaseTargetKey, defaultValues);
        }
        public const string IntercommunicationSmsRoutingBaseRequestKey = "intercommunication.sms.routing-base-actions";
        public string[] IntercommunicationSmsRoutingBaseRequest(string[] defaultValues)
        {
            return configManager.GetValueAsStringArray(IntercommunicationSmsRoutingBaseRequestKey, defaultValues);
        }
        public const string IntercommunicationSmsRoutingBasePointKey = "intercommunication.sms.queue";
        public string IntercommunicationSmsRoutingBasePoint
        {
            get
            {
                return configManager.GetValueAsString(IntercommunicationSmsRoutingBasePointKey, (string)null);
            }
        }


        #endregion

        #region  Keybord Shortcut

        /// <summary>
        /// Each shortcut pairs a public key constant with a getter. The getter reads the gesture
        /// text and passes it to Utils.ConvertKeyGesture on every access.
        /// </summary>
        public const string ShortcutInteractionEmailReplyKey = "keyboard.shortcut.interaction.email.reply";
        public KeyGesture ShortcutInteractionEmailReply
        {
            get
            {
                // The default "Ctrl+R" joins modifier and key names with +, the form the other
                // built-in defaults also use.
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailReplyKey, "Ctrl+R"));
            }
        }

        public const string ShortcutInteractionEmailReplyAllKey = "keyboard.shortcut.interaction.email.reply-all";
        public KeyGesture ShortcutInteractionEmailReplyAll
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailReplyAllKey, "Ctrl+Shift+A"));
            }
        }

        public const string ShortcutInteractionEmailSaveKey = "keyboard.shortcut.interaction.email.save";
        public KeyGesture ShortcutInteractionEmailSave
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailSaveKey, "Ctrl+S"));
            }
        }

        public const string ShortcutInteractionEmailSaveInWorkbinKey = "keyboard.shortcut.interaction.email.save-in-workbin";
        public KeyGesture ShortcutInteractionEmailSaveInWorkbin
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailSaveInWorkbinKey, "Ctrl+Shift+W"));
            }
        }

        public const string ShortcutInteractionEmailPutBackToOriginQueueKey = "keyboard.shortcut.interaction.email.put-back-to-origin-queue";
        public KeyGesture ShortcutInteractionEmailPutBackToOriginQueue
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailPutBackToOriginQueueKey, "Ctrl+Shift+B"));
            }
        }

        public const string ShortcutInteractionEmailTransferKey = "keyboard.shortcut.interaction.email.transfer";
        public KeyGesture ShortcutInteractionEmailTransfer
        {
            get
            {
                // Shortcuts with no built-in binding pass an empty string. What they then return
                // depends on how Utils.ConvertKeyGesture handles empty text.
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailTransferKey, ""));
            }
        }

        public const string ShortcutInteractionEmailPrintKey = "keyboard.shortcut.interaction.email.print";
        public KeyGesture ShortcutInteractionEmailPrint
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailPrintKey, ""));
            }
        }

        public const string ShortcutInteractionEmailSendKey = "keyboard.shortcut.interaction.email.send";
        public KeyGesture ShortcutInteractionEmailSend
        {
            get
            {
                // Default "Ctrl+Return".
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailSendKey, "Ctrl+Return"));
            }
        }

        public const string ShortcutInteractionEmailInterimSendKey = "keyboard.shortcut.interaction.email.interim-send";
        public KeyGesture ShortcutInteractionEmailInterimSend
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailInterimSendKey, ""));
            }
        }

        public const string ShortcutInteractionEmailAddAttachmentsKey = "keyboard.shortcut.interaction.email.add-attachments";
        public KeyGesture ShortcutInteractionEmailAddAttachments
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailAddAttachmentsKey, ""));
            }
        }

        public const string ShortcutInteractionChatAddAttachmentsKey = "keyboard.shortcut.interaction.chat.add-attachments";
        public KeyGesture ShortcutInteractionChatAddAttachments
        {
            get
            {
                // This chat shortcut sits among the email ones but reads a chat key.
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionChatAddAttachmentsKey, ""));
            }
        }

        public const string ShortcutInteractionEmailDeleteKey = "keyboard.shortcut.interaction.email.delete";
        public KeyGesture ShortcutInteractionEmailDelete
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailDeleteKey, ""));
            }
        }

        public const string ShortcutInteractionEmailInLineForwardKey = "keyboard.shortcut.interaction.email.inline-forward";
        public KeyGesture ShortcutInteractionEmailInLineForward
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailInLineForwardKey, ""));
            }
        }

        public const string ShortcutInteractionEmailForwardKey = "keyboard.shortcut.interaction.email.forward";
        public KeyGesture ShortcutInteractionEmailForward
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailForwardKey, ""));
            }
        }
        public const string ShortcutInteractionEmailCompleteForwardKey = "keyboard.shortcut.interaction.email.completeforward";
        public KeyGesture ShortcutInteractionEmailCompleteForward
        {
            get
            {
                // The complete-forward and cancel-forward keys are written without a hyphen,
                // unlike "inline-forward".
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailCompleteForwardKey, ""));
            }
        }
        public const string ShortcutInteractionEmailCancelForwardKey = "keyboard.shortcut.interaction.email.cancelforward";
        public KeyGesture ShortcutInteractionEmailCancelForward
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionEmailCancelForwardKey, ""));
            }
        }

       
        
        public const string ShortcutInteractionChatEndKey = "keyboard.shortcut.interaction.chat.end";
        public KeyGesture ShortcutInteractionChatEnd
        {
            get
            {
                // The chat, SMS and work item shortcuts all default to empty text.
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionChatEndKey, ""));
            }
        }

        public const string ShortcutInteractionChatTransferKey = "keyboard.shortcut.interaction.chat.transfer";
        public KeyGesture ShortcutInteractionChatTransfer
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionChatTransferKey, ""));
            }
        }

        public const string ShortcutInteractionChatConferenceKey = "keyboard.shortcut.interaction.chat.conference";
        public KeyGesture ShortcutInteractionChatConference
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionChatConferenceKey, ""));
            }
        }



        
        public const string ShortcutInteractionSmsDeleteKey = "keyboard.shortcut.interaction.sms.delete";
        public KeyGesture ShortcutInteractionSmsDelete
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionSmsDeleteKey, ""));
            }
        }

        public const string ShortcutInteractionSmsTransferKey = "keyboard.shortcut.interaction.sms.transfer";
        public KeyGesture ShortcutInteractionSmsTransfer
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionSmsTransferKey, ""));
            }
        }



        public const string ShortcutInteractionWorkItemTransferKey = "keyboard.shortcut.interaction.workitem.transfer";
        public KeyGesture ShortcutInteractionWorkItemTransfer
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionWorkItemTransferKey, ""));
            }
        }

        public const string ShortcutInteractionWorkItemMoveToWorkbinKey = "keyboard.shortcut.interaction.workitem.move-to-workbin";
        public KeyGesture ShortcutInteractionWorkItemMoveToWorkbin
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionWorkItemMoveToWorkbinKey, ""));
            }
        }

        public const string ShortcutInteractionWorkItemPutBackToOriginQueueKey = "keyboard.shortcut.interaction.workitem.put-back-to-origin-queue";
        public KeyGesture ShortcutInteractionWorkItemPutBackToOriginQueue
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionWorkItemPutBackToOriginQueueKey, ""));
            }
        }

        #endregion

        #region   Interaction render

        /// <summary>
        /// This key starts with an upper-case "Interaction.", unlike the other keys here. mediaType
        /// fills the middle, e.g. "chat" gives
        /// "Interaction.attached-data-information.chat.is-enable".
        /// </summary>
        public const string InteractionAttachedDataInformationIsEnableKey = "Interaction.attached-data-information.{0}.is-enable";
        public bool InteractionAttachedDataInformationIsEnable(String mediaType)
        {
            // Default true, so attached-data information is enabled for any media type with no
            // option set.
            return configManager.GetValueAsBoolean(string.Format(InteractionAttachedDataInformationIsEnableKey, mediaType), true);
        }
        #endregion

        #region  Proprietary  option

        public int ChatServerAddpClientTimeout
        {
            // The local and remote addp timeouts default to 0, and the trace mode below defaults
            // to "off".
            get { return configManager.GetValueAsUInt("chatserver.addp.local-timeout", 0); }
        }

        public int ChatServerAddpRemoteTimeout
        {
            get
            {
                return configManager.GetValueAsUInt("chatserver.addp.remote-timeout", 0);
            }
        }

        public String ChatServerAddpTraceMode
        {
            get
            {
                return configManager.GetValueAsString("chatserver.addp.trace-mode", "off");
            }
        }

        public string ChatServerIpVersion
        {
            get
            {
                string version = configManager.GetValueAsString("chatserver.ip-version", "auto");
                // Trimmed and lower-cased before the comparison, so surrounding spaces and capital
                // letters in the option do not matter.
                version = version.ToLowerInvariant().Trim();
                // Only the two CoreOptions constants pass through. Every other value, including a
                // misspelling, returns "auto".
                if (CoreOptions.IpVersion6_4 == version)
                {
                    return CoreOptions.IpVersion6_4;
                }
                else if (CoreOptions.IpVersion4_6 == version)
                {
                    return CoreOptions.IpVersion4_6;
                }
                else
                {
                    return "auto";
                }
            }
        }

        #endregion


        #region   eServices request

        public int EservicesSessionRestoreTimeout()
        {
            // A method rather than a property, unlike its neighbours. Read as unsigned, with 0 as
            // the default.
            return configManager.GetValueAsUInt("eservices.session-restore-timeout", 0);
        }

        public string[] EservicesSessionRestoreMediaType
        {
            get
            {
                // The default list covers "chat", "email" and "sms".
                return configManager.GetValueAsStringArray("eservices.session-restore-mediatype", new string[] { "chat", "email", "sms" });
            }
        }

        public int EservicesRequestSessionRestoreTimeout
        {
            // Default 20000, read as unsigned and returned as int.
            get { return configManager.GetValueAsUInt("eservices.request.session-restore-timeout", 20000); }
        }


        #endregion

    }
}
