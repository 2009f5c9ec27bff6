using System;

namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// GetFilters returns object, so callers must cast the result to the expected delegate type.
	/// </summary>
	public interface IFilter
	{
		/// <summary>
		/// Gets the target.
		/// </summary>
		/// <value>The target.</value>
		Type Target { get; }

		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <value>The key.</value>
		string Key { get; }

		/// <summary>
		/// Gets the filters.
		/// </summary>
		/// <remarks>
		/// When using standard implementations, the return type will be a Predicate.
		/// </remarks>
		object GetFilters();

	}
}
