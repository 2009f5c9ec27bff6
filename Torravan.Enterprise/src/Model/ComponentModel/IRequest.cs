using Torravan.Enterprise.Commons;
using Torravan.Platform.Commons.Protocols;
using System;
using System.Runtime.Serialization;

namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// Serializable request that carries a message, its endpoint and timing data; the three
	/// timestamps are separate longs for creation, receipt and transmission.
	/// </summary>
	public interface IRequest : ISerializable, IShallowCopy<IRequest>, IDeepCopy<IRequest>
	{
		/// <summary>
		/// Gets the MSG.
		/// </summary>
		/// <value>The MSG.</value>
		IMessage Msg { get; }

		/// <summary>
		/// Gets the endpoint.
		/// </summary>
		/// <value>The endpoint.</value>
		Uri Endpoint { get; }

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <value>The id.</value>
		int RequestId { get; }

		/// <summary>
		/// Gets the id of the parent request, if any.
		/// </summary>
		/// <value>The ID of the parent request, -1 if none.</value>
		int ParentRequestId { get; }

		/// <summary>
		/// Gets the timestamp.
		/// </summary>
		/// <remarks>Common to all channels (i.e. SIP, IMAP, etc.) to store "creation" time.</remarks>
		/// <value>The creation timestamp.</value>
		long TimeStampCreation { get; }

		/// <summary>
		/// Gets or sets the timestamp that this message was received, this is normally the actual server time.
		/// </summary>
		/// <value>The timestamp received.</value>
		/// <remarks>Common to all channels (i.e. SIP, IMAP, etc.) to store "creation" time.</remarks>
		long TimeStampRcv { get; set; }

		/// <summary>
		/// Gets or sets the timestamp that this message was transmitted, this is the best estimate, since in many cases
		/// there may not be a way to find the exact time the message was put on the wire.
		/// </summary>
		/// <value>The timestamp transmitted.</value>
		/// <remarks>Common to all channels (i.e. SIP, IMAP, etc.).</remarks>
		long TimeStampTx { get; set; }

		/// <summary>
		/// Gets at, as a timestamp (in epoch time).
		/// </summary>
		/// <value>At.</value>
		long ExpiresAt { get; }

		/// <summary>
		/// Gets or sets the request result.
		/// </summary>
		/// <value>The request result.</value>
		Boolean RequestResult { get; set; }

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

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="IRequest"/> is originating.
		/// </summary>
		/// <value><c>true</c> if originating; otherwise, <c>false</c>.</value>
		Boolean IsOriginating { get; set; }

		/// <summary>
		/// Gets the correlator data.
		/// </summary>
		/// <value>The correlator data.</value>
		string CorrelatorData { get; }


		/// <summary>
		/// Gets the guidance.
		/// </summary>
		/// <value>The guidance.</value>
		object Guidance { get; }
	}
}
