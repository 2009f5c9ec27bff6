namespace Torravan.Enterprise.Model.Envelope
{
	/// <summary>
	/// Values of IHeader.State for the answer to a request: 0 is a request that succeeded.
	/// </summary>
	public static class MessageResponseState
	{
		public const int Success = 0;
	}
}
