namespace Torravan.Processing
{
	/// <summary>
	/// Side of a queue that elements are put into.
	/// </summary>
	public interface ISink
	{
		void Enqueue(object element);
	}
}
