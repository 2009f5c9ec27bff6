namespace Torravan.Platform.WebMedia.Protocols.Email
{
	/// <summary>
	/// Statement process result description.
	/// </summary>
	public enum Errors
	{
		/// <summary>
		/// Statement process result description - success.
		/// </summary>
		Success,

		/// <summary>
		/// Statement process timeout.
		/// </summary>
		Timeout,

		/// <summary>
		/// Statement process connection was closed by network.
		/// </summary>
		ConnectionClosed,

		/// <summary>
		/// Statement process server error.
		/// </summary>
		OperationFailure,

		/// <summary>
		/// Statement process internal error.
		/// </summary>
		InternalFailure,

		/// <summary>
		/// Statement process connection was failed.
		/// </summary>
		ConnectionFailure,
	}

	/// <summary>
	/// Formats an object as text at the given indent depth.
	/// </summary>
	public interface IPrintable
	{
		string ToString( int ident );
	}
}
