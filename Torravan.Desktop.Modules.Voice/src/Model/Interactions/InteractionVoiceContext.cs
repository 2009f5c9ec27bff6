/*
 * Groups a voice interaction's user data, interaction state and pending command into one mutable
 * holder.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    using Torravan.Enterprise.Model.Interaction;

    internal class InteractionVoiceContext
    {
        public IDictionary<string, object> UserData { get ; set ; }

        public InteractionStateType State { get ; set ; }

        public InteractionVoiceContextCommand Command { get; set; }
    }
}
