using System;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// An interaction of a place the supervisor has the interaction server report on, as the
	/// server's event told it.
	/// </summary>
	public interface IMonitoredInteraction
	{
		string InteractionId { get; }
		string PlaceId { get; }
		string MediaType { get; }
		/// <summary>How long the interaction had been going when the server reported it.</summary>
		TimeSpan InitialDuration { get; }
		/// <summary>When this desktop got the report.</summary>
		DateTime ReceivedDate { get; }
		KeyValueCollection UserData { get; }
		string ContactId { get; }
	}
}
