namespace Torravan.Processing
{
	/// <summary>
	/// Condition an element must meet, e.g. to reach a subscriber.
	/// </summary>
	public interface ICriteria
	{
		bool Evaluate(object element);
	}
}
