/*
 * Fills in a chat server connection configuration from the OpenMedia options tied to an
 * interaction, covering ADDP keep-alive timeouts and trace mode, and IPv6 and IP version. Both
 * public methods take an optional configuration, create one when they need it, and return it. A
 * caller can therefore pass the result of one method into the other. Without an interaction, the
 * configuration comes back as it was passed in, which may be null.
 */
namespace Torravan.Desktop.Modules.OpenMedia.OpenMediaUtils
{
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Platform.Commons.Connection.Configuration;
    using Torravan.Platform.Commons.Logging;

    using CoreOptions = Torravan.Desktop.Modules.Core.CoreOptions;

    /// <summary>
    /// Contains methods for configuring the chat server connection
    /// </summary>
    public static class ChatServerHelper
    {
        /// <summary>
        /// Configures ADDP timeouts
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="interaction">The interaction.</param>
        /// <param name="log">The log.</param>
        /// <returns></returns>
        public static KeyValueConfiguration ConfigureAddp(KeyValueConfiguration configuration, IInteraction interaction, ILogger log)
        {
            if (interaction != null)
            {
                var settings = OpenMediaOptions.CreateNewInstance(interaction.ContextualConfigManager);
                var caddpTimeout = settings.ChatServerAddpClientTimeout;
                var raddpTimeout = settings.ChatServerAddpRemoteTimeout;
                // ADDP is switched on when at least one timeout is positive. For example, a client
                // timeout of 0 and a remote timeout of 30 still enable it, with a client timeout
                // of 0. If both are zero or below, nothing is set and a null configuration stays
                // null.
                if (caddpTimeout > 0 || raddpTimeout > 0)
                {
                    if (configuration == null)
                    {
                        // A configuration is only created here, after ADDP has been found to be
                        // needed.
                        configuration = new KeyValueConfiguration(new Torravan.Platform.Commons.Collections.KeyValueCollection());
                    }

                    configuration.UseAddp = true;
                    configuration.AddpClientTimeout = caddpTimeout;
                    configuration.AddpServerTimeout = raddpTimeout;
                    // The raw setting string is kept so the log shows it next to the converted
                    // mode.
                    var trace = settings.ChatServerAddpTraceMode;
                    var addpTraceMode = ConvertTraceMode(settings.ChatServerAddpTraceMode);
                    configuration.AddpTraceMode = addpTraceMode;
                    if (log != null && log.IsInfoEnabled)
                    {
                        log.InfoFormat("[ADDP] local:{0} remote:'{1}' Mode:'{2}/{3}' {4}", caddpTimeout, raddpTimeout, addpTraceMode, trace, interaction);
                    }
                }
            }

            return configuration;
        }

        /// <summary>
        /// The match is case-sensitive. Null, empty or any other string, such as "Full", gives
        /// AddpTraceMode.None, so an unknown value turns tracing off.
        /// </summary>
        private static AddpTraceMode ConvertTraceMode(string mode)
        {
            if (!string.IsNullOrEmpty(mode))
            {
                switch (mode)
                {
                    case "off":
                        return AddpTraceMode.None;
                    case "local":
                        return AddpTraceMode.Local;
                    case "remote":
                        return AddpTraceMode.Remote;
                    case "full":
                        return AddpTraceMode.Both;
                    default:
                        return AddpTraceMode.None;
                }
            }

            return AddpTraceMode.None;
        }

        /// <summary>
        /// Configures IPv6.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="interaction">The interaction.</param>
        /// <param name="log">The log.</param>
        /// <returns></returns>
        public static KeyValueConfiguration ConfigureIpv6(KeyValueConfiguration configuration, IInteraction interaction, ILogger log)
        {
            if (interaction != null)
            {
                var settings = OpenMediaOptions.CreateNewInstance(interaction.ContextualConfigManager);
                // Unlike ConfigureAddp, a configuration is created here whenever an interaction is
                // given, because both branches below set the IP fields.
                if (configuration == null)
                {
                    configuration = new KeyValueConfiguration(new Torravan.Platform.Commons.Collections.KeyValueCollection());
                }

                // The core-wide IPv6 switch decides first. The chat server setting only chooses
                // the version when that switch is on.
                if (CoreOptions.Default.IsEnabledIPv6)
                {
                    configuration.IPv6Enabled = true;
                    // "auto" uses the core-wide IpVersion. Any other value, even empty, is passed
                    // on unchanged.
                    if (settings.ChatServerIpVersion == "auto")
                    {
                        log.InfoFormat("Use Ipv6 '{0}' {1}", CoreOptions.Default.IpVersion, interaction);
                        configuration.IPVersion = CoreOptions.Default.IpVersion;
                    }
                    else
                    {
                        log.InfoFormat("Use Ipv6 '{0}' [chatServer.ip-version] {1}", settings.ChatServerIpVersion, interaction);
                        configuration.IPVersion = settings.ChatServerIpVersion;
                    }
                }
                else
                {
                    // With IPv6 off in the core options, the version is forced to
                    // CoreOptions.IpVersion4_6, whatever the chat server setting says.
                    configuration.IPv6Enabled = false;
                    configuration.IPVersion = CoreOptions.IpVersion4_6;
                }
            }

            return configuration;
        }
    }
}
