using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.ComponentModel;
using System;

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// A participant in an Instant Messaging (IM) Interaction.
	/// </summary>
	public interface IIMParty : IShallowCopy<IIMParty>, IDeepCopy<IIMParty>
	{
		/// <summary>
		/// Gets the nickname.
		/// </summary>
		/// <value>The nickname.</value>
		string Nickname { get; }

		/// <summary>
		/// Gets the visibility.
		/// </summary>
		/// <value>The visibility.</value>
		Visibility Visibility { get; }

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		PartyType Type { get; }
	}
}
