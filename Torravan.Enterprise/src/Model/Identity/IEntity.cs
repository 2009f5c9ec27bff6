using Torravan.Enterprise.Model.ComponentModel;
using System.Collections.Generic;

namespace Torravan.Enterprise.Model.Identity
{
	/// <summary>
	/// Person record with its agent identities, name fields, flags and read-only attributes.
	/// </summary>
	public interface IEntity
	{
		/// <summary>
		/// Agent information. (first level contains and array of agent information for <see cref="AgentLogin"/>(s).
		/// </summary>
		ICollection<IIdentity> Agent { get; }

		/// <summary>
		/// Gets full qualified name for that identity.
		/// </summary>
		string FQName { get; }

		/// <summary>
		/// Gets the first name.
		/// </summary>
		/// <value>The first name.</value>
		string FirstName { get; }

		/// <summary>
		/// Gets the last name.
		/// </summary>
		/// <value>The last name.</value>
		string LastName { get; }

		/// <summary>
		/// Gets the employee id.
		/// </summary>
		/// <value>The employee id.</value>
		string EmployeeId { get; }


		/// <summary>
		/// Gets the user name.
		/// </summary>
		/// <value>The user name.</value>
		string UserName { get; }

		/// <summary>
		/// Gets the external user id.
		/// </summary>
		/// <value>The external user id.</value>
		string ExternalUserId { get; }

		/// <summary>
		/// Gets the email.
		/// </summary>
		/// <value>The email.</value>
		string Email { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is agent.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is agent; otherwise, <c>false</c>.
		/// </value>
		bool IsAgent { get; }


		/// <summary>
		/// Gets a value indicating whether this instance is enabled.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
		/// </value>
		bool IsEnabled { get; }

		/// <summary>
		/// Gets all the readonly <see cref="Attributes"/>. Applications value are stored here and when transfered remain constant.
		/// </summary>
		/// <value>All attributes.</value>
		/// <remarks>The provided Person object adds additional information specific to PAABX objects.</remarks>
		IDictionary<string, IDynamicAttribute> Attributes { get; }

	}
}
