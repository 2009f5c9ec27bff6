using IAgent = Torravan.Desktop.Modules.Core.Model.Agents.IAgent;

namespace Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation
{
    /// <summary>
    /// A party of an active voice or IM consultation that has no configured person: it is known
    /// by its name (usually a number), from which its media are worked out.
    /// </summary>
    public class ActiveVoiceConsultation : ObjectTC
    {
        public ActiveVoiceConsultation(string id, string name, IAgent agent)
            : base(id, agent)
        {
            DisplayName = name;
        }
    }
}
