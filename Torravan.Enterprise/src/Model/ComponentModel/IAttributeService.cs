using System.Collections.Generic;

namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// Each name selects a separate attribute dictionary; both setters return the service itself so
	/// calls can be chained.
	/// </summary>
	public interface IAttributeService
	{
		/// <summary>
		/// Retrieve attributes from a named dictionary, akin to an Annex section.
		/// </summary>
		/// <param name="name">The name.</param>
		IDictionary<string, IDynamicAttribute> GetAttributes(string name);

		/// <summary>
		/// Update attributes to a named dictionary, akin to an Annex section.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="attributes">The attributes.</param>
		IAttributeService SetAttributes(string name, IDictionary<string, IDynamicAttribute> attributes);

		/// <summary>
		/// Update attributes to a named dictionary, akin to an Annex section.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="attribute">The attribute.</param>
		IAttributeService SetAttributes(string name, IDynamicAttribute attribute);
	}
}
