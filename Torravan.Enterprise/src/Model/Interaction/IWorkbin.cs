using System.Collections.Generic;

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// A workbin of the interaction server: its type (the script name), the actor it belongs to
	/// (agent, place or their groups, by id) and the interactions it holds.
	/// </summary>
	public interface IWorkbin
	{
		/// <summary>The workbin's id: its type and its actor's id.</summary>
		string ID { get; }
		string Name { get; }
		WorkbinType Type { get; }
		string Actor { get; }
		string ActorID { get; }
		string Parameter { get; }
		/// <summary>The interactions it holds, by id.</summary>
		IDictionary<string, IOpenMediaInteraction> Interactions { get; }
	}
}
