namespace Torravan.Enterprise.Model.Envelope
{
	/// <summary>
	/// Values of IHeader.State the desktop tests for: the interaction server's error for an
	/// interaction it does not know (the header's state is the server's error code).
	/// </summary>
	public static class StateEnum
	{
		public const int Failure = 43;
	}
}
