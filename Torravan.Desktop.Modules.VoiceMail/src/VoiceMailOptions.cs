/*
 * Exposes voice mail settings read through the config manager on each property access, with a
 * shared Default instance set by CreateInstance and independent ones from CreateNewInstance.
 */
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure;


namespace Torravan.Desktop.Modules.VoiceMail
{
    public class VoiceMailOptions : Options
    {
        #region Attributes

        public static VoiceMailOptions Default { get; private set; }
        #endregion
        #region Constructor

        private VoiceMailOptions(IConfigManager configManager) : base(configManager)
        {
        }

        #endregion

        #region Method

        /// <summary>
        /// Each call replaces Default, so the latest config manager wins; Default stays null until
        /// the first call.
        /// </summary>
        public static void CreateInstance(IConfigManager theConfigManager)
        {
            Default = new VoiceMailOptions(theConfigManager);
        }

        public static VoiceMailOptions CreateNewInstance(IConfigManager configManager)
        {
            return new VoiceMailOptions(configManager);
        }

        #endregion

        #region Properties
        /// <summary>
        /// The number dialed to reach the voice mail.
        /// </summary>
        public string AccessNumber
        {
            get
            {
                // The value is read on every access and not cached; when voicemail.access-number
                // is unset, the given default is returned.
                return configManager.GetValueAsString("voicemail.access-number", "");
            }
        }

        /// <summary>
        /// Allow to route the call to a person based mailbox.
        /// </summary>
        public bool AllowPersonBasedMailBox
        {
            get
            {
                // Defaults to false when voicemail.allow-mailbox-from-person is not configured.
                return configManager.GetValueAsBoolean("voicemail.allow-mailbox-from-person", false);
            }
        }
        #endregion
    }
}
