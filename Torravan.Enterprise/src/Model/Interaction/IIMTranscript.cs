using Torravan.Enterprise.Commons;
using System.Collections.Generic;

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// An abstract entry in an Instant Messaging (IM) Interaction, representing a group of IM events (IIMEvent).
	/// </summary>
	public interface IIMTranscript : IIMEvent, IShallowCopy<IIMEvent>, IDeepCopy<IIMEvent>
	{
		/// <summary>
		/// Gets the transcript.
		/// </summary>
		/// <value>The transcript.</value>
		ICollection<IIMEvent> Transcript { get; }
	}
}
