namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// An agent state the interaction server reports for a place the supervisor has it report on.
	/// </summary>
	public interface IMonitoredInfo
	{
		string AgentId { get; }
		string PlaceId { get; }
		/// <summary>The state, as the name of the server's event.</summary>
		string State { get; }
	}
}
