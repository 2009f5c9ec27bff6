/*
 * Exposes the callback module's settings as typed properties over the inherited configManager.
 * Each getter queries the config every time it is read and falls back to a coded default when the
 * key is unset. A process-wide instance lives in Default, set by CreateInstance.
 * GetContextualInstance instead builds a fresh instance over an interaction's
 * ContextualConfigManager, so per-interaction settings can differ from the global ones. Option
 * keys and the names of the callback information fields are public constants, so other code can
 * use the same strings.
 */
using System;
using System.Windows.Input;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.Callback
{
    /// <summary>
    /// Callback option manager
    /// </summary>
    public class CallbackOptions : Options
    {
        /// <summary>
        /// Default display format for Callback
        /// </summary>
        public const string DefaultFormatInteractionCallback = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";

        // Setting Attribute Key
        private const string WebCallbackRingingBell = "WebCallbackRingingBell";

        // Callback information
        public const string callbackInformation_Subject = "Subject";
        /// <summary>
        /// Field names that CallbackInformationContent can list; they identify which callback
        /// details are displayed.
        /// </summary>
        public const string callbackInformation_PhoneNumber = "PhoneNumber";
        public const string callbackInformation_Type = "Type";
        public const string callbackInformation_ScheduledDate = "ScheduledDate";
        public const string callbackInformation_ContactTime = "ContactTime";
        public const string callbackInformation_LocalTime = "LocalTime";
        public const string callbackInformation_FormerAttempts = "FormerAttempts";
        public const string callbackInformation_Result = "Result";

        /// <summary>
        /// Config key read by CallbackInformationContent; its value is expected to be a list of the
        /// field names above.
        /// </summary>
        public static readonly string CallbackInformationContentKey = "webcallback.callback-information.content";
        /// <summary>
        /// Lists all eight field names, while the default in CallbackInformationContent holds only
        /// seven and leaves out Result.
        /// </summary>
        public static string[] AllPossibleCallbackInformationToDisplay = new string[]
        {
            callbackInformation_Subject,
            callbackInformation_PhoneNumber,
            callbackInformation_Type,
            callbackInformation_ScheduledDate,
            callbackInformation_ContactTime,
            callbackInformation_LocalTime,
            callbackInformation_FormerAttempts,
            callbackInformation_Result,
        };

        // Handling Capabilities
        public const string CallbackCompleteQueueKey = "webcallback.complete-queue";
        /// <summary>
        /// The keys for the three queue options; each matching getter returns null when its key is
        /// not set.
        /// </summary>
        public const string CallbackRescheduleQueueKey = "webcallback.reschedule-queue"; 
        public const string CallbackParkQueueKey = "webcallback.park-queue";

        /// <summary>
        /// These two key strings also appear literally in CallbackModule.RegisterCommands when the
        /// key bindings are registered.
        /// </summary>
        public const string ShortcutInteractionCallbackCallContactKey = "keyboard.shortcut.interaction.webcallback.call-contact";
        public const string ShortcutInteractionCallbackMarkDoneKey = "keyboard.shortcut.interaction.webcallback.mark-done";

        /// <summary>
        /// Stays null until CreateInstance runs, and only this class can assign it.
        /// </summary>
        public static CallbackOptions Default { get; private set; }

        private const string LoginEmailAutoNotReadyReason = "login.webcallback.auto-not-ready-reason";

        /// <summary>
        /// Private, so instances come only from CreateInstance or CreateNewInstance.
        /// </summary>
        private CallbackOptions(IConfigManager configManager)
            : base(configManager)
        {
        }

        /// <summary>
        /// Creates new instance
        /// </summary>
        public static void CreateInstance(IConfigManager theConfigManager)
        {
            // Each call replaces Default with a new instance, so code holding the earlier instance
            // keeps reading through the earlier config manager.
            Default = new CallbackOptions(theConfigManager);
        }

        /// <summary>
        /// Creates new instance
        /// </summary>
        public static CallbackOptions CreateNewInstance(IConfigManager theConfigManager)
        {
            // Returns a separate instance and leaves Default unchanged.
            return new CallbackOptions(theConfigManager);
        }

        public static CallbackOptions GetContextualInstance(Core.Model.Interactions.IInteraction interaction)
        {
            // With a null interaction the result is Default, which is still null if CreateInstance
            // has not run.
            CallbackOptions options = Default;

            if (interaction != null)
            {
                // A new instance is built on every call with a non-null interaction; results are
                // not cached per interaction.
                options = CreateNewInstance(interaction.ContextualConfigManager);
            }

            return options;
        }

        /// <summary>
        /// Gets attribute key
        /// </summary>
        public string FormatInteractionCallback
        {
            get
            {
                // Returns the config key for the display format, not a format;
                // DefaultFormatInteractionCallback holds the format text.
                return "display-format.interaction-callback-name";
            }
        }

        /// <summary>
        /// Should Web Callback interaction be automatically answered on its creation for agent?
        /// </summary>
        public bool CallbackAutoAnswer
        {
            get
            {
                // False when the key is unset.
                return configManager.GetValueAsBoolean("webcallback.auto-answer", false);
            }
        }

        /// <summary>
        /// Should Web Callback interaction be automatically dial ?
        /// </summary>
        public bool CallbackAutoDial
        {
            get
            {
                // False when the key is unset.
                return configManager.GetValueAsBoolean("webcallback.auto-dial", false);
            }
        }

        /// <summary>
        /// Gets the callback information frame color: SolidColorBrush.
        /// </summary>
        public SolidColorBrush CallbackInformationFrameColor
        {
            get
            {
                // If the option is unset, the config manager is given this ARGB hex string as the
                // fallback colour.
                return configManager.GetValueAsSolidColorBrush(CallbackInformationFrameColorOptionId, "#FF17849D");
            }
        }

        /// <summary>
        /// Keeps the key in one place so the frame colour getter and any caller that needs the
        /// option id use the same string.
        /// </summary>
        public string CallbackInformationFrameColorOptionId
        {
            get
            {
                return "webcallback.callback-information.frame-color";
            }
        }

        /// <summary>
        /// Gets the callback information header foreground color: SolidColorBrush.
        /// </summary>
        public SolidColorBrush CallbackInformationHeaderForegroundColor
        {
            get
            {
                // The fallback colour is used when the header foreground option is unset.
                return configManager.GetValueAsSolidColorBrush(CallbackInformationHeaderForegroundColorOptionId, "#FFFFFFFF");
            }
        }

        public string CallbackInformationHeaderForegroundColorOptionId
        {
            get
            {
                return "webcallback.callback-information.header-foreground-color";
            }
        }

        /// <summary>
        /// Gets attribute key: string[]
        /// </summary>
        public string[] CallbackInformationContent
        {
            get
            {
                // A new default array is built on each read, with seven names and no Result.
                return configManager.GetValueAsStringArray(CallbackInformationContentKey, new string[]
                {
                    callbackInformation_Subject,
                    callbackInformation_PhoneNumber,
                    callbackInformation_Type,
                    callbackInformation_ScheduledDate,
                    callbackInformation_ContactTime,
                    callbackInformation_LocalTime,
                    callbackInformation_FormerAttempts,
                });
            }
        }


        /// <summary>
        /// Gets the Callback Complete Queue
        /// </summary>
        public string CallbackCompleteQueue
        {
            get
            {
                // Null when the key is unset, so callers must handle a missing complete queue.
                return configManager.GetValueAsString(CallbackCompleteQueueKey, null);
            }
        }

        /// <summary>
        /// Gets the Callback Reschedule Queue
        /// </summary>
        public string CallbackRescheduleQueue
        {
            get
            {
                // Null when the key is unset.
                return configManager.GetValueAsString(CallbackRescheduleQueueKey, null);
            }
        }

        /// <summary>
        /// Gets the Callback Park Queue. Gets defaultValue if section doesn't exist
        /// </summary>
        public string CallbackParkQueue
        {
            get
            {
                // Null when the key is unset, even though the summary above mentions a default
                // value.
                return configManager.GetValueAsString(CallbackParkQueueKey, null);
            }
        }

        /// <summary>
        /// Gets the shortcut for calling customer.
        /// </summary>
        public KeyGesture ShortcutInteractionCallbackCallContact
        {
            get
            {
                // An unset key is passed to ConvertKeyGesture as an empty string.
                return WPFCommon.Utils.ConvertKeyGesture(
                    configManager.GetValueAsString(ShortcutInteractionCallbackCallContactKey, ""));
            }
        }

        /// <summary>
        /// Gets the shortcut for marking the callback as done.
        /// </summary>
        public KeyGesture ShortcutInteractionCallbackMarkDone
        {
            get
            {
                // Same conversion as the call-contact shortcut, with an empty string when the key
                // is unset.
                return WPFCommon.Utils.ConvertKeyGesture(
                    configManager.GetValueAsString(ShortcutInteractionCallbackMarkDoneKey, ""));
            }
        }

        #region Login
        /// <summary>
        /// Is Can unactivate web callback channel.
        /// </summary>
        public bool LoginWebCallbackCanUnactivateChannel
        {
            get
            {
                // False when the key is unset.
                return configManager.GetValueAsBoolean("login.webcallback.can-unactivate-channel", false);
            }
        }

        /// <summary>
        /// Is Auto ready when login.
        /// </summary>
        public bool LoginWebCallbackAutoReady
        {
            get
            {
                // False when the key is unset.
                return configManager.GetValueAsBoolean("login.webcallback.is-auto-ready", false);
            }
        }
        #endregion
    }
}
