/*
 * Gives typed access to interaction bar configuration keys, with defaults. A static Default is
 * built from the application's config manager, and fresh instances can be built from an
 * interaction's contextual config manager. Each property reads its key from the config manager on
 * every access, so nothing is cached.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.InteractionBar {

    public class InteractionBarOptions : Options {

        public static InteractionBarOptions Default { get; private set; }

        private InteractionBarOptions(IConfigManager configManager)
            : base(configManager) {
        }

        public static void CreateInstance(IConfigManager theConfigManager) {
            InteractionBarOptions.Default = new InteractionBarOptions(theConfigManager);
        }

        public static InteractionBarOptions CreateNewInstance(IConfigManager configManager) {
            return new InteractionBarOptions(configManager);
        }

        
        /// <summary>
        /// A null interaction returns Default, which is still null if CreateInstance has not run. A
        /// non-null interaction gets a new instance on every call, built on that interaction's
        /// contextual config manager.
        /// </summary>
        public static InteractionBarOptions GetContextualInstance(IInteraction interaction) {
            var options = Default;
            if (interaction != null) {
                options = InteractionBarOptions.CreateNewInstance(interaction.ContextualConfigManager);
            }
            return options;
        }
        public bool ShowInteractionBarInGadget {
            get {
                return configManager.GetValueAsBoolean("interaction-bar.show-in-gadget", false);
            }
        }

        /// <summary>
        /// Read as an unsigned integer with a default of 400 and returned widened to double.
        /// </summary>
        public double InteractionBarMainPartyMaxWidth
        {
            get
            {
                return configManager.GetValueAsUInt("interaction-bar.main-party.max-width", 400);
            }
        }

        public int InteractionBarSectionDelay
        {
            get
            {
                // Reads the key "interaction-bar.selection-delay" with a default of 0.
                return configManager.GetValueAsUInt("interaction-bar.selection-delay", 0);
            }
        }
    }
}
