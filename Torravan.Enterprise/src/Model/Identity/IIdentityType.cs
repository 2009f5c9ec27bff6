namespace Torravan.Enterprise.Model.Identity
{
	/// <summary>
	/// Named identity type; the name can be set.
	/// </summary>
	public interface IIdentityType
	{
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		string Name { get; set; }
	}
}
