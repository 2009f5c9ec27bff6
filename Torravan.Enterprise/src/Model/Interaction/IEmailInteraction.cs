namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// An email of the interaction server: its addresses and its text, kept in its properties.
	/// </summary>
	public interface IEmailInteraction : IOpenMediaInteraction
	{
		string From { get; set; }
		string FromPersonal { get; set; }
		string[] To { get; set; }
		string[] Cc { get; set; }
		string[] Bcc { get; set; }
		string ReplyTo { get; set; }
		string Mailbox { get; set; }
		string MessageText { get; set; }
		string StructuredText { get; set; }
		string StructuredTextMimeType { get; set; }
		string MimeMessageType { get; }
		/// <summary>The agent's note on the email.</summary>
		string Notepad { get; set; }
	}
}
