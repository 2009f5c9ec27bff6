using Torravan.Enterprise.Commons;

namespace Torravan.Enterprise.Model.Envelope
{
	/// <summary>
	/// Header with correlation fields and an ordered list of payload contexts; Count gives how many
	/// there are.
	/// </summary>
	public interface IHeader : IShallowCopy<IHeader>, IDeepCopy<IHeader>
	{
		#region Properties

		/// <summary>
		/// Gets the count. The number of contexts. There will always be at least one in any given envelope.
		/// </summary>
		/// <value>The count.</value>
		int Count { get; }

		/// <summary>
		/// Gets the correlation id.
		/// </summary>
		/// <value>The correlation id.</value>
		int CorrelationId { get; }

		/// <summary>
		/// Gets the correlator data.
		/// </summary>
		/// <value>The correlator data.</value>
		string CorrelatorData { get; }

		/// <summary>
		/// Returns a value representing the state of this message, according to it's predecessor:
		/// 1. No state in header. Original message cannot be found
		/// 2. State could be NonQueuing->Queuing, Queuing->NonQueuing, Created, Changed, Removed.
		/// </summary>
		int State { get; }

		/// <summary>
		/// Gets the message name - if present in the defined context.
		/// </summary>
		/// <value>The message.</value>
		string Message { get; }

		/// <summary>
		/// Gets the source UID.
		/// </summary>
		/// <value>The source UID.</value>
		string SourceUid { get; }

		/// <summary>
		/// Gets the name of the source.
		/// </summary>
		/// <value>The name of the source.</value>
		string SourceName { get; }
		#endregion

		/// <summary>
		/// Valid indexes run from 0 to Count - 1, and Count is said to be at least one.
		/// </summary>
		IPayLoadContext ContextByIndex(int index);
		/// <summary>
		/// Context currently being processed.
		/// </summary>
		IPayLoadContext CurrentContext { get; }
	}
}
