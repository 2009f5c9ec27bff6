/*
 * Declares a single method, DeepCopy, returning a T; IClientChannel extends it.
 */
namespace Torravan.Enterprise.Commons
{
    public interface IDeepCopy<T> 
    {
        T DeepCopy();
    }
}
