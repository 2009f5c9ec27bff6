namespace Torravan.Desktop.Modules.TeamLead
{
    /// <summary>
    /// The names the team lead module registers its parts under.
    /// </summary>
    internal static class TeamLeadConstants
    {
        /// <summary>The action type the team lead interaction extension serves (no media of its own).</summary>
        public const string ActionType = "TeamLead";
    }
}
