/*
 * Converts a source value into a target type in one call.
 */
namespace Torravan.Enterprise.Model.ComponentModel
{
	public interface ITransformer<TTarget, TSource>
	{
		TTarget Transform(TSource source);
	}
}
