namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// A text message (SMS) interaction: its numbers, its text and the text's encoding.
	/// </summary>
	public interface ISMSInteraction : IOpenMediaInteraction
	{
		string From { get; set; }
		string To { get; set; }
		string Transcript { get; set; }
		EncodingType Encoding { get; set; }
	}
}
