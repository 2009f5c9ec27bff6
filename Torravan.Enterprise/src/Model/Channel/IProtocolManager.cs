using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Protocol;
using System;
using System.Collections.Generic;

namespace Torravan.Enterprise.Model.Channel
{
	/// <summary>
	/// Registry of enterprise protocols keyed by name; the indexer, ContainsKey, Remove and both
	/// Add overloads all take that same string key.
	/// </summary>
	public interface IProtocolManager
	{
		/// <summary>
		/// Gets the <see cref="Torravan.Enterprise.Model.Protocol.IEnterpriseProtocol"/> with the specified name.
		/// </summary>
		IEnterpriseProtocol this[string name]
		{
			// Read-only indexer, so protocols can be stored only through Add, never assigned by
			// name.
			get;
		}

		/// <summary>
		/// Clears this instance.
		/// </summary>
		void Clear();

		/// <summary>
		/// Determines whether the specified key contains key.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns>
		///   <c>true</c> if the specified key contains key; otherwise, <c>false</c>.
		/// </returns>
		bool ContainsKey(string key);

		/// <summary>
		/// Removes the specified key.
		/// </summary>
		/// <param name="key">The key.</param>
		bool Remove(string key);

		/// <summary>
		/// Adds the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="mediaType">Type of the media.</param>
		/// <param name="listCommands">The list commands.</param>
		void Add(string name, MediaType mediaType, IEnumerable<IProtocolRequest> listCommands);

		/// <summary>
		/// Adds the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="protocol">The protocol.</param>
		void Add(string name, IEnterpriseProtocol protocol);

		/// <summary>
		/// Returns an enumerator rather than a collection, so callers walk the registered protocols
		/// once and cannot count or index them through this member.
		/// </summary>
		IEnumerator<IEnterpriseProtocol> List();
	}
}
