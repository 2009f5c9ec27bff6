using System.Collections.Generic;

namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// This is a container class used to store "Role" information. It is special purpose and does not hold information necessarily for "our" benefit, but underlying components.
	/// <para>PAABX components (Agent, Ext., Place, Group) are not readable "OUR" Describer objects.</para>
	/// <para>An example of this, below, is the AgentLevel property.</para>
	/// </summary>
	public interface IRole
	{
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		string Name { get; }

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		string Description { get; }

		/// <summary>
		/// Gets the party type.
		/// </summary>
		/// <value>The type of the role profile.</value>
		PartyType RoleProfile { get; }

		/// <summary>
		/// Gets or sets the visibility.
		/// </summary>
		/// <value>The visibility.</value>
		Visibility Visibility { get; set; }

		/// <summary>
		/// Extended set information.
		/// </summary>
		IDictionary<string, ICapability> Capabilities { get; }

		/// <summary>
		/// Parameters associated with this role.
		/// </summary>
		/// <value>The parameters.</value>
		object[] Parameters { get; }

	}
}
