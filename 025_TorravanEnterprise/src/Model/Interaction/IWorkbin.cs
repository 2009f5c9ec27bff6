using System.Collections.Generic;

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// A workbin of the interaction server: its type (the script name), the actor it belongs to
	/// (agent, place or their groups, by id) and the interactions it holds.
	/// </summary>
	public interface IWorkbin
	{
		string Name { get; }
		WorkbinType Type { get; }
		string Actor { get; }
		string Parameter { get; }
		ICollection<IOpenMediaInteraction> Interactions { get; }
	}
}
