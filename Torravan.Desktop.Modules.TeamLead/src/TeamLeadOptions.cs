/*
 * Exposes the team-lead shortcuts and monitoring scope as one shared options instance built from
 * the config manager. Every property reads config afresh on each access, so it returns whatever
 * the configuration holds at that moment.
 */
using System;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.TeamLead.Model;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.TeamLead
{
    /// <summary>
    /// Options for TeamLead module.
    /// This class describes available options and shortcuts for TeamLead related commands (supervision/monitoring).
    /// </summary>
    public class TeamLeadOptions : Options
    {
        /// <summary>
        /// The constructor is private, so CreateInstance is the only way to build an instance.
        /// </summary>
        private TeamLeadOptions(IConfigManager configManager) : base(configManager) {}

        /// <summary>
        /// Default stays null until CreateInstance has been called.
        /// </summary>
        public static TeamLeadOptions Default { get; private set; }

        /// <summary>
        /// Each call replaces Default with a new instance bound to the given config manager.
        /// </summary>
        public static void CreateInstance(IConfigManager oConfigManager)
        {
            Default = new TeamLeadOptions(oConfigManager);
        }

        #region Shortcuts
        /// <summary>
        /// These key constants equal the literal keys the module passes to RegisterInputBinding, so
        /// both places refer to the same config entry.
        /// </summary>
        public const string ShortcutBargeInVoiceKey = "keyboard.shortcut.teamlead.voice.bargein";
        public KeyGesture ShortcutBargeInVoice
        {
            // A missing key yields the empty string, which is then handed to
            // Utils.ConvertKeyGesture.
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutBargeInVoiceKey, "")); }
        }

        public const string ShortcutStopMonitoringVoiceKey = "keyboard.shortcut.teamlead.voice.stop-monitoring";
        public KeyGesture ShortcutStopMonitoringVoice
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutStopMonitoringVoiceKey, "")); }
        }

        public const string ShortcutBargeInChatKey = "keyboard.shortcut.teamlead.chat.bargein";
        public KeyGesture ShortcutBargeInChat
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutBargeInChatKey, "")); }
        }

        public const string ShortcutStopMonitoringChatKey = "keyboard.shortcut.teamlead.chat.stop-monitoring";
        public KeyGesture ShortcutStopMonitoringChat
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutStopMonitoringChatKey, "")); }
        }

        public const string ShortcutStopMonitoringKey = "keyboard.shortcut.teamlead.stop-monitoring";
        public KeyGesture ShortcutStopMonitoring
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutStopMonitoringKey, "")); }
        }
        #endregion

        public SupervisionScope TeamLeadMonitoringScope
        {
            get
            {
                // The configured value defaults to "call" when the key is absent.
                string scope = configManager.GetValueAsString("teamlead.monitoring-scope", "call");
                // A key that is present but empty also falls back to Call.
                if (string.IsNullOrEmpty(scope))
                {
                    return SupervisionScope.Call;
                }
                // The comparison ignores case, so "Agent" or "AGENT" gives Agent. Any other text,
                // such as "team", falls through to Call.
                if (scope.ToLowerInvariant() == "agent")
                {
                    return SupervisionScope.Agent;
                }
                return SupervisionScope.Call;
            }
        }
    }
}
