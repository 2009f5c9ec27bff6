namespace Torravan.Enterprise.Model.ComponentModel
{
	using Torravan.Enterprise.Model.ComponentModel;

	/// <summary>
	/// Sections are reached by string through the indexer, and each section holds a value of type
	/// T.
	/// </summary>
	public interface IDataBag<T> : ICategoryManager
	{
		/// <summary>
		/// Gets the owner. 
		/// </summary>
		/// <value>The owner.</value>
		object Owner { get; }

		/// <summary>
		/// Gets or sets the named annex section.
		/// </summary>
		T this[string section] { get; set; }

		/// <summary>
		/// Gets the list of available sections.
		/// </summary>
		/// <value>The list.</value>
		string[] ListSections { get; }

	}

}
