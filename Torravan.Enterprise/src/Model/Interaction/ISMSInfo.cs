namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// The numbers and text of a text message, as its stored attributes give them.
	/// </summary>
	public interface ISMSInfo
	{
		string From { get; }
		string To { get; }
		string Transcript { get; }
	}
}
