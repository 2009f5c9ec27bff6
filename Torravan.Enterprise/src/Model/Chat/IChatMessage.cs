namespace Torravan.Enterprise.Model.Chat
{
	/// <summary>
	/// A message of a chat session; TreatAs is "SYSTEM" for the server's own lines.
	/// </summary>
	public interface IChatMessage : IChatEvent
	{
		string MessageText { get; }
		string TreatAs { get; }
	}
}
