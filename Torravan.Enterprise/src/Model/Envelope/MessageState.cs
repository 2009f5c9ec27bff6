namespace Torravan.Enterprise.Model.Envelope
{
	/// <summary>
	/// Values of IHeader.State.
	/// </summary>
	public static class MessageState
	{
		/// <summary>
		/// No state in the header: the value a header holds unless a predecessor's state is copied.
		/// </summary>
		public const int Ok = 0;
	}
}
