namespace Torravan.Enterprise.Model.Envelope
{
	/// <summary>
	/// Values of IHeader.State as error checks read them: 0 is no error.
	/// </summary>
	public static class ErrorStates
	{
		public const int Success = MessageResponseState.Success;
	}
}
