using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Model.Envelope
{
	/// <summary>
	/// The reason of an SMS event's context that marks the notification of a new session.
	/// </summary>
	public static class WorkingStatusChangeSourceType
	{
		public const ReasonTypes Notification = ReasonTypes.Created;
	}
}
