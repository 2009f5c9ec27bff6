using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// Tracks requests by message and by integer id; the ListRequests snapshot does not change when
	/// requests are later added or deleted.
	/// </summary>
	public interface IRequestManager
	{
		/// <summary>
		/// Gets the parent object from which this manager was attached.
		/// </summary>
		/// <value>The parent.</value>
		/// <remarks>
		/// The parent object should have a way of identifying this manager uniquely (i.e. if it an agent, the agent id should be constant. Session ids work for this)
		/// </remarks>
		object Parent { get; }

		/// <summary>
		/// Returns a snapshot representation of the current list of registered requests.
		/// </summary>
		/// <returns>An array of requests</returns>
		IRequest[] ListRequests();

		/// <summary>
		/// Gets the request.
		/// </summary>
		/// <param name="msg">The MSG.</param>
		IRequest GetRequestByMsg(IMessage msg);

		/// <summary>
		/// Gets the request by id number.
		/// </summary>
		/// <param name="id">The id.</param>
		IRequest GetRequestById(int id);

		/// <summary>
		/// Gets the initial message from the router.
		/// <para>In order for this to work, the original list of messages <see cref="ListRequestMessages"/>
		/// needs to be intact, meaning that they have not been removed via <see cref="RemoveMessage"/>.</para>
		/// </summary>
		/// <param name="request">The message.</param>
		IRequest GetInitialRequest(IRequest request);

		/// <summary>
		/// Returns the size of the message queue.
		/// </summary>
		/// <returns>An int of registered messages</returns>
		int Count();

		/// <summary>
		/// Deletes the request by id.
		/// </summary>
		/// <param name="id">The id.</param>
		bool DeleteRequestById(int id);

	}
}
