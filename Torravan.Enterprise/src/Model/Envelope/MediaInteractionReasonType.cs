using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Model.Envelope
{
	/// <summary>
	/// Reasons of a media interaction's context: the open media service marks an interaction
	/// newly brought to the agent (an invite) as created.
	/// </summary>
	public static class MediaInteractionReasonType
	{
		public const ReasonTypes UserRequest = ReasonTypes.Created;
	}
}
