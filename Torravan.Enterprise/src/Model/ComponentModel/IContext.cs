namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// Indicates the context of an item
	/// </summary>
	public interface IContext
	{
		/// <summary>
		/// Gets or sets the location.
		/// </summary>
		/// <value>The location.</value>
		string Location { get; set; }

		/// <summary>
		/// Gets the application.
		/// </summary>
		/// <value>The application.</value>
		string Application { get; }

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		string Description { get; }
	}
}
