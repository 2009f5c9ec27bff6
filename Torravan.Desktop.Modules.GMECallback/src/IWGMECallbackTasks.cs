/*
 * Holds five string constants and no logic. Each value is a dotted name that starts with
 * InteractionWorkspace.Callback, with a last part that matches the constant's name. The class is
 * static and its members are constants, so it keeps no state and needs no order of calls.
 */
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Windows;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Desktop.Modules.Core.Utils;

namespace Torravan.Desktop.Modules.GMECallback
{
    /// <summary>
    /// These are const strings, so their values are compiled into every caller. Changing one
    /// requires rebuilding the assemblies that use it.
    /// </summary>
    public static class IWGMECallbackTasks
    {
        #region Task Name Constants

        /// <summary>
        /// Each value holds the whole dotted name, prefix included, so a caller can use the
        /// constant as it stands.
        /// </summary>
        public const string GMECallbackCanUseTask = "InteractionWorkspace.Callback.canUse";
        public const string GMECallbackCanRejectInvitation = "InteractionWorkspace.Callback.canRejectInvitation";
        public const string GMECallbackCanRescheduleCurrentCallback = "InteractionWorkspace.Callback.canRescheduleCurrentCallback";
        public const string GMECallbackCanRescheduleOnNewNumber = "InteractionWorkspace.Callback.canRescheduleOnNewNumber";
        public const string GMECallbackCanSubmitNewCallback = "InteractionWorkspace.Callback.canSubmitNewCallback";
        #endregion
    }
}
