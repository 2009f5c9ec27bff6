namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// What the chat server does with a session a party leaves: an implicit release closes it
	/// when no agent is left in it.
	/// </summary>
	public enum AfterActionMode
	{
		ImplicitRelease,
		KeepAlive,
		CloseIfNoAgents,
		ForceClose
	}
}
