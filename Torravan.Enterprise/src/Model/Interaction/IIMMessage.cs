using Torravan.Enterprise.Commons;

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// A message in an Instant Messaging (IM) Interaction.
	/// </summary>
	public interface IIMMessage : IIMEvent, IShallowCopy<IIMEvent>, IDeepCopy<IIMEvent>
	{
		/// <summary>
		/// Gets the content.
		/// </summary>
		/// <value>The content.</value>
		string Content { get; }

		/// <summary>
		/// Gets the type of the content.
		/// </summary>
		/// <value>The type of the content.</value>
		string ContentType { get; }
	}
}
