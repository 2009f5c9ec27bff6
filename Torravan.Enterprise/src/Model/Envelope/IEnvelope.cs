/*
 * A copyable container pairing a header with a typed body and a lifecycle state.
 */
using Torravan.Enterprise.Commons;

namespace Torravan.Enterprise.Model.Envelope
{
	public interface IEnvelope<T> : IShallowCopy<IEnvelope<T>>, IDeepCopy<IEnvelope<T>>
	{
		EnvelopeStateType EnvelopeState { get; }

		IHeader Header { get; }

		T Body { get; }

	}
}
