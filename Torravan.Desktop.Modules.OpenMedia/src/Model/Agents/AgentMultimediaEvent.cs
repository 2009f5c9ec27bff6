/*
 * Declares string constants: one event name for agent multimedia and three place-status names for
 * logged on, logged off and out of service.
 */
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    public abstract class AgentMultimediaEvent
    {
        public const string AgentMultimedia = "AgentMultimedia";
    }

    public abstract class ActionPlace
    {
        public const string LoggedOn = "PlaceLoggedOn";
        public const string LoggedOff = "PlaceLoggedOff";
        public const string OutOfService = "PlaceOutOfService";
    }

}
