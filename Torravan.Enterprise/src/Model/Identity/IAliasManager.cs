namespace Torravan.Enterprise.Model.Identity
{
	/// <summary>
	/// Maps aliases to identities; add and remove calls return the manager so they can be chained.
	/// </summary>
	public interface IAliasManager
	{
		/// <summary>
		/// Adds the alias.
		/// </summary>
		/// <param name="identityAlias">The identity alias.</param>
		IAliasManager AddAlias(IAlias identityAlias);

		/// <summary>
		/// Lookups the by alias.
		/// </summary>
		/// <param name="identityAlias">The identity alias.</param>
		IIdentity LookupByAlias(IAlias identityAlias);

		/// <summary>
		/// Lists the aliases.
		/// </summary>
		/// <param name="name">The name.</param>
		IAlias[] ListAliases(string name);

		/// <summary>
		/// Removes the alias.
		/// </summary>
		/// <param name="identityAlias">The identity alias.</param>
		IAliasManager RemoveAlias(IAlias identityAlias);

		/// <summary>
		/// Removes the alias.
		/// </summary>
		/// <param name="identityAlias">The name.</param>
		IAliasManager RemoveAlias(string identityAlias);
	}
}
