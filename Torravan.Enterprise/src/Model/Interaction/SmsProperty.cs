namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// The properties of a text message a caller may change.
	/// </summary>
	public enum SmsProperty
	{
		Direction,
		Subject,
		Body
	}
}
