/*
 * Declares a single method, ShallowCopy, returning a T; IClientChannel extends it.
 */
namespace Torravan.Enterprise.Commons
{
    public interface IShallowCopy<T>
    {
        T ShallowCopy();
    }
}
