/*
 * A handler for objects of type T, paired with its filter predicate.
 */
namespace Torravan.Enterprise.Model.ComponentModel
{
	public interface ISubscribeable<T>
	{
		IPredicatable<T> Filter { get; }

		void Handle(T obj);
	}
}
