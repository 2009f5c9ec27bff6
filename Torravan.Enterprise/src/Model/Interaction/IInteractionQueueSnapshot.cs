using System.Collections.Generic;

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// A snapshot the interaction server took of the interactions a condition selects.
	/// </summary>
	public interface IInteractionQueueSnapshot
	{
		int? SnapshotId { get; }
		int NumberOfInteraction { get; }
		/// <summary>The snapshot's interactions read last (a page of them), by id.</summary>
		IDictionary<string, IOpenMediaInteraction> Interactions { get; }
	}
}
