namespace Torravan.Enterprise.Model.Contact
{
	/// <summary>
	/// A document attached to an interaction.
	/// </summary>
	public interface IAttachment
	{
		string Id { get; }
		string Name { get; }
		string MimeType { get; }
		string Description { get; }
		int? Size { get; }
		byte[] Content { get; }
	}
}
