namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// Returns itself, so Publish calls can be chained for the same type T.
	/// </summary>
	public interface IPublishable<T>
	{
		/// <summary>
		/// Publishes the specified obj.
		/// </summary>
		/// <param name="obj">The obj.</param>
		IPublishable<T> Publish(T obj);
	}
}
