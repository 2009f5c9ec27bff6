/*
 * Declares the FlexChat EventType, RequestResult, UserType and TreatAs enumerations, each numbered
 * from zero in declaration order.
 */
using Torravan.Platform.WebMedia.Protocols;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat
{
	public enum EventType
	{
		Connect,
		Message,
		Abandon,
		Notice,
	}

	public enum RequestResult
	{
		Success,
		Error,
	}

	/// <summary>
	/// Type of session participant.
	/// </summary>
	public enum UserType
	{
		Client,
		Agent,
		Supervisor,
		External,
	}

	public enum TreatAs
	{
		NORMAL,
		SYSTEM,
	}
}
