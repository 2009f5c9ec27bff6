namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// Where an interaction is in the interaction server: queued, cached, being routed or
	/// handled by an agent; Error when the server could not tell.
	/// </summary>
	public enum IxnServerInteractionState
	{
		OpenMediaIxnUnknown,
		OpenMediaIxnQueued,
		OpenMediaIxnCached,
		OpenMediaIxnRouting,
		OpenMediaIxnHandling,
		Error
	}
}
