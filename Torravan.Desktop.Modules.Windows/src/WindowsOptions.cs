using System;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Utils.VDI;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.WPFCommon;
using System.Collections.Generic;
using System.Linq;
using Application = System.Windows.Application;

namespace Torravan.Desktop.Modules.Windows
{
    /// <summary>
    /// WindowsOptions, realize options gets for Windows Module.
    /// </summary>
    public class WindowsOptions : Options
    {
        /// <summary>
        /// Used for opions parsing
        /// </summary>
        internal const string KeyFalse = "false";
        /// <summary>
        /// Used for opions parsing
        /// </summary>
        internal const string KeyTrue = "true";
        /// <summary>
        /// Used for opions parsing
        /// </summary>
        internal const string KeyPrompt = "prompt";
        /// <summary>
        /// Used for opions parsing
        /// </summary>
        internal const string KeyNormal = "normal";
        /// <summary>
        /// Used for opions parsing
        /// </summary>
        internal const string KeyMedium = "medium";
        /// <summary>
        /// Used for opions parsing
        /// </summary>
        internal const string KeyLarge = "large";
        /// <summary>
        /// Used for opions parsing
        /// </summary>
        internal const string KeyXLarge = "xlarge";

        /// <summary>
        /// Definition of the default value of the font size of the editor
        /// </summary>
        public const double GUIEditorFontSizeDefaultValue = 12;

        /// <summary>
        /// Definition the option name to configure WS to allow interaction window transparency on win OS 6 (XP)
        /// </summary>
        public const string InteractionWindowAllowsTransparencyOnWinOS6Key = "interactions.window.allows-transparency-on-winos6";
        /// <summary>
        /// keyboard.shortcut.action.help
        /// </summary>
        public const string ShortcutActionHelpKey = "keyboard.shortcut.action.help";

        /// <summary>
        /// keyboard.shortcut.action.test
        /// </summary>
        public const string ShortcutActionTestKey = "keyboard.shortcut.action.test";

        /// <summary>
        /// keyboard.shortcut.state.logout
        /// </summary>
        public const string ShortcutStateLogoutKey = "keyboard.shortcut.state.logout";

        /// <summary>
        /// keyboard.shortcut.state.ready
        /// </summary>
        public const string ShortcutStateReadyKey = "keyboard.shortcut.state.ready";
        /// <summary>
        /// keyboard.shortcut.state.not-ready
        /// </summary>
        public const string ShortcutStateNotReadyKey = "keyboard.shortcut.state.not-ready";
        /// <summary>
        /// keyboard.shortcut.state.not-ready-after-call-work
        /// </summary>
        public const string ShortcutStateNotReadyAfterCallWorkKey = "keyboard.shortcut.state.not-ready-after-call-work";

        /// <summary>
        /// keyboard.shortcut.interaction.connect
        /// </summary>
        public const string ShortcutInteractionConnectKey = "keyboard.shortcut.interaction.connect";
        /// <summary>
        /// keyboard.shortcut.interaction.disconnect
        /// </summary>
        public const string ShortcutInteractionDisconnectKey = "keyboard.shortcut.interaction.disconnect";
        /// <summary>
        /// keyboard.shortcut.interaction.mark-done
        /// </summary>
        public const string ShortcutInteractionMarkDoneKey = "keyboard.shortcut.interaction.mark-done";
        /// <summary>
        /// keyboard.shortcut.interaction.consult
        /// </summary>
        public const string ShortcutInteractionConsultKey = "keyboard.shortcut.interaction.consult";
        /// <summary>
        /// keyboard.shortcut.interaction.answer-call
        /// </summary>
        public const string ShortcutInteractionAnswerCallKey = "keyboard.shortcut.interaction.answer-call";

        /// <summary>
        /// keyboard.shortcut.toaster.accept
        /// </summary>
        public const string ShortcutToasterAcceptKey = "keyboard.shortcut.toaster.accept";
        /// <summary>
        /// keyboard.shortcut.toaster.decline
        /// </summary>
        public const string ShortcutToasterDeclineKey = "keyboard.shortcut.toaster.decline";

        /// <summary>
        /// keyboard.hotkey.agent-ready
        /// </summary>
        public const string HotkeyAgentReadyKey = "keyboard.hotkey.agent-ready";
        /// <summary>
        /// keyboard.hotkey.agent-not-ready
        /// </summary>
        public const string HotkeyAgentNotReadyKey = "keyboard.hotkey.agent-not-ready";
        /// <summary>
        /// keyboard.hotkey.agent-not-ready-with-reason.{0}
        /// </summary>
        public const string GetHotkeyAgentNotReadyWithReasonKey = "keyboard.hotkey.agent-not-ready-with-reason.{0}";

        /// <summary>
        /// keyboard.hotkey.toaster.accept
        /// </summary>
        public const string HotkeyToasterAcceptKey = "keyboard.hotkey.toaster.accept";
        /// <summary>
        /// keyboard.hotkey.toaster.decline
        /// </summary>
        public const string HotkeyToasterDeclineKey = "keyboard.hotkey.toaster.decline";

        /// <summary>
        /// keyboard.shortcut.broadcast.selection.mark-read
        /// </summary>
        public const string ShortcutBroadcastMarkReadKey = "keyboard.shortcut.broadcast.selection.mark-read";
        /// <summary>
        /// keyboard.shortcut.broadcast.selection.mark-unread
        /// </summary>
        public const string ShortcutBroadcastMarkUnReadKey = "keyboard.shortcut.broadcast.selection.mark-unread";
        /// <summary>
        /// keyboard.shortcut.broadcast.selection.delete
        /// </summary>
        public const string ShortcutBroadcastDeleteKey = "keyboard.shortcut.broadcast.selection.delete";

        /// <summary>
        /// Open/Close Hamburger menu option.
        /// </summary>
        public const string ShortcutOpenHamburgerKey = "keyboard.shortcut.hamburger.open";

        /// <summary>
        /// Ribbon WorkSpace Option
        /// </summary>
        public const string ApplicationLayoutMain = "main-window";
        /// <summary>
        /// Gadget WorkSpace Option
        /// </summary>
        public const string ApplicationLayoutGadget = "gadget";

        /// <summary>
        /// Definition the option name to configure disable case data in read only interaction on idle
        /// </summary>
        public const string InteractionCaseDataIsReadOnlyOnIdleKey = "interaction.case-data.is-read-only-on-idle";

        /// <summary>
        /// Definition the option value to configure top panel height
        /// </summary>
        public const double DefaultTopHeightValue = 150;

        /// <summary>
        /// Definition the option value to configure bottom panel height
        /// </summary>
        public const double DefaultBottomHeightValue = 150;

        /// <summary>
        /// This is a static cache keyed by interaction. Entries stay until RemoveContextualInstance
        /// is called for that interaction.
        /// </summary>
        private static readonly Dictionary<IInteraction, WindowsOptions> dictionaryWindowsOptionsByInteraction =
            new Dictionary<IInteraction, WindowsOptions>();

        /// <summary>
        /// Option name of the globally enabled agent status actions
        /// </summary>
        public static readonly string AgentStatusEnabledActionsGlobal;

        /// <summary>
        /// Default available layouts
        /// </summary>
        public static readonly string[] ApplicationAvailableLayoutsDefault;

        private string FloatingWidthFormat = "floating.{0}.width";

        /// <summary>
        /// Format for the text of title of interactions window toaster.
        /// </summary>
        public String ToasterWindowTitleDefaultOptionFormat =
            "($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$) - $Window.Title$";

        private ITerminalServerHelper terminalServerHelper;

        private IThemeManager themeManager;

        private WindowsOptions()
        {
        }

        /// <summary>
        /// Static constructor.
        /// </summary>
        static WindowsOptions()
        {
            // The value is assigned in the static constructor. The layout default below depends on
            // ApplicationLayoutMain, which is a constant, so the order here does not matter for
            // it.
            AgentStatusEnabledActionsGlobal = "agent-status.enabled-actions-global";

            ApplicationAvailableLayoutsDefault = new[] { ApplicationLayoutMain };

            // The default instance is built without a config manager. CreateInstance replaces it
            // once configuration is available.
            Default = new WindowsOptions();
        }

        public static WindowsOptions Default { get; private set; }

        private WindowsOptions(IConfigManager configManager)
            : base(configManager)
        {
        }

        /// <summary>
        /// Create a new instance of WindowsOptions static
        /// </summary>
        /// <param name="theConfigManager">IConfigManager to create WindowsOptions</param>
        public static void CreateInstance(IConfigManager theConfigManager)
        {
            // This replaces the shared default. Instances already returned to callers, and
            // contextual instances, are not affected.
            Default = new WindowsOptions(theConfigManager);
        }

        /// <summary>
        /// This returns a separate instance that is not cached and does not replace Default.
        /// </summary>
        public static WindowsOptions CreateNewInstance(IConfigManager theConfigManager)
        {
            return new WindowsOptions(theConfigManager);
        }

        /// <summary>
        /// Get a instance of WindowsOptions with contextual dictionaries
        /// </summary>
        /// <param name="interaction">Interaction associated to the options</param>
        /// <returns>A WindowsOptions object with contextual dictionaries</returns>
        public static WindowsOptions GetContextualInstance(IInteraction interaction)
        {
            // Case of light impl - no contextual WindowsOptions
            WindowsOptions returnValue = Default;
            // Each interaction gets one instance, built over its own contextual config manager and
            // reused on every later call. A null interaction gets the shared default instance.
            if (interaction != null)
            {
                // The instance is created and added only when the lookup misses, so repeated calls
                // for the same interaction return the same object.
                if (!dictionaryWindowsOptionsByInteraction.TryGetValue(interaction, out returnValue))
                {
                    // The assignment inside the argument both stores the new instance and makes it
                    // the return value.
                    dictionaryWindowsOptionsByInteraction.Add(interaction,
                        returnValue = CreateNewInstance(interaction.ContextualConfigManager));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Remove a WindowsOptions instance corresponding to a specific interaction and return it
        /// </summary>
        /// <param name="interaction">Interaction associated with the option to remove</param>
        /// <returns>The removed WindowsOptions instance</returns>
        public static WindowsOptions RemoveContextualInstance(IInteraction interaction)
        {
            // Case of light impl - no contextual WindowsOptions
            WindowsOptions returnValue = Default;
            // When the interaction was never registered, TryGetValue sets returnValue to null, so
            // the caller gets null rather than the default instance.
            if (dictionaryWindowsOptionsByInteraction.TryGetValue(interaction, out returnValue))
            {
                // After removal, a later GetContextualInstance call for the same interaction
                // builds a fresh instance from its contextual config manager.
                dictionaryWindowsOptionsByInteraction.Remove(interaction);
            }

            return returnValue;
        }

        #region Application

        /// <summary>
        /// Gets or sets a value indicating whether login.isenable-connections-parameters
        /// </summary>
        /// <value>
        /// return true  if login.isenable-connections-parameters
        /// return false  if NOT login.isenable-connections-parameters
        /// </value>
        public bool LoginConnectionsParametersIsEnable
        {
            get
            {
                return configManager.GetValueAsBoolean("login.connections.parameters.isenable", false);
            }
        }

        /// <summary>
        /// Gets the kerberos service principal name
        /// </summary>
        public string LoginKerberosSPN
        {
            get
            {
                return configManager.GetValueAsString("login.kerberos.service-principal-name", "");
            }
        }

        /// <summary>
        /// Gets or sets the url in login.
        /// </summary>
        /// <value>The url in login.</value>
        public string LoginURL
        {
            get
            {
                // When connection parameters are disabled, the URL comes only from the application
                // settings layer, bypassing values held in other layers of the chain. The full
                // chain is used only if that layer is absent.
                if (!LoginConnectionsParametersIsEnable)
                {
                    var dict = configManager.DictionaryChain.FirstOrDefault(dct => dct.Name == "ConfigAppSettings");
                    if (dict != null)
                    {
                        return dict["login.url"] as string;
                    }
                }
                // When connection parameters are enabled, the normal layered lookup is used. The
                // value written by the setter is then visible if the local user layer takes part
                // in that lookup.
                return base["login.url"] as string;
            }
            set
            {
                // The URL is written only to the local user layer and saved at once. If that layer
                // is absent, the setter does nothing.
                var encryptedDict = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
                if (encryptedDict != null)
                {
                    encryptedDict["login.url"] = value;
                    encryptedDict.Save();
                }
            }
        }

        /// <summary>
        /// Gets or sets login user name
        /// </summary>
        public string LoginUserName
        {
            get
            {
                var encryptedDict = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
                return encryptedDict == null ? null : encryptedDict["login.user-name"] as string;
            }
            set
            {
                var encryptedDict = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
                if (encryptedDict != null)
                {
                    // This setter, unlike the LoginURL setter, does not call Save, so the value is
                    // only persisted if something else saves the layer.
                    encryptedDict["login.user-name"] = value;
                }
            }
        }

        /// <summary>
        /// Gets login flag for store username
        /// </summary>
        public bool LoginStoreUsername
        {
            get
            {
                return configManager.GetValueAsBoolean("login.store-username", true);
            }
        }

        /// <summary>
        /// Gets or sets login user password
        /// </summary>
        public string LoginUserPassword
        {
            get
            {
                return base["login.user-password"] as string;
            }
            set
            {
                base["login.user-password"] = value;
            }
        }

        /// <summary>
        /// Get Place location identification for place definition (combine machine name with physical name and so on)
        /// </summary>
        /// <param name="locationSource">Search type for place name</param>
        /// <returns>location name (may be empty string)</returns>
        private string GetPlaceLocationIdentifier(string locationSource)
        {
            var identifier = "";
            // "standard" and any unrecognised source both give an empty identifier. An empty
            // identifier makes the place lookup fall back to the plain "login.place-name" entry.
            switch (locationSource)
            {
                case "standard":
                    identifier = "";
                    break;

                case "machine-name":
                    identifier = Environment.MachineName;
                    break;

                case "vdi":
                    // For VDI sessions, the terminal client name identifies the location. If none
                    // is found, the local machine name is used instead.
                    identifier = TheTerminalServerHelper.DiscoverClientName("auto");
                    if (string.IsNullOrEmpty(identifier))
                    {
                        identifier = Environment.MachineName;
                    }
                    break;
            }
            return identifier;
        }

        /// <summary>
        /// Get the recent place for current location
        /// </summary>
        /// <returns>Place name</returns>
        public string DiscoverRecentPlace()
        {
            // The read uses the source saved when the place was last stored, not the currently
            // configured source. This way a change of the configured source does not look under a
            // key that was never written.
            var recentPlace = GetLoginPlaceNameByLocation(GetPlaceLocationIdentifier(LocalPlaceLocationSource));

            return recentPlace;
        }

        /// <summary>
        /// Store the recent place for current location
        /// </summary>
        /// <param name="recentPlace">Place name to store</param>
        public void StoreRecentPlace(string recentPlace)
        {
            // The configured source decides the key used for writing, and it is then saved as the
            // local source so that DiscoverRecentPlace reads from the same key later.
            var placeLocationSource = PlaceLocationSource;

            // An empty configured source is treated as "standard", which stores the place under
            // the plain key.
            if (string.IsNullOrEmpty(placeLocationSource))
            {
                placeLocationSource = "standard";
            }

            SetLoginPlaceNameByLocation(GetPlaceLocationIdentifier(placeLocationSource), recentPlace);

            // This is written after the place itself, so the saved source always matches the key
            // that has just been written.
            LocalPlaceLocationSource = placeLocationSource;
        }

        /// <summary>
        /// Gets or sets login place name
        /// </summary>
        public string LoginPlaceName
        {
            get
            {
                var encryptedDict = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
                return encryptedDict == null ? null : encryptedDict["login.place-name"] as string;
            }
            set
            {
                var encryptedDict = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
                if (encryptedDict != null)
                {
                    // This is not saved here. The same applies to the other local user setters
                    // that do not call Save.
                    encryptedDict["login.place-name"] = value;
                }
            }
        }

        /// <summary>
        /// Get the recent place for given location
        /// </summary>
        /// <returns>Place name</returns>
        public string GetLoginPlaceNameByLocation(string placeLocation)
        {
            var encryptedDict = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
            if (encryptedDict != null)
            {
                // A non-empty location reads the key "login.place-name.{location}". For example, a
                // machine named WS01 reads "login.place-name.WS01".
                if (!string.IsNullOrEmpty(placeLocation))
                {
                    return encryptedDict[string.Format("login.place-name.{0}", placeLocation)] as string;
                }
                else
                {
                    // Without a location, this reads the location-independent place name.
                    return LoginPlaceName;
                }
            }
            // Returns null when the local user layer is absent, even if a place name exists in
            // another layer.
            return null;
        }

        /// <summary>
        /// Store the recent login user place name for given location
        /// </summary>
        /// <param name="placeLocation">Place location</param>
        /// <param name="place">Place name</param>
        public void SetLoginPlaceNameByLocation(string placeLocation, string place)
        {
            var encryptedDict = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
            if (encryptedDict != null)
            {
                // This mirrors GetLoginPlaceNameByLocation: the same location decides the same
                // key, so a stored place can be read back.
                if (!string.IsNullOrEmpty(placeLocation))
                {
                    encryptedDict[string.Format("login.place-name.{0}", placeLocation)] = place;
                }
                else
                {
                    LoginPlaceName = place;
                }
            }
        }

        /// <summary>
        /// Gets or sets the place location source used when the recent place was stored
        /// </summary>
        public string LocalPlaceLocationSource
        {
            get
            {
                var encryptedDict = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
                return encryptedDict == null ? null : encryptedDict["login.local-place-location-source"] as string;
            }
            set
            {
                var encryptedDict = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
                if (encryptedDict != null)
                {
                    encryptedDict["login.local-place-location-source"] = value;
                }
            }
        }

        /// <summary>
        /// Gets the configured place location source
        /// </summary>
        public string PlaceLocationSource
        {
            get
            {
                // Defaults to "standard", which means the place is stored without a location.
                return configManager.GetValueAsString("login.place-location-source", "standard");
            }
        }

        /// <summary>
        /// Gets login flag for store last place
        /// </summary>
        public bool LoginStoreRecentPlace
        {
            get
            {
                return configManager.GetValueAsBoolean("login.store-recent-place", true);
            }
        }

        /// <summary>
        /// Gets or sets login option to keep the recent place on logout
        /// </summary>
        public bool LoginKeepRecentPlace
        {
            get
            {
                return configManager.GetValueAsBoolean("login.keep-recent-place", true);
            }
            set 
            {
                var dict = configManager.DictionaryChain.FirstOrDefault(dct => dct.Name == "ConfigLocalUser");

                if (dict != null)
                {
                    // The local user layer is saved immediately. The boolean is stored as its text
                    // form, "True" or "False".
                    dict["login.keep-recent-place"] = value.ToString();
                    dict.Save();
                }
            }
        }

        /// <summary>
        /// Gets login default place
        /// </summary>
        public string LoginDefaultPlace
        {
            get
            {
                return configManager.GetValueAsString("login.default-place", "");
            }
        }

        /// <summary>
        /// Gets login flag for prompt place
        /// </summary>
        public bool PromptPlace
        {
            get
            {
                // Off by default.
                return configManager.GetValueAsBoolean("login.prompt-place", false);
            }
        }

        /// <summary>
        /// Retrieve the configured client port from the section ConfigAppSettings
        /// </summary>
        public string ClientPort
        {
            get
            {
                var dict = configManager.DictionaryChain.FirstOrDefault(dct => dct.Name == "ConfigAppSettings");
                if (dict != null)
                {
                    return dict["transport-port"] as string;
                }
                return null;
            }
        }

        /// <summary>
        /// Retrieve the configured client address from the section ConfigAppSettings
        /// </summary>
        public string ClientAddress
        {
            get
            {
                var dict = configManager.DictionaryChain.FirstOrDefault(dct => dct.Name == "ConfigAppSettings");
                if (dict != null)
                {
                    return dict["transport-address"] as string;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets login enable same agent place
        /// </summary>
        public string LoginEnableSameAgentPlace
        {
            get
            {
                var option = configManager.GetValueAsString("login.enable-same-agent-place", KeyTrue);

                // Values are matched case-insensitively and returned in lower case. Anything other
                // than false, true or prompt becomes "true".
                switch (option.ToLowerInvariant())
                {
                    case KeyFalse:
                    case KeyTrue:
                    case KeyPrompt:
                        return option.ToLowerInvariant();

                    default:
                        return KeyTrue;
                }
            }
        }

        /// <summary>
        /// Gets logout enable exit on logoff error
        /// </summary>
        public string LogoutEnableExitOnLogOffError
        {
            get
            {
                var option = configManager.GetValueAsString("logout.enable-exit-on-logoff-error", KeyTrue);

                // Values are matched case-insensitively and returned in lower case. Anything other
                // than false, true or prompt becomes "true".
                switch (option.ToLowerInvariant())
                {
                    case KeyFalse:
                    case KeyTrue:
                    case KeyPrompt:
                        return option.ToLowerInvariant();

                    default:
                        return KeyTrue;
                }
            }
        }

        /// <summary>
        /// Get and Set option of voice quick call list
        /// </summary>
        public string[] VoiceMostRecentQuickCall
        {
            get
            {
                return configManager.GetValueAsStringArray("voice-most-recent-quick-call", new string[0]);
            }
            set
            {
                // The list is stored as one comma-joined string, so an entry that contains a comma
                // is read back as two entries.
                configManager["voice-most-recent-quick-call"] = string.Join(",", value);
            }
        }

        /// <summary>
        /// Gets or sets GUI culture name
        /// </summary>
        public string GUICultureName
        {
            get
            {
                var encryptedDict = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
                return encryptedDict == null ? null : encryptedDict["gui.culture-name"] as string;
            }
            set
            {
                var encryptedDict = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
                if (encryptedDict != null)
                {
                    encryptedDict["gui.culture-name"] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets GUI theme.
        /// </summary>
        /// <value>The GUI theme.</value>
        public string GUITheme
        {
            get
            {
                var theme = configManager.GetValueAsString("gui.theme", "Default");
                // "Generic", in any letter case, is treated as the "Default" theme. Other names
                // are returned exactly as configured.
                if (String.Compare(theme, "Generic", true) == 0)
                {
                    theme = "Default";
                }
                return theme;
            }
            set
            {
                configManager["gui.theme"] = value;
            }
        }

        /// <summary>
        /// Gets the available GUI themes.
        /// </summary>
        /// <returns>String list of theme names.</returns>
        public string[] GUIThemes()
        {
            return configManager.GetValueAsStringArray("gui.themes",
                                                       new[] { "Default", "HighContrast", "Blue", "Royale", "Fancy" }
                );
        }

        /// <summary>
        /// Gets the terminal server helper
        /// </summary>
        private ITerminalServerHelper TheTerminalServerHelper
        {
            get
            {
                // The helper is resolved from the container on first use and cached. This keeps
                // construction of the options free of container access.
                if (terminalServerHelper == null)
                {
                    terminalServerHelper = ContainerAccessPoint.Container.Resolve<ITerminalServerHelper>();
                }
                return terminalServerHelper;
            }
        }

        /// <summary>
        /// Gets the theme manager
        /// </summary>
        private IThemeManager ThemeManager
        {
            get
            {
                // The theme manager is resolved lazily and then cached for this instance.
                if (themeManager == null)
                {
                   themeManager = ContainerAccessPoint.Container.Resolve<IThemeManager>();
                }
                return themeManager;
            }
        }
        /// <summary>
        /// Gets the zoom factor applicable to GUI font size only
        /// </summary>
        public double GUIFontSizeRatio
        {
            get
            {
                var magn = configManager.GetValueAsString("gui.magnification-factor", KeyNormal);
                double value = 1;

                // While the theme manager or its current theme cannot be resolved, and always for
                // the "v81" theme family, magnification is ignored and the ratio stays 1 whatever
                // the option says.
                if ((ThemeManager == null) || 
                    (ThemeManager.CurrentTheme == null) || 
                    (ThemeManager.CurrentTheme.Family == "v81"))
                    {
                    return 1;
                }

                // Named sizes map to fixed ratios: normal 1.0, medium 1.25, large 1.5, xlarge
                // 1.75. Any other text is tried as a number below.
                switch (magn.ToLowerInvariant())
                {
                    case KeyNormal:
                        return 1.0;

                    case KeyMedium:
                        return 1.25;

                    case KeyLarge:
                        return 1.5;

                    case KeyXLarge:
                        return 1.75;
                }

                try
                {
                    // This parses with the current culture, so "1,5" and "1.5" can read
                    // differently on different machines. Text that does not parse falls back to
                    // 1.0.
                    value = double.Parse(magn);
                }
                catch
                {
                    return 1.0;
                }

                // Numeric ratios of 5 or more are rejected and give 1.0. Values below 5 are passed
                // through unchanged, including zero and negative numbers.
                if (value < 5)
                {
                    return value;
                }

                return 1.0;
            }
        }

        #endregion Application

        #region Editor

        /// <summary>
        /// GUI editor zoom value.
        /// </summary>
        /// <value>
        /// The GUI editor zoom value.
        /// </value>
        public double GUIEditorZoom
        {
            get
            {
                return configManager.GetValueAsDouble("gui.editor-zoom", 100);
            }
            set
            {
                // The incoming value is a font size, not a percentage: it is stored as a whole
                // percentage of the 12-point editor default. For example, a font size of 18 gives
                // 18 / 12 * 100 = 150, and a size of 13 gives 108.33, which rounds to 108.
                int nGUIFontSizeRatio = Convert.ToInt32((value / GUIEditorFontSizeDefaultValue) * 100);
                configManager["gui.editor-zoom"] = nGUIFontSizeRatio.ToString();
            }
        }

        /// <summary>
        /// Editor font zoom range
        /// </summary>
        public string GUIEditorZoomRange
        {
            get
            {
                return configManager.GetValueAsString("gui.editor-zoom-range", "100");
            }
        }

        /// <summary>
        /// Enable the zoom on the notepad
        /// </summary>
        public bool GUINotepadZoomEnabled
        {
            get
            {
                return configManager.GetValueAsBoolean("gui.editor-zoom-in-notepad", false);
            }
        }

        #endregion // Editor

        #region Generic

        /// <summary>
        /// Gadget window
        /// </summary>
        public bool GadgetTopmost
        {
            get
            {
                return configManager.GetValueAsBoolean("gadget.topmost", false);
            }

            set
            {
                configManager["gadget.topmost"] = value.ToString();
            }
        }

        /// <summary>
        /// Gadget window
        /// </summary>
        public string GadgetWindowLocation
        {
            get
            {
                return configManager["gadget.window-location"] as string;
            }

            set
            {
                configManager["gadget.window-location"] = value;
            }
        }

        /// <summary>
        /// Gadget window
        /// </summary>
        public string GadgetWindowTitle
        {
            get
            {
                // This returns the option name of the title format, not the title itself.
                return "gadget.window-title";
            }
        }

        /// <summary>
        /// Toolbar window width
        /// </summary>
        public int ToolbarWindowMinWidth
        {
            get
            {
                return configManager.GetValueAsInt("main-window.minimum-width", 1024);
            }
        }

        /// <summary>
        /// Toolbar window
        /// </summary>
        public string ToolbarWindowLocation
        {
            get
            {
                return configManager["toolbar.window-location"] as string;
            }

            set
            {
                configManager["toolbar.window-location"] = value;
            }
        }

        /// <summary>
        /// Toolbar window
        /// </summary>
        public bool ToolbarWindowDocked
        {
            get
            {
                return configManager.GetValueAsBoolean("toolbar.window-docked", false);
            }

            set
            {
                configManager["toolbar.window-docked"] = value.ToString();
            }
        }

        /// <summary>
        /// Toolbar window
        /// </summary>
        public bool ToolbarWindowAutoHide
        {
            get
            {
                return configManager.GetValueAsBoolean("toolbar.window-autohide", false);
            }

            set
            {
                configManager["toolbar.window-autohide"] = value.ToString();
            }
        }

        /// <summary>
        /// Gets floating window width
        /// </summary>
        public int FloatingWidth
        {
            get
            {
                // The default width is 600 when the option is absent.
                return configManager.GetValueAsUInt("floating.width", 600);
            }
        }

        /// <summary>
        /// Get floating witdth from option using MediaType in option name or default value
        /// </summary>
        /// <param name="mediaType">MediaType</param>
        /// <returns>Witdth</returns>
        public int FloatingWidthByMedia(string mediaType)
        {
            // The width falls back in order: the per-media option, then the container's own
            // non-zero default width, then the generic "floating.width" option, which defaults to
            // 600.
            var containerDefaultWidth = FloatingWidth;
            try
            {
                var floatingContainer = ContainerAccessPoint.Container.Resolve<IPopupContainerExtension>(mediaType);
                // A container default width of zero means "no preference", so the generic floating
                // width is kept.
                if (floatingContainer.DefaultWidth != 0)
                {
                    containerDefaultWidth = floatingContainer.DefaultWidth;
                }
            }
            catch
            {
                containerDefaultWidth = FloatingWidth;
            }
            // The option key includes the media type. For example, "chat" reads
            // "floating.chat.width".
            return configManager.GetValueAsUInt(string.Format(FloatingWidthFormat, mediaType), containerDefaultWidth);
        }

        /// <summary>
        /// Toolbar window title
        /// </summary>
        public string ToolbarWindowTitle
        {
            get
            {
                // This is the option name of the title format, not a title.
                return "main-window.window-title";
            }
        }

        /// <summary>
        /// ToolbarWindowForceAutoHide
        /// </summary>
        public bool ToolbarWindowForceAutoHide
        {
            get
            {
                return configManager.GetValueAsBoolean("main-window.bypass-auto-hide-conditions", false);
            }
        }

        /// <summary>
        /// Channel information window title
        /// </summary>
        public string ChannelInformationWindowTitle
        {
            get
            {
                return "channel-information.window-title";
            }
        }

        /// <summary>
        /// Email Attachment Download Timeout
        /// </summary>
        //// Default is 20000.
        //// When -1, set to Timeout.Infinite in BitmapImage;
        //// When either greater then 3600, set to 3600 in BitmapImage.
        public int Emailattachmentdownloadtimeout
        {
            get
            {
                var returnValue = configManager.GetValueAsInt("email.attachment-download-timeout", 20);

                // Every negative value collapses to -1 and is returned without scaling, so callers
                // see a single sentinel rather than a negative millisecond count.
                if (returnValue <= -1)
                {
                    returnValue = -1;
                }
                else
                {
                    if (returnValue > 3600)
                    {
                        returnValue = 3600;
                    }

                    // The option is given in seconds, but callers receive milliseconds. A
                    // configured 20 returns 20000, and anything above 3600 is capped at 3600000.
                    returnValue = returnValue * 1000;
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Chat Attachment Download Timeout
        /// </summary>
        //// Default is 20000.
        //// When -1, set to Timeout.Infinite in BitmapImage;
        //// When either greater then 3600, set to 3600 in BitmapImage.
        public int Chatattachmentdownloadtimeout
        {
            get
            {
                var returnValue = configManager.GetValueAsInt("chat.attachment-download-timeout", 20);

                // Every negative value collapses to -1 and is returned without scaling, so the
                // sentinel never becomes -1000.
                if (returnValue <= -1)
                {
                    returnValue = -1;
                }
                else
                {
                    if (returnValue > 3600)
                    {
                        returnValue = 3600;
                    }

                    // The option is given in seconds, but callers receive milliseconds. A
                    // configured 20 returns 20000, and anything above 3600 is capped at 3600000.
                    returnValue = returnValue * 1000;
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Chat Attachment Split Parties
        /// </summary>
        public bool ChatattachmentdSplitParties
        {
            get
            {
                return configManager.GetValueAsBoolean("chat.attachment-split-parties", false);
            }
        }

        /// <summary>
        /// Chat Attachment Interrupt Loading
        /// </summary>
        public bool ChatattachmentdInterruptLoading
        {
            get
            {
                return configManager.GetValueAsBoolean("chat.attachment-interrupt-loading", true);
            }
        }

        #endregion Generic

        #region Gadget

        /// <summary>
        ///  SystemTrayToolTip
        /// </summary>
        public string SystemTrayToolTip
        {
            get
            {
                return "system-tray.tooltip";
            }
        }
        #endregion Gadget


        #region InternalCommunication

        /// <summary>
        /// InternalCommunication Information panel width.
        /// </summary>
        public double InternalCommunicationInformationPanelWidth
        {
            get
            {
                // The default of 0.5 is a fraction, and it is stored back in the current culture's
                // number format.
                return configManager.GetValueAsDouble("internal-communication.information-panel-width", 0.5);
            }

            set
            {
                configManager["internal-communication.information-panel-width"] = value.ToString();
            }
        }

        /// <summary>
        /// Show instant inforamtion panel.
        /// </summary>
        public bool InternalCommunicationShowInformationPanel
        {
            get
            {
                return configManager.GetValueAsBoolean("internal-communication.show-information-panel", false);
            }

            set
            {
                configManager["internal-communication.show-information-panel"] = value.ToString();
            }
        }

        #endregion // InternalCommunication

        #region Interaction

        /// <summary>
        /// InteractionWindow
        /// </summary>
        public string InteractionsWindowTitle
        {
            get
            {
                // This is the option name. InteractionsWindowTitleDefaultOptionFormat gives the
                // format used when the option is absent.
                return "interaction.window-title";
            }
        }

        /// <summary>
        /// Default format for window caption of interaction view.
        /// </summary>
        public string InteractionsWindowTitleDefaultOptionFormat
        {
            get
            {
                // The text between $ signs is a placeholder. A "|" separates alternatives, so the
                // contact name or the main party is shown.
                return "($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$) - $Interaction.Type$ - $Window.Title$";
            }
        }

        /************** Media type *******************************/
        /// <summary>
        /// SetInteractionWindowLocation
        /// </summary>
        public void SetInteractionWindowLocation(string type, string value)
        {
            // Keys are built from the interaction type. For example, "chat" stores its position
            // under "chat.window-location".
            configManager[type + ".window-location"] = value;
        }

        /// <summary>
        /// GetInteractionWindowLocation
        /// </summary>
        public string GetInteractionWindowLocation(string type)
        {
            return configManager[type + ".window-location"] as string;
        }

        /// <summary>
        /// SetInteractionWindowShowInformationPanel
        /// </summary>
        public void SetInteractionWindowShowInformationPanel(string type, bool value)
        {
            configManager[type + ".show-information-panel"] = value.ToString();
        }

        /// <summary>
        /// GetInteractionWindowShowInformationPanel
        /// </summary>
        public bool GetInteractionWindowShowInformationPanel(string type)
        {
            return configManager.GetValueAsBoolean(type + ".show-information-panel", false);
        }

        /// <summary>
        /// SetInteractionWindowLastInformationPanel
        /// </summary>
        public void SetInteractionWindowLastInformationPanel(string type, string value)
        {
            configManager[type + ".last-information-panel"] = value;
        }

        /// <summary>
        /// GetInteractionWindowLastInformationPanel
        /// </summary>
        public string GetInteractionWindowLastInformationPanel(string type)
        {
            return configManager.GetValueAsString(type + ".last-information-panel", "");
        }

        /// <summary>
        /// SetInteractionWindowInformationPanelWidth
        /// </summary>
        public void SetInteractionWindowInformationPanelWidth(string type, double value)
        {
            configManager[type + ".information-panel-width"] = value.ToString();
        }

        /// <summary>
        /// GetInteractionWindowInformationPanelWidth
        /// </summary>
        public double GetInteractionWindowInformationPanelWidth(string type)
        {
            // The width is read as a fraction with a default of 0.5. Base panel widths default to
            // 300.
            return configManager.GetValueAsDouble(type + ".information-panel-width", 0.5);
        }

        /// <summary>
        /// SetInteractionWindowBasePanelWidth
        /// </summary>
        public void SetInteractionWindowBasePanelWidth(string type, double value)
        {
            configManager[type + ".base-panel-width"] = value.ToString();
        }

        /// <summary>
        /// GetInteractionWindowBasePanelWidth
        /// </summary>
        public double GetInteractionWindowBasePanelWidth(string type)
        {
            return configManager.GetValueAsDouble(type + ".base-panel-width", 300);
        }

        /// <summary>
        /// SetInteractionDoubleProperty
        /// </summary>
        public void SetInteractionDoubleProperty(string type, string property, double value)
        {
            // A generic per-type numeric setting. The key is "{type}.{property}", and reads
            // default to 0.
            configManager[type + "." + property] = value.ToString();
        }

        /// <summary>
        /// GetInteractionDoubleProperty
        /// </summary>
        public double GetInteractionDoubleProperty(string type, string property)
        {
            return configManager.GetValueAsDouble(type + "." + property, 0);
        }

        /************** End *******************************/

        /// <summary>
        /// Gets a value indicating whether InteractionsMainWindowAllowsTransparency
        /// </summary>
        /// <value>
        /// return true InteractionsMainWindowAllowsTransparency
        /// return false NOT InteractionsMainWindowAllowsTransparency
        /// </value>
        public bool InteractionWindowAllowsTransparencyOnWinOS6
        {
            get
            {
                return configManager.GetValueAsBoolean(InteractionWindowAllowsTransparencyOnWinOS6Key, false);
            }
        }

        /// <summary>
        /// Gets a value indicating whether InteractionsMainWindowShowInTaskbar
        /// </summary>
        public bool InteractionWindowShowInTaskbar
        {
            get
            {
                return configManager.GetValueAsBoolean("interaction.window.show-in-taskbar", true);
            }
        }

        /// <summary>
        /// option for targeting intercation windows position as "window-manage"
        /// </summary>
        public bool InteractionWindowPopupTopmost
        {
            get
            {
                return configManager.GetValueAsBoolean("interaction.window.popup-topmost-z-order", true);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the case interaction panel button is shown
        /// </summary>
        public bool InteractionWindowShowCaseInteractionPanelButton
        {
            get
            {
                return configManager.GetValueAsBoolean("interaction.window.show-case-interaction-panel-button", true);
            }
        }


        #endregion Interaction

        #region Gadget MyWorkspace

        /// <summary>
        /// Gets GadgetMyWorkspace window loaction
        /// </summary>
        public string GetGadgetMyWorkspaceWindowLocation(string viewName)
        {
            // The key includes the view name, for example
            // "gadget-myworkspace-MyView.window-location".
            return configManager["gadget-myworkspace-" + viewName + ".window-location"] as string;
        }

        /// <summary>
        /// Sets GadgetMyWorkspace window loaction
        /// </summary>
        public void SetGadgetMyWorkspaceWindowLocation(string viewName, string value)
        {
            configManager["gadget-myworkspace-" + viewName + ".window-location"] = value;
        }

        /// <summary>
        /// DockableToolbarWindow
        /// </summary>
        public bool DockableToolbarWindow
        {
            get
            {
                return configManager.GetValueAsBoolean("main-window.dockable", true);
            }
        }

        /// <summary>
        /// ToolbarTopmost
        /// </summary>
        public bool ToolbarTopmost
        {
            get
            {
                return configManager.GetValueAsBoolean("main-window.topmost", false);
            }

            set
            {
                configManager["main-window.topmost"] = value.ToString();
            }
        }

        /// <summary>
        /// ToolbarShowToolbarWorksheet
        /// </summary>
        public bool ToolbarShowToolbarWorksheet
        {
            get
            {
                return configManager.GetValueAsBoolean("main-window.show-worksheet", false);
            }

            set
            {
                configManager["main-window.show-worksheet"] = value.ToString();
            }
        }

        /// <summary>
        /// ToolbarLastWorksheetView
        /// </summary>
        public string ToolbarLastWorksheetView
        {
            get
            {
                return configManager.GetValueAsString("main-window.last-worksheet-view", "MyWorkplaceContainerView");
            }

            set
            {
                configManager["main-window.last-worksheet-view"] = value;
            }
        }

        /// <summary>
        /// ToolbarHeightWithWorksheetOpened
        /// </summary>
        public int ToolbarHeightWithWorksheetOpened
        {
            get
            {
                return configManager.GetValueAsInt("main-window.height-with-worksheet-opened", 500);
            }

            set
            {
                configManager["main-window.height-with-worksheet-opened"] = value.ToString();
            }
        }

        #endregion // Gadget MyWorkspace

        #region ToastNotification

        /// <summary>
        /// ToasterWindowTitle
        /// </summary>
        public string ToasterWindowTitle
        {
            get
            {
                return "toast.window-title";
            }
        }

        #endregion ToastNotification

        #region Video

        /// <summary>
        /// VideoWindow
        /// </summary>
        public string VideoWindowLocation
        {
            get
            {
                return configManager["video.window-location"] as string;
            }

            set
            {
                configManager["video.window-location"] = value;
            }
        }

        #endregion Video

        #region AgentStateCommands

        /// <summary>
        /// Gets action codes enabled by agent state (eg ready ready-for-next not-ready away)
        /// </summary>
        public string[] AgentStateCommandMenu(string[] defaultCommands)
        {
            // The caller's defaults are returned when the option is not configured.
            return configManager.GetValueAsStringArray(AgentStatusEnabledActionsGlobal, defaultCommands);
        }

        /// <summary>
        /// Reason codes for not ready
        /// </summary>
        public string[] StateCommandMenuActionCode
        {
            get
            {
                // Null is returned when no reasons are configured, not an empty array.
                return configManager.GetValueAsStringArray("agent-status.not-ready-reasons", null);
            }
        }

        #endregion AgentStateCommands

        #region MyChannelMenu

        /// <summary>
        /// Gets action codes enabled by media type (eg phone line email chat) defined in GCTI interaction types
        /// </summary>
        public string[] MyChannelCommandMenu(string[] defaultCommands)
        {
            return configManager.GetValueAsStringArray("agent-status.enabled-actions-by-channel", defaultCommands);
        }

        #endregion MyChannelMenu

        #region Alert

        /// <summary>
        /// TimeoutAlertMessage
        /// </summary>
        public int TimeoutAlertMessage
        {
            get
            {
                // The value is in seconds.
                return configManager.GetValueAsInt("alert.timeout", 10); // Default 10 sec
            }
        }

        #endregion Alert

        #region VoiceMail

        /// <summary>
        /// Gets delivery notification type for voice mail
        /// </summary>
        public string VMNotificationType
        {
            get
            {
                // The list is parsed by Permitted below.
                return configManager.GetValueAsString("voicemail.notification-types", "personal,public");
            }
        }

        private enum PermittedBox { None, Personal, Public, Both };

        private PermittedBox Permitted
        {
            get
            {
                // The permitted boxes always come from the shared default instance, not from this
                // instance's configuration.
                string cutebox = Default.VMNotificationType.ToLower().Trim();
                // The list can be separated by spaces, tabs or commas, and case is ignored. For
                // example, "Public, personal" grants both boxes.
                string[] boxes = cutebox.Split(new[] { ' ', '\t', ',' });

                // Matching is by whole word. A list with neither word, including an empty one,
                // gives None and disables both notifications.
                if (boxes.Contains("public") && boxes.Contains("personal"))
                {
                    return PermittedBox.Both;
                }
                else if (boxes.Contains("public"))
                {
                    return PermittedBox.Public;
                }
                else if (boxes.Contains("personal"))
                {
                    return PermittedBox.Personal;
                }
                else
                {
                    return PermittedBox.None;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether to notify user of new delivered voice mail
        /// </summary>
        public bool IsPersonalBoxPermitted
        {
            get
            {
                // The option is parsed again on every read, so changes to it take effect without a
                // restart.
                var p = Permitted;
                return p == PermittedBox.Personal || p == PermittedBox.Both;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to notify user of new public voice mail
        /// </summary>
        public bool IsPublicBoxPermitted
        {
            get
            {
                var p = Permitted;
                return p == PermittedBox.Public || p == PermittedBox.Both;
            }
        }

        #endregion VoiceMail

        #region Broadcast

        /// <summary>
        /// Mark as read system messages automatically.
        /// </summary>
        public bool MarkAsReadSystemMessages
        {
            get
            {
                return configManager.GetValueAsBoolean("broadcast.system-messages-auto-mark-read", true);
            }
        }

        #endregion Broadcast

        #region Accessibility
        /// <summary>
        /// Gets a value indicating whether VisualImpairmentProfile is enabled
        /// </summary>
        public bool AccessibilityVisualImpairmentProfile
        {
            get
            {
                return configManager.GetValueAsBoolean("accessibility.visual-impairment-profile", false);
            }
        }

        /// <summary>
        ///  set VisualImpairmentProfile as enabled by default before login if allowed by option Accessibility.VisualImpairmentProfile
        /// </summary>
        public bool AccessibilityVisualImpairmentProfileBeforeLogin
        {
            get
            {
                return configManager.GetValueAsBoolean("accessibility.visual-impairment-profile-before-login", false);
            }
        }
        /// <summary>
        /// Set the behavior for the focus for Accessibility
        /// </summary>
        public bool AccessibilityFocusOnInteractionToast
        {
            get
            {
                return configManager.GetValueAsBoolean("accessibility.focus-on-interaction-toast", false);
            }
        }

        /// <summary>
        /// Set the behavior for the focus for Accessibility for the media type defined by parameter
        /// </summary>
        public bool AccessibilityMediaTypeFocusOnInteractionToast(string mediaType)
        {
            // The per-media option overrides the global one. When the media option is unset, the
            // global focus setting is used.
            return configManager.GetValueAsBoolean(string.Format("accessibility.{0}.focus-on-interaction-toast", mediaType), AccessibilityFocusOnInteractionToast);
        }

        #endregion Accessibility

        #region Keyboard

        /// <summary>
        /// Gets shortcut for action help
        /// </summary>
        public KeyGesture ShortcutActionHelp
        {
            get
            {
                // Shortcut text is turned into a gesture here. Options whose default is empty have
                // no shortcut unless one is configured.
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutActionHelpKey, "F1"));
            }
        }

        /// <summary>
        /// Gets shortcut for action test
        /// </summary>
        public KeyGesture ShortcutActionTest
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutActionTestKey, ""));
            }
        }

        /// <summary>
        /// Gets shortcut for state logout
        /// </summary>
        public KeyGesture ShortcutStateLogout
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutStateLogoutKey, "Ctrl+Alt+X"));
            }
        }

        /// <summary>
        /// Gets shortcut for state ready
        /// </summary>
        public KeyGesture ShortcutStateReady
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutStateReadyKey, "Ctrl+Alt+R"));
            }
        }

        /// <summary>
        /// Gets shortcut for state not ready
        /// </summary>
        public KeyGesture ShortcutStateNotReady
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutStateNotReadyKey, "Ctrl+Alt+N"));
            }
        }

        /// <summary>
        /// Gets shortcut for state not ready after call work
        /// </summary>
        public KeyGesture ShortcutStateNotReadyAfterCallWork
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutStateNotReadyAfterCallWorkKey, "Ctrl+Alt+Z"));
            }
        }

        /// <summary>
        /// Gets shortcut for interaction connect
        /// </summary>
        public KeyGesture ShortcutInteractionConnect
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionConnectKey, "Ctrl+M"));
            }
        }

        /// <summary>
        /// Gets shortcut for interaction disconnect
        /// </summary>
        public KeyGesture ShortcutInteractionDisconnect
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionDisconnectKey, ""));
            }
        }

        /// <summary>
        /// Gets shortcut for interaction mark done
        /// </summary>
        public KeyGesture ShortcutInteractionMarkDone
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionMarkDoneKey, "Ctrl+E"));
            }
        }

        /// <summary>
        /// Gets shortcut for interaction consult
        /// </summary>
        public KeyGesture ShortcutInteractionConsult
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionConsultKey, ""));
            }
        }

        /// <summary>
        /// Gets shortcut for interaction answer call
        /// </summary>
        public KeyGesture ShortcutInteractionAnswerCall
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionAnswerCallKey, ""));
            }
        }

        /// <summary>
        /// Gets shortcut for toaster accept
        /// </summary>
        public KeyGesture ShortcutToasterAccept
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutToasterAcceptKey, "Ctrl+G"));
            }
        }

        /// <summary>
        /// Gets shortcut for toaster decline
        /// </summary>
        public KeyGesture ShortcutToasterDecline
        {
            get
            {
                // By default, toaster decline shares Ctrl+M with interaction connect.
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutToasterDeclineKey, "Ctrl+M"));
            }
        }

        /// <summary>
        /// Gets gesture for agent ready
        /// </summary>
        public KeyGesture HotkeyAgentReady
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(HotkeyAgentReadyKey, ""));
            }
        }

        /// <summary>
        /// Gets gesture for agent not ready
        /// </summary>
        public KeyGesture HotkeyAgentNotReady
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(HotkeyAgentNotReadyKey, ""));
            }
        }

        /// <summary>
        /// Gets gesture for agent not ready with the given reason
        /// </summary>
        public KeyGesture GetHotkeyAgentNotReadyWithReason(string actionCode)
        {
            // The action code is placed into the key. For example, code "Break" reads
            // "keyboard.hotkey.agent-not-ready-with-reason.Break".
            return Utils.ConvertKeyGesture(configManager.GetValueAsString(string.Format(GetHotkeyAgentNotReadyWithReasonKey, actionCode), ""));
        }


        /// <summary>
        /// Gets the action codes that have an agent not ready with reason hotkey configured
        /// </summary>
        public string[] GetHotkeyAgentNotReadyWithReasonActionCodes()
        {
            // This must stay in step with the format of GetHotkeyAgentNotReadyWithReasonKey.
            // Everything after the prefix is returned as the action code.
            const string prefix = "keyboard.hotkey.agent-not-ready-with-reason.";

            var returnValue = new List<string>();
            foreach (var key in configManager.AllKeys)
            {
                // The comparison is culture-sensitive and case-sensitive. Keys are returned in the
                // order AllKeys yields them, and a key that ends right after the prefix gives an
                // empty action code.
                if (key.StartsWith(prefix))
                {
                    var actionCode = key.Substring(prefix.Length);
                    returnValue.Add(actionCode);
                }
            }
            return returnValue.ToArray();
        }

        /// <summary>
        /// Gets gesture for toaster accept
        /// </summary>
        public KeyGesture HotkeyToasterAccept
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(HotkeyToasterAcceptKey, ""));
            }
        }

        /// <summary>
        /// Gets gesture for toaster decline
        /// </summary>
        public KeyGesture HotkeyToasterDecline
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(HotkeyToasterDeclineKey, ""));
            }
        }

        /// <summary>
        /// Gets gesture for Broadcast mark read.
        /// </summary>
        public KeyGesture BroadcastMarkRead
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutBroadcastMarkReadKey, "Ctrl+R"));
            }
        }

        /// <summary>
        /// Gets gesture for Broadcast mark unread.
        /// </summary>
        public KeyGesture BroadcastMarkUnRead
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutBroadcastMarkUnReadKey, "Ctrl+U"));
            }
        }

        /// <summary>
        /// Gets gesture for Broadcast delete.
        /// </summary>
        public KeyGesture BroadcastDelete
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutBroadcastDeleteKey, "Delete"));
            }
        }

        /// <summary>
        /// Gets gesture for Open/Close Hamburger menu action.
        /// </summary>
        public KeyGesture ShortcutOpenHamburger
        {
            get
            {
                return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutOpenHamburgerKey, ""));
            }
        }

        #endregion Keyboard

        #region Display Format

        /// <summary>
        ///Format Caller
        /// </summary>
        public string FormatCaller
        {
            get
            {
                // This is the option name. The default format follows below.
                return "display-format.caller-name";
            }
        }

        /// <summary>
        /// Default format for caller name.
        /// </summary>
        public string FormatCallerDefaultOptionFormat
        {
            get
            {
                return "$Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$";
            }
        }

        #endregion Display Format

        #region Security

        /// <summary>
        /// Gets a value indicating whether role based access control is enabled
        /// </summary>
        public bool RBACEnabled
        {
            get
            {
                // The option stores the negation, so role based access control stays on unless it
                // is explicitly disabled.
                return !configManager.GetValueAsBoolean("security.disable-rbac", false);
            }
        }

        #endregion Security

        #region Broadcast
        /// <summary>
        /// Time in second to leave the tooltip on Mark As Read button if the selection of message did not update it
        /// </summary>
        public int BroadCastTooltipTimeout
        {
            get
            {
                // Seconds to keep the tooltip shown, defaulting to 5.
                return configManager.GetValueAsInt("broadcast.mark-read-timeout", 5);
            }
        }

        /// <summary>
        /// Get option of broadcast message inbox toaster summary
        /// </summary>
        public string[] BroadcastMessageToasterSummary(string[] defaultValues)
        {
            return configManager.GetValueAsStringArray("broadcast.toast-summary", defaultValues);
        }

        /// <summary>
        /// Get option of broadcast message inbox message content
        /// </summary>
        public string[] BroadcastMessageMessageContent(string[] defaultValues)
        {
            return configManager.GetValueAsStringArray("broadcast.message-content", defaultValues);
        }

        /// <summary>
        /// Get option of broadcast my box displayed columns
        /// </summary>
        public string[] BroadcastMessageMessageMyMessageDisplayedColumns(string[] defaultValues)
        {
            return configManager.GetValueAsStringArray("broadcast.displayed-columns", defaultValues);
        }

        /// <summary>
        /// MinimalPriority Color option name
        /// </summary>
        public string BroadcastMessageMinimalPriorytyColorOptionId
        {
            get
            {
                // This is the option id. The brush property below reads the colour stored under
                // it.
                return "broadcast.color.minimal-priority";
            }
        }

        /// <summary>
        /// MinimalPriority Color Stored in SolidColor
        /// </summary>
        public System.Windows.Media.SolidColorBrush BroadcastMessageMinimalPriorytyColor
        {
            get
            {
                // The default colour is used when the option is absent or unreadable by the config
                // manager.
                return configManager.GetValueAsSolidColorBrush(BroadcastMessageMinimalPriorytyColorOptionId, "#FFC7C7C7");
            }
        }

        /// <summary>
        /// LowPriority Color option name
        /// </summary>
        public string BroadcastMessageLowPriorytyColorOptionId
        {
            get
            {
                return "broadcast.color.low-priority";
            }
        }

        /// <summary>
        /// LowPriority Color Stored in SolidColor
        /// </summary>
        public System.Windows.Media.SolidColorBrush BroadcastMessageLowPriorytyColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush(BroadcastMessageLowPriorytyColorOptionId, "#FF7EC0C2");
            }
        }

        /// <summary>
        /// NormalPriority Color option name
        /// </summary>
        public string BroadcastMessageNormalPriorytyColorOptionId
        {
            get
            {
                return "broadcast.color.normal-priority";
            }
        }

        /// <summary>
        /// NormalPriority Color Stored in SolidColor
        /// </summary>
        public System.Windows.Media.SolidColorBrush BroadcastMessageNormalPriorytyColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush(BroadcastMessageNormalPriorytyColorOptionId, "#FFC48C88");
            }
        }

        /// <summary>
        /// HighPriority Color option name
        /// </summary>
        public string BroadcastMessageHighPriorytyColorOptionId
        {
            get
            {
                return "broadcast.color.high-priority";
            }
        }

        /// <summary>
        /// HighPriority Color Stored in SolidColor
        /// </summary>
        public System.Windows.Media.SolidColorBrush BroadcastMessageHighPriorytyColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush(BroadcastMessageHighPriorytyColorOptionId, "#FF5E99FF");
            }
        }
        /// <summary>
        /// ImportantPriority Color option name
        /// </summary>
        public string BroadcastMessageImportantPriorytyColorOptionId
        {
            get
            {
                return "broadcast.color.important-priority";
            }
        }

        /// <summary>
        /// ImportantPriority Color Stored in SolidColor
        /// </summary>
        public System.Windows.Media.SolidColorBrush BroadcastMessageImportantPriorytyColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush(BroadcastMessageImportantPriorytyColorOptionId, "#FFE81100");
            }
        }

        public int BroadcastMessagePreviewTimeout
        {
            get
            {
                // The value is read as an unsigned option, with a default of 10.
                return configManager.GetValueAsUInt("broadcast.preview-timeout", 10);
            }
        }

        #endregion // Broadcast

        #region Place name auto completion
        /// <summary>
        /// Indicate whether or not the place name auto completion is active
        /// </summary>
        public bool PerformanceGetPlaces
        {
            get
            {
                return configManager.GetValueAsBoolean("login.enable-place-completion", true);
            }
        }
        #endregion

        #region WorkSpace

        /// <summary>
        /// Gets available layouts.
        /// </summary>
        public string[] ApplicationAvailableLayouts
        {
            get
            {
                var applicationAvailableLayouts = new List<string>();
                var applicationAvailableLayoutsStringArray = configManager.GetValueAsStringArray("application.available-layouts", ApplicationAvailableLayoutsDefault);
                // When the option is missing, the default list holds only "main-window". A list
                // with neither known layout returns an empty array.
                if (applicationAvailableLayoutsStringArray != null)
                {
                    // Only "main-window" entries are copied into the result. A "gadget" entry is
                    // remembered but never returned as itself.
                    var thereIsGadget = false;
                    foreach (var theLayout in applicationAvailableLayoutsStringArray)
                    {
                        // Matching is exact and case-sensitive, and each occurrence is added, so a
                        // duplicated "main-window" entry appears twice in the result.
                        if (theLayout == ApplicationLayoutMain)
                        {
                            applicationAvailableLayouts.Add(ApplicationLayoutMain);
                        }
                        if (theLayout == ApplicationLayoutGadget)
                        {
                            thereIsGadget = true;
                        }
                    }
                    // If the configured list names the gadget layout but not the main window, the
                    // main window is still offered. This means a gadget-only configuration never
                    // yields an empty list.
                    if (applicationAvailableLayouts.Count == 0)
                    {
                        if (thereIsGadget)
                        {
                            applicationAvailableLayouts.Add(ApplicationLayoutMain);
                        }
                    }
                }
                return applicationAvailableLayouts.ToArray();
            }
        }

        /// <summary>
        /// Gets and Sets the last layout used
        /// </summary>
        public string ApplicationLastLayout
        {
            get
            {
                return configManager["application.last-layout"] as string;
            }
            set
            {
                // Calling ToString on a string stores the same text.
                configManager["application.last-layout"] = value.ToString();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the application appears in the windows taskbar(ShowInTaskBar Property of Window class)
        /// </summary>
        public bool ApplicationShowInTaskBar
        {
            get
            {
                // When the option is absent, the application is shown in the taskbar.
                return configManager.GetValueAsBoolean("application.show-in-task-bar", true);
            }
        }

        #endregion WorkSpace

        #region Language

        /// <summary>
        /// Gets a value indicating whether the application enables warm language changing
        /// </summary>
        public bool ApplicationEnableWarmLanguageChange
        {
            get
            {
                return configManager.GetValueAsBoolean("application.enable-warm-language-change", false);
            }
        }

        #endregion Language

        #region Hierarchical menu
        /// <summary>
        /// Gets a value if the user want to display the region list 
        /// </summary>
        public bool AboutViewRegionIsVisible
        {
            get
            {
                return configManager.GetValueAsBoolean("about.view-region.isvisible", false);
            }
        }

        /// <summary>
        /// Gets a value if the user want to display the log markup list 
        /// </summary>
        public bool AboutViewMarkLogIsVisible
        {
            get
            {
                return configManager.GetValueAsBoolean("about.view-region.log-markup.isvisible", false);
            }
        }

        #endregion Hierarchical menu

        #region Log file informations

        /// <summary>
        /// Gets a value if the user want to add extra internal debug information in log
        /// </summary>
        public bool SecurityEnableDebugInformation
        {
            get
            {
                return configManager.GetValueAsBoolean("security.enable-debug-information", false);
            }
        }

        #endregion Log file informations

        #region InactivityBehavior
        /// <summary>
        /// Determines whether the agent's workplace will go into a NotReady state due to inactivity.
        /// </summary>
        public bool InactivitySetAgentNotReady
        {
            get
            {
                return configManager.GetValueAsBoolean("security.inactivity-set-agent-not-ready", true);
            }
        }

        public string InactivityNotReadyReason
        {
            get
            {
                // An empty value means no reason is attached.
                return configManager.GetValueAsString("security.inactivity-not-ready-reason", "");
            }
        }
        #endregion InactivityBehavior

        #region SpellChecking

        /// <summary>
        /// Gets or sets SpellCheckerPersonnalDictionary
        /// </summary>
        public string[] SpellCheckerPersonalDictionary
        {
            get
            {
                return configManager.GetValueAsStringArray("spellchecker.personal-dictionary", new string[0]);
            }
            set
            {
                // The dictionary is stored comma-joined, so a word containing a comma would split
                // into two entries on the next read.
                configManager["spellchecker.personal-dictionary"] = string.Join(",", value);
            }
        }

        /// <summary>
        /// Gets or sets SpellCheckerCurrentDictionary
        /// </summary>
        public string SpellCheckerCurrentDictionary
        {
            get
            {
                return configManager.GetValueAsString("spellchecker.current-dictionary", string.Empty);
            }
            set
            {
                configManager["spellchecker.current-dictionary"] = value;
            }
        }

        /// <summary>
        /// Gets SpellCheckerCorporateDictionary
        /// </summary>
        public string[] SpellCheckerCorporateDictionary
        {
            get
            {
                return configManager.GetValueAsStringArray("spellchecker.corporate-dictionary", new string[0]);
            }
        }

        /// <summary>
        /// Gets Option value
        /// </summary>
        public string SpellCheckerCorporateDictionaryFile
        {
            get
            {
                return configManager.GetValueAsString("spellchecker.corporate-dictionary-file", string.Empty);
            }
        }

        /// <summary>
        /// Gets or sets SpellCheckerAutoSwitchOnAtStart
        /// </summary>
        public bool SpellCheckerAutoSwitchOnAtStart
        {
            get
            {
                return configManager.GetValueAsBoolean("spellchecker.auto-at-start", true);
            }
            set
            {
                configManager["spellchecker.auto-at-start"] = value.ToString();
            }
        }

        /// <summary>
        /// Gets a value indicating whether SpellCheck is automatic
        /// </summary>
        public bool SpellCheckerAuto
        {
            get
            {
                return configManager.GetValueAsBoolean("spellchecker.auto", true);
            }
        }

        /// <summary>
        /// Gets a value indicating whether SpellChecker prompts users at send
        /// </summary>
        public bool SpellCheckerEmailPromptOnSend
        {
            get
            {
                return configManager.GetValueAsBoolean("spellchecker.email.prompt-on-send", false);
            }
        }

        /// <summary>
        /// Gets a value indicating whether SpellChecker prompts users at send
        /// </summary>
        public bool SpellCheckerChatPromptOnSend
        {
            get
            {
                return configManager.GetValueAsBoolean("spellchecker.chat.prompt-on-send", false);
            }
        }

        /// <summary>
        /// Gets a value indicating whether SpellChecker prompts users at send
        /// </summary>
        public bool SpellCheckerSMSPromptOnSend
        {
            get
            {
                return configManager.GetValueAsBoolean("spellchecker.sms.prompt-on-send", false);
            }
        }

        /// <summary>
        /// Gets a value indicating whether SpellChecker prompts users at send
        /// </summary>
        public bool SpellCheckerIMPromptOnSend
        {
            get
            {
                return configManager.GetValueAsBoolean("spellchecker.im.prompt-on-send", false);
            }
        }
        #endregion SpellChecking

        #region Interaction Bar

        /// <summary>
        /// Gets Interaction Bar Detail ToolTip Max Height
        /// </summary>
        public double InteractionBarDetailToolTipMaxHeight
        {
            get
            {
                return configManager.GetValueAsDouble("interaction-bar.detail-tooltip.max-height", 164);
            }
        }

        /// <summary>
        /// Gets Interaction AllowsTransparency on floating container
        /// </summary>
        public bool InteractionBarAllowsFloatingTransparency
        {
            get
            {
                return configManager.GetValueAsBoolean("interaction-bar.allows-floating-transparency", true);
            }
        }

        /// <summary>
        /// Check options / window state to enable feature
        /// </summary>
        /// <param name="view">the view to check</param>
        /// <returns>true if feature enabled</returns>
        public bool InteractionBarSizeCaseViewToContent(object view)
        {
            Window window = null;
            try
            {
                window = Window.GetWindow(view as DependencyObject);
            }
            catch
            {
            }

            // The feature is off whenever the hosting window is maximized. A view that has no
            // window, or one whose window lookup throws, counts as not maximized.
            return (window == null || (window != null && window.WindowState != WindowState.Maximized))
                && configManager.GetValueAsBoolean("interaction-bar.size-case-view-to-content", false);
        }

        #endregion // Interaction Bar

        #region WebProxyBehavior
        /// <summary>
        /// Gets a value of the address of the Web Proxy Server
        /// </summary>
        public string WebProxyAddress
        {
            get
            {
                return configManager.GetValueAsString("webproxy.address", "");
            }
        }

        /// <summary>
        /// Gets a value of the username of the Web Proxy Server
        /// </summary>
        public string WebProxyUsername
        {
            get
            {
                return configManager.GetValueAsString("webproxy.username", "");
            }
        }

        /// <summary>
        /// Gets a value of the password of the Web Proxy Server
        /// </summary>
        public string WebProxyPassword
        {
            get
            {
                return configManager.GetValueAsString("webproxy.password", "");
            }
        }
        #endregion WebProxyBehavior

        #region CaseData

        /// <summary>
        /// Gets the separator char to use for display and parse float attributes in case data
        /// </summary>
        public string CaseDataFloatSeparator
        {
            get
            {
                // An empty separator means no separator is configured here.
                return configManager.GetValueAsString("case-data.float-separator", "");
            }
        }

        /// <summary>
        /// Gets a value indicating whether read only mode of interaction case data in on idle state.
        /// </summary>
        public bool InteractionCaseDataIsReadOnlyOnIdle
        {
            get
            {
                // Case data is read-only on idle unless this is explicitly turned off.
                return configManager.GetValueAsBoolean(InteractionCaseDataIsReadOnlyOnIdleKey, true);
            }
        }
        #endregion CaseData

        #region WorkbinsBottomHistoryMultiPanelSplitter

        /// <summary>
        /// Workbins details panel height resizable
        /// </summary>
        public double WorkbinsDetailsPanelHeight
        {
            get
            {
                return configManager.GetValueAsDouble("workbins.details-panel-height", DefaultTopHeightValue);
            }
            set
            {
                configManager["workbins.details-panel-height"] = value.ToString();
            }
        }

        /// <summary>
        /// SRL list panel height resizable
        /// </summary>
        public double SRLListPanelHeight
        {
            // The list and details heights default to 0.6 and 0.3, which suggests proportions
            // rather than pixels, unlike the 150 default used for the workbins panel.
            get { return configManager.GetValueAsDouble("SRL.list-panel-height", 0.6); }
            set { configManager["SRL.list-panel-height"] = value.ToString(); }
        }

        /// <summary>
        /// SRL details panel height resizable
        /// </summary>
        public double SRLDetailsPanelHeight
        {
            get { return configManager.GetValueAsDouble("SRL.details-panel-height", 0.3); }
            set { configManager["SRL.details-panel-height"] = value.ToString(); }
        }

        /// <summary>
        /// Interaction Top panel height resizable
        /// </summary>
        public double InteractionBodyTopPanelHeight
        {
            get
            {
                return configManager.GetValueAsDouble("interaction.top-panel-height", DefaultTopHeightValue);
            }
            set
            {
                configManager["interaction.top-panel-height"] = value.ToString();
            }
        }

        /// <summary>
        /// Interaction Bottom panel height resizable
        /// </summary>
        public double InteractionBodyBottomPanelHeight
        {
            get
            {
                return configManager.GetValueAsDouble("interaction.bottom-panel-height", DefaultBottomHeightValue);
            }
            set
            {
                configManager["interaction.bottom-panel-height"] = value.ToString();
            }
        }

        /// <summary>
        /// History list panel height resizable
        /// </summary>
        public double HistoryListPanelHeight
        {
            get
            {
                return configManager.GetValueAsDouble("history.list-panel-height", 0.7);
            }
            set
            {
                configManager["history.list-panel-height"] = value.ToString();
            }
        }

        /// <summary>
        /// History details panel height resizable
        /// </summary>
        public double HistoryDetailsPanelHeight
        {
            get
            {
                return configManager.GetValueAsDouble("history.details-panel-height", 0.3);
            }
            set
            {
                configManager["history.details-panel-height"] = value.ToString();
            }
        }

        /// <summary>
        /// Visibility of the history details panel
        /// </summary>
        public string HistoryVisibilityDetailsPanel
        {
            get
            {
                return configManager["history.visibility-details-panel"] as string;
            }
            set
            {
                // The visibility is stored as its text form and read back as a raw string.
                configManager["history.visibility-details-panel"] = value.ToString();
            }
        }
        #endregion // WorkbinsBottomHistoryMultiPanelSplitter

        #region PrintingOption

        /// <summary>
        /// Gets margins string
        /// </summary>
        public string PrintingMargins
        {
            get
            {
                // This is four comma-separated margins with a default of 0.5 each. Parsing is left
                // to the caller.
                return configManager.GetValueAsString("printing.margins", "0.5,0.5,0.5,0.5");
            }
            set
            {
                configManager["printing.margins"] = value;
            }
        }

        /// <summary>
        /// Gets orientation string
        /// </summary>
        public string PrintingOrientation
        {
            get
            {
                return configManager.GetValueAsString("printing.orientation", "Landscape");
            }
            set
            {
                configManager["printing.orientation"] = value;
            }
        }

        /// <summary>
        /// Gets ShowPageNumber string
        /// </summary>
        public bool PrintingShowPageNumber
        {
            get
            {
                return configManager.GetValueAsBoolean("printing.show-page-number", true);
            }
            set
            {
                configManager["printing.show-page-number"] = value.ToString();
            }
        }

        /// <summary>
        /// Gets print preview window height value
        /// </summary>
        public double PrintingPrintPreviewHeight
        {
            get
            {
                return configManager.GetValueAsDouble("printing.print-preview-height", 600.0);
            }
            set
            {
                configManager["printing.print-preview-height"] = value.ToString();
            }
        }

        /// <summary>
        /// Gets printer preview window width value
        /// </summary>
        public double PrintingPrintPreviewWidth
        {
            get
            {
                return configManager.GetValueAsDouble("printing.print-preview-width", 800.0);
            }

            set
            {
                configManager["printing.print-preview-width"] = value.ToString();
            }
        }

        /// <summary>
        /// Gets print preview window state
        /// </summary>
        public string PrintingPrintPreviewWindowState
        {
            get
            {
                return configManager.GetValueAsString("printing.print-preview-window-state", "Normal");
            }
            set
            {
                configManager["printing.print-preview-window-state"] = value;
            }
        }

        /// <summary>
        /// Gets permission to use print preview
        /// </summary>
        public bool PrintingUsePrintPreview
        {
            get
            {
                return configManager.GetValueAsBoolean("printing.use-print-preview", true);
            }
        }
        #endregion // PrintingOption

        #region ViewFreeMenu
        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' toolbar ribbon tab 'WORKPLACE' region
        /// </summary>
        public string ViewsToolbarWorkplaceRegionOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' toolbar ribbon tab 'WORKPLACE' region to activate
        /// </summary>
        public string ViewsToolbarWorkplaceRegionActivateOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'CASE' view 'INTERACTION DETAILS' region
        /// </summary>
        public string ViewsInteractionDetailsRegionOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'CASE' view 'INTERACTION DETAILS' region to activate
        /// </summary>
        public string ViewsInteractionDetailsRegionActivateOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'CASE' view 'CONTACT' region
        /// </summary>
        public string ViewsCaseContactRegionOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'CASE' view 'CONTACT' region to activate
        /// </summary>
        public string ViewsCaseContactRegionActivateOrder { get; set; }

        /// <summary>
        /// Gets the minimum height of the 'INTERACTION DETAILS' region in 'VIEWS' 'CASE' view
        /// </summary>
        public double ViewsInteractionDetailsRegionMinHeight
        {
            get
            {
                return configManager.GetValueAsDouble("views.InteractionDetailsRegion.min-height", 150);
            }
        }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'CONTACT' view 'HISTORY-TRANSACTIONS' region
        /// </summary>
        public string ViewsContactInfoHistoryMultiRegionOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'CONTACT' view 'HISTORY-TRANSACTIONS' region to activate
        /// </summary>
        public string ViewsContactInfoHistoryMultiRegionActivateOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'CONTACT' view 'BOTTOM-HISTORY-TRANSACTIONS' region
        /// </summary>
        public string ViewsContactTabBottomHistoryMultiRegionOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'CONTACT' view 'BOTTOM-HISTORY-TRANSACTIONS' region to activate
        /// </summary>
        public string ViewsContactTabBottomHistoryMultiRegionActivateOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'WORKBINS' view 'BOTTOM-HISTORY-TRANSACTIONS' region
        /// </summary>
        public string ViewsWorkbinsTabBottomHistoryMultiRegionOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'WORKBINS' view 'BOTTOM-HISTORY-TRANSACTIONS' region to activate
        /// </summary>
        public string ViewsWorkbinsTabBottomHistoryMultiRegionActivateOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'CASE' view 'CASE VIEW SIDE BUTTONS' region
        /// </summary>
        public string ViewsCaseViewSideButtonRegionOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'CASE' view 'DISPOSITIONS' region
        /// </summary>
        public string ViewsInteractionDetailsDispositionsRegionOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'GADGET' view 'TRAY REGION'
        /// </summary>
        public string ViewsGadgetCustomTrayRegionOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'MAIN' view 'SPLIT BUTTON INFORMATION'
        /// </summary>
        public string ViewsMainSplitButtonRegionOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'TOOLBAR' view 'WORKSHEET BUTTON'
        /// </summary>
        public string ViewsToolbarWorksheetButtonRegionOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'MAIN' free menu add-in region
        /// </summary>
        public string ViewsMainFreeMenuItemsRegionOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'GADGET' free menu add-in region
        /// </summary>
        public string ViewsGadgetFreeMenuItemsRegionOrder { get; set; }

        /// <summary>
        /// Gets and sets the order of menu items in the 'VIEWS' 'HELP' free menu add-in region
        /// </summary>
        public string ViewsHelpFreeMenuItemsRegionOrder { get; set; }
        #endregion View FreeMenu

        #region Emojis
        /// <summary>
        /// Gets name of the font to be used to show emojis
        /// </summary>
        public string EmojisFontName
        {
            get
            {
                return configManager.GetValueAsString("gui.emoji-font-name", "Segoe UI");
            }
        }

        /// <summary>
        /// Gets size of the font to be used to show emojis
        /// </summary>
        public double EmojisFontSize
        {
            get
            {
                var value = configManager.GetValueAsDouble("gui.emoji-font-size", 16);
                // Sizes below 1 are treated as invalid and replaced by the default 16.
                if (value < 1)
                {
                    return 16;
                }
                return value;
            }
        }
        #endregion Emojis

        #region TextEditor
        /// <summary>
        /// Gets units used to interpret font size in text editors
        /// </summary>
        public string EditorFontSizeUnits
        {
            get
            {
                return configManager.GetValueAsString("editor.font-size-units", "point");
            }
        }

        /// <summary>
        /// Gets number of editor document elements above which complex formatting slows down the editor from the start
        /// </summary>
        public int EditorMaxDocumentElementsCountForSlowSerialization
        {
            get
            {
                // Above this element count, serialization is treated as slow from the start. The
                // default is 10000.
                return configManager.GetValueAsInt("editor.max-document-elements-count-for-slow-serialization", 10000);
            }
        }

        /// <summary>
        /// Gets number of text lines above which text parsing slows down the editor
        /// </summary>
        public int EditorMaxLinesForSlowTextParsing
        {
            get
            {
                // Above this line count, text parsing is treated as slow. The default is 1000.
                return configManager.GetValueAsInt("editor.max-lines-for-slow-text-parsing", 1000);
            }
        }

        /// <summary>
        /// Gets width to use on table columns of pivot elements in editor
        /// </summary>
        public int EditorPivotColumnWidth
        {
            get
            {
                return configManager.GetValueAsInt("editor.pivot-column-width", 100);
            }
        }

        /// <summary>
        /// Gets user agent http header to use in editor
        /// </summary>
        public string EditorUserAgentHttpHeader
        {
            get
            {
                // This header text is sent by the editor when it fetches content.
                return configManager.GetValueAsString("editor.user-agent-http-header", "Mozilla/4.0 (compatible; MSIE 7.0)");
            }
        }

        /// <summary>
        /// Gets filter used in image insertion dialog
        /// </summary>
        public string EditorInsertImageDialogFilter
        {
            get
            {
                // This is a file dialog filter of label and pattern pairs separated by "|". The
                // number of "|" separators must stay odd for the dialog to accept it.
                return configManager.GetValueAsString(
                    "editor.insert-image-dialog-filter",
                    "JPEG (*.jpe;*.jpg;*.jpeg)|*.jpe;*.jpg;*.jpeg|"
                        + "GIF (*.gif)|*.gif|"
                        + "PNG (*.png)|*.png|"
                        + "BMP (*.bmp)|*.bmp|"
                        + "ICO (*.ico)|*.ico|"
                        + "TIFF (*.tif;*.tiff)|*.tif;*.tiff");
            }
        }
        #endregion TextEditor

        #region About view button
        /// <summary>
        /// Gets a value indicating whether the size information is enabled
        /// </summary>
        public bool GeneralSizeInformationIsEnable
        {
            get
            {
                return configManager.GetValueAsBoolean("general.size-information.isenable", false);
            }
        }
        #endregion

        #region PerformanceArea

        /// <summary>
        /// Gets the number of frames per second
        /// </summary>
        public int PerformanceFps
        {
            get
            {
                // Frames per second, read as unsigned with a default of 10.
                return configManager.GetValueAsUInt("performance.fps", 10);
            }
        }

        #endregion PerformanceArea

        #region Application Help
        /// <summary>
        /// Gets option control application help site (online description of feature)
        /// </summary>
        public string ApplicationHelpSite
        {
            get
            {
                return configManager.GetValueAsString("application.wiki-help-site", "http://docs.vendor.example");
            }
        }
        /// <summary>
        /// Gets option control application help site (help redirect page)
        /// </summary>
        public string ApplicationHelpRedirectPage
        {
            get
            {
                return configManager.GetValueAsString("application.wiki-help-redirect-page", "index.php?title=Special:WorkspaceDEHelp");
            }
        }
        /// <summary>
        /// For development : Gets option to redirect application help to this page
        /// </summary>
        public string ApplicationHelpWelcomePage
        {
            get
            {
                return configManager.GetValueAsString("application.wiki-help-welcome-page", "");
            }
        }
        /// <summary>
        /// For development : Gets option to set the language to use to get help (associated with welcome page)
        /// </summary>
        public string ApplicationHelpLocale
        {
            get
            {
                return configManager.GetValueAsString("application.wiki-help-locale", "");
            }
        }
        #endregion Application Help

        #region DevelopmentOption

        /// <summary>
        /// Used to simulate a plain list of DC on touch devices
        /// Values: True; false
        /// Default Value: false
        /// </summary>
        public bool DevShowDispositionCodeAsPlainList
        {
            get
            {
                return configManager.GetValueAsBoolean("development.show-dc-as-list", false);
            }
        }

        #endregion DevelopmentOption

        #region Dispostion Code DisplayMode

        /// <summary>
        /// Gets a value indicating Dispostion Code should destplayed as TreeView or RadioButton group
        /// </summary>
        public bool IsDispostionCodeDisplayModeTree
        {
            get
            {
                var option = configManager.GetValueAsString("interaction.disposition.display-mode", "tree-view");
                // Only "radio-buttons", in any case, selects the radio button mode. Every other
                // value means tree view.
                if (option.ToLowerInvariant() == "radio-buttons")
                {
                    return false;
                }
                return true;
            }
        }

        #endregion Dispostion Code DisplayMode
    }
}
