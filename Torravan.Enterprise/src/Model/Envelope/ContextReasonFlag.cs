using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Model.Envelope
{
	/// <summary>
	/// The reason of an interaction event's context that marks an interaction new to the desktop.
	/// </summary>
	public static class ContextReasonFlag
	{
		public const ReasonTypes New = ReasonTypes.Created;
	}
}
