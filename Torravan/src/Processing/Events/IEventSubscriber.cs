namespace Torravan.Processing.Events
{
	/// <summary>
	/// Receives the elements that pass its Filter; a null Filter takes every element.
	/// </summary>
	public interface IEventSubscriber
	{
		ICriteria Filter { get; }

		void Process(object element);
	}
}
