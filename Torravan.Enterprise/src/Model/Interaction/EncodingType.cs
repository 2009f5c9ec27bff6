namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// The encoding of a text message; SEVEN, EIGHT and SIXTEEN name the bits of a character.
	/// </summary>
	public enum EncodingType
	{
		None,
		GSM7,
		UCS2,
		UTF8,
		UTF7,
		SEVEN,
		EIGHT,
		SIXTEEN
	}
}
