/*
 * Plain data holder that pairs a command with a keyed bag of user data and has no behavior.
 */
using System.Collections.Generic;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Services;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    public class InteractionContext
    {
        public IDictionary<string, object> UserData { get; set; }
        public InteractionContextCommand Command { get; set; }
    }
}
