using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite
{
    /// <summary>
    /// Plug-in for one silent-invitation submedia type, supplying the final command and its
    /// parameters.
    /// </summary>
    public interface IInteractionInternalConferenceInviteExtension
    {
        /// <summary>
        /// SubMediaType associated to this extension
        /// SubMediaType matches SubMediaType of configuration option(silent_interactions, submediatype)
        /// </summary>
        string SubMediaType { get; }

        /// <summary>
        /// Type of formattedObject associated to this extension
        /// </summary>
        Type FormattedObject { get; }

        /// <summary>
        /// Final command used by as NotifyMessage.TargetQueue
        /// Final command of silent interaction ESP
        /// </summary>
        string FinalCommand { get; }

        /// <summary>
        /// Update finalCommand parameters
        /// </summary>
        void UpdateFinalCommandParameters(IDictionary<string, object> parameters, IInteractionInternalConferenceInvite interaction);
    }
}
