using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Model.Envelope
{
	/// <summary>
	/// The reason of a chat event's context that marks an invitation the system (not an agent) sent.
	/// </summary>
	public static class EventInfoReasonType
	{
		public const ReasonTypes System = ReasonTypes.Created;
	}
}
