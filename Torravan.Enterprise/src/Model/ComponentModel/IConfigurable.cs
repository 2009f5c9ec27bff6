namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// Takes no argument, so the section checked is fixed by the implementing instance.
	/// </summary>
	public interface IConfigurable
	{
		/// <summary>
		/// Determines whether the specified annex section exists.
		/// </summary>
		bool Exists();

	}
}
