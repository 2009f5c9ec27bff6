/*
 * A test on an object, used as a subscription filter.
 */
namespace Torravan.Enterprise.Model.ComponentModel
{
	public interface IPredicatable<T>
	{
		bool Invoke(T obj);
	}

}
