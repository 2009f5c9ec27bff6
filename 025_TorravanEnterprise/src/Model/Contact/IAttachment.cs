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
		int Size { get; }
		byte[] Content { get; }
	}
}
