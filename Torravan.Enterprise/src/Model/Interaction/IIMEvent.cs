using Torravan.Enterprise.Commons;
using System;

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// An Instant Message event (entry).
	/// </summary>
	public interface IIMEvent : IShallowCopy<IIMEvent>, IDeepCopy<IIMEvent>
	{
		/// <summary>
		/// Gets the date.
		/// </summary>
		/// <value>The date.</value>
		DateTime Date { get; }

		/// <summary>
		/// Gets the party.
		/// </summary>
		/// <value>The party.</value>
		IIMParty Party { get; }
	}
}
