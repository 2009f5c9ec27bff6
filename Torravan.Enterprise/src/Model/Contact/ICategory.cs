namespace Torravan.Enterprise.Model.Contact
{
	/// <summary>
	/// A category of the standard response library, with its sub-categories and its responses.
	/// </summary>
	public interface ICategory
	{
		string CategoryId { get; }
		string Name { get; }
		ICategory[] ChildrenCategories { get; }
		IStandardResponse[] StandardResponses { get; }
	}
}
