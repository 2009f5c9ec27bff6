namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// Returns the publisher itself so several Publish calls can be chained.
	/// </summary>
	public interface IBrokerPublisher
	{
		/// <summary>
		/// Publishes the specified obj.
		/// </summary>
		/// <param name="obj">The obj.</param>
		IBrokerPublisher Publish<T>(T obj);
	}
}
