using System;

namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// This class contains lookup capabilities between an Action class and an object class. The SDKs will use an instance of this class to lookup the correct registered classes to "instantiate" matching requests.
	/// <para>Normally when providing methods, specify the minimum parameters, to save on lookup time.  Larger methods can be added too.</para>
	/// <para>Subscribers add RoleProfile+Object+Actions to the class and SDK performs lookup using that.</para>
	/// </summary>
	public interface IRoleManager<T> where T : IRoleable
	{
		/// <summary>
		/// Registers the actions for role.
		/// </summary>
		/// <param name="abstractActionRole">The abstract action role.</param>
		/// <param name="concreteActionRole">The concrete action role.</param>
		/// <param name="role">The role.</param>
		IRoleManager<T> RegisterActionsForRole(Type abstractActionRole, Type concreteActionRole, IRole role);

		/// <summary>
		/// Unregisters the actions for role.
		/// </summary>
		/// <param name="role">The role.</param>
		IRoleManager<T> UnregisterActionsForRole(IRole role);

		/// <summary>
		/// Registers the object role.
		/// </summary>
		/// <param name="abstractObjectRole">The abstract object role.</param>
		/// <param name="concreteObjectRole">The concrete object role.</param>
		/// <param name="role">The role profile.</param>
		IRoleManager<T> RegisterObjectRole(Type abstractObjectRole, Type concreteObjectRole, IRole role);

		/// <summary>
		/// Unregisters the object role.
		/// </summary>
		/// <param name="role">The role profile.</param>
		IRoleManager<T> UnregisterObjectRole(IRole role);

		/// <summary>
		/// Lists the roles.
		/// </summary>
		IRole[] ListRoles();

		/// <summary>
		/// Lists the roles.
		/// </summary>
		/// <param name="target">The target.</param>
		IRole[] ListRoles(T target);

		/// <summary>
		/// Determines whether the specified target has role.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="role">The role.</param>
		/// <returns>
		///   <c>true</c> if the specified target has role; otherwise, <c>false</c>.
		/// </returns>
		bool HasRole(T target, PartyType role);

		/// <summary>
		/// Determines whether the specified target has role.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="role">The role.</param>
		/// <returns>
		///   <c>true</c> if the specified target has role; otherwise, <c>false</c>.
		/// </returns>
		bool HasRole(T target, IRole role);

		/// <summary>
		/// Determines whether the specified target has role.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="ActionRole">The action role.</param>
		/// <returns>
		///   <c>true</c> if the specified target has role; otherwise, <c>false</c>.
		/// </returns>
		bool HasRole(T target, Type ActionRole);

		/// <summary>
		/// Gets the object role.
		/// </summary>
		/// <param name="baseObject">The base object.</param>
		/// <param name="role">The role.</param>
		T GetObjectRole(T baseObject, PartyType role);

		/// <summary>
		/// Gets the object role.
		/// </summary>
		/// <param name="baseObject">The base object.</param>
		/// <param name="role">The role.</param>
		T GetObjectRole(T baseObject, IRole role);

		/// <summary>
		/// Gets the actions role.
		/// </summary>
		/// <param name="role">The role.</param>
		U GetActionsRole<U>(PartyType role);

		/// <summary>
		/// Gets the actions role.
		/// </summary>
		/// <param name="role">The role profile.</param>
		U GetActionsRole<U>(IRole role);
	}
}
