using Torravan.Enterprise.Commons;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// IM interaction that keeps live events apart from the transcript, each in its own collection.
	/// </summary>
	public interface IIMInteraction : IInteraction, IShallowCopy<IInteraction>, IDeepCopy<IInteraction>, ISerializable
	{
		/// <summary>
		/// Gets the IM event.
		/// </summary>
		/// <value>The IM event.</value>
		ICollection<IIMEvent> IMEvent { get; }

		/// <summary>
		/// Gets the transcript.
		/// </summary>
		/// <value>The transcript.</value>
		ICollection<IIMEvent> Transcript { get; }
	}
}
