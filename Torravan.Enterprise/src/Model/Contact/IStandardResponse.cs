namespace Torravan.Enterprise.Model.Contact
{
	/// <summary>
	/// A standard response of the library: a prepared text (and its attachments) an agent inserts
	/// into a reply.
	/// </summary>
	public interface IStandardResponse
	{
		string Id { get; }
		string Name { get; }
		string CategoryId { get; }
		string Description { get; }
		string Subject { get; }
		string Body { get; }
		string StructuredBody { get; }
		bool HasAttachments { get; }
		IAttachment[] Attachments { get; }
		bool IsActive { get; }
		System.DateTime? StartDate { get; }
		System.DateTime? ExpirationDate { get; }
	}
}
