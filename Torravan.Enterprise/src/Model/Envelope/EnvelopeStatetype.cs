namespace Torravan.Enterprise.Model.Envelope
{
	/// <summary>
	/// No explicit values, so the numbers follow declaration order from Unknown = 0 to Closed = 6;
	/// reordering changes stored values.
	/// </summary>
	public enum EnvelopeStateType
	{
		/// <summary>
		/// First member, so it is the default (0).
		/// </summary>
		Unknown,
		/// <summary>
		/// Envelope is created at the level of the "observation message", whether it be our own or an underlying Channel/Protocol (in that case, TransportMessage is attached).
		/// At this level, the business logic is NOT available to work with the Envelope (if processed).
		/// </summary>
		Created,

		/// <summary>
		/// The Envelope is completed at the level of "Context" normally, this limits the logic available to work with the Envelope.
		/// </summary>
		Complete,

		/// <summary>
		/// The Envelope is read.
		/// </summary>
		Read,

		/// <summary>
		/// The Envelope is written.
		/// </summary>
		Written,

		/// <summary>
		/// Envelope contents have been copied.
		/// </summary>
		Copied,

		/// <summary>
		/// Enveloped is closed.
		/// </summary>
		Closed
	}
}
