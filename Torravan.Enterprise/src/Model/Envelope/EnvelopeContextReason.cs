using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Model.Envelope
{
	/// <summary>
	/// The reasons of an agent event's context (IPayLoadContext.Reason), by what changed: the
	/// agent's state, its channel, its do-not-disturb mode, its forward.
	/// </summary>
	public static class EnvelopeContextReason
	{
		public const ReasonTypes StatusChanged = ReasonTypes.State;
		public const ReasonTypes ConnectionRelated = ReasonTypes.Channels;
		public const ReasonTypes DnDChanged = ReasonTypes.ObjectDndMode;
		public const ReasonTypes ForwardChanged = ReasonTypes.ObjectForwardMode;
	}
}
