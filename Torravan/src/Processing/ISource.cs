namespace Torravan.Processing
{
	/// <summary>
	/// Side of a queue that elements are taken from.
	/// </summary>
	public interface ISource
	{
		object Dequeue();

		object Dequeue(int timeout);

		object[] DequeueAll();

		object[] DequeueAll(int timeout);

		object Peek();

		int Count { get; }
	}
}
