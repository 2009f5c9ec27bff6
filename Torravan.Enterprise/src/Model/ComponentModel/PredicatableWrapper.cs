/*
 * Applies a filter written for type S to objects of type T: Invoke converts the T with the
 * transformer and then asks the S filter. Both constructor arguments must be non-null, or Invoke
 * throws NullReferenceException.
 */
namespace Torravan.Enterprise.Model.ComponentModel
{
    public class PredicatableWrapper<T, S> : IPredicatable<T>
    {

        private ITransformer<S, T> transformer;
        private IPredicatable<S> predicate;

        public PredicatableWrapper(ITransformer<S, T> transformer, IPredicatable<S> predicate)
        {
            this.transformer = transformer;
            this.predicate = predicate;
        }

        public bool Invoke(T obj)
        {
            S objT = transformer.Transform(obj);
            return predicate.Invoke(objT);
        }
    }
}
