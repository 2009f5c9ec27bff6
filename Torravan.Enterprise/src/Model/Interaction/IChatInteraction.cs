using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Chat;

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// A chat session of an interaction, joined on a chat server: the agent's user id there and
	/// the transcript of the session's events.
	/// </summary>
	public interface IChatInteraction : IOpenMediaInteraction
	{
		string UserId { get; }
		/// <summary>Whether the agent is in the session (joined, and the session alive).</summary>
		bool IsConnected { get; }
		DateTime SessionStartDate { get; }
		ICollection<IChatEvent> Transcript { get; }
	}
}
