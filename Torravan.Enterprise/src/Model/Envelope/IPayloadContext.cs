using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Interaction;
using
	Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Model.Envelope
{
	/// <summary>
	/// One step of an envelope's processing, with its state, reason, message and timestamp.
	/// </summary>
	public interface IPayLoadContext : IShallowCopy<IPayLoadContext>, IDeepCopy<IPayLoadContext>
	{
		/// <summary>
		/// State of this context.
		/// </summary>
		ContextStateType ContextState { get; }
		/// <summary>
		/// Reason recorded for this context.
		/// </summary>
		ReasonTypes Reason { get; }
		/// <summary>
		/// Message carried by this context; the lower-case name is kept as it stands.
		/// </summary>
		IMessage msg { get; }

		/// <summary>
		/// The request will contain the formal specification of an "intended" request, in this context.
		/// Usually this is null unless there is an error in the bids channel. This allows the observer to know what the original intended request was.
		/// </summary>
		/// <value>The raw request.</value>
		IMessage RawRequest { get; } 

		/// <summary>
		/// Timestamp of this context as a long.
		/// </summary>
		long TimeStamp { get; }
	}
}
