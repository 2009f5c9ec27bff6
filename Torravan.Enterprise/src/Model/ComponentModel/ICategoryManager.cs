using System.Linq;
using System.Collections.Generic;

namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// Manages named sections and categories; the create and remove methods report success as a
	/// bool rather than throwing.
	/// </summary>
	public interface ICategoryManager
	{
		/// <summary>
		/// Creates section name (akin to an annex). 
		/// <para>When creating, it will remove all elements from in that named section.</para>
		/// <para>If creation fails, you will need to check <see cref="Exists"/> to determine whether it really does not exist.</para>
		/// </summary>
		/// <param name="section">The section.</param>
		bool CreateCategory(string section, string category);

		/// <summary>
		/// Removes the specific section (section is akin to an annex).
		/// <para>Normal practice is to use the <see cref="Exists"/> method to check for existance first, before attempting.</para>
		/// </summary>
		/// <param name="section">The section.</param>
		bool RemoveCategory(string section);

		/// <summary>
		/// Returns the list of the categories available.
		/// </summary>
		/// <value>The list.</value>
		System.Collections.IEnumerable ListCategories { get; }

	}
}
