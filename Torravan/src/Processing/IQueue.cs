/*
 * A queue is both an ISource and an ISink and adds no members of its own.
 */
namespace Torravan.Processing
{
	public interface IQueue : ISource, ISink
	{
	}
}
