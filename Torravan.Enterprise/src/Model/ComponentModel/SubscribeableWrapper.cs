/*
 * Lets a subscriber of S receive objects of type T by converting each object through the
 * transformer before passing it on. The filter is converted the same way, built once in the
 * constructor from subscriber.Filter.
 */
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;

namespace Torravan.Enterprise.Model.ComponentModel
{
    public class SubscribeableWrapper<T, S> : ISubscribeable<T>
    {

        private ITransformer<S, T> transformer;
        private ISubscribeable<S> subscriber;
        private IPredicatable<T> predicate;

        public SubscribeableWrapper(ITransformer<S, T> transformer, ISubscribeable<S> subscriber)
        {
            this.transformer = transformer;
            this.subscriber = subscriber;
            // Captures subscriber.Filter as it is now, so a later change to that property is not
            // seen; a null subscriber throws here.
            predicate = new PredicatableWrapper<T, S>(transformer, subscriber.Filter);
        }

        public IPredicatable<T> Filter
        {
            get { return this.predicate; }
        }

        public void Handle(T obj)
        {
            // Does not apply the filter; it transforms and forwards every object.
            S objT = transformer.Transform(obj);
            subscriber.Handle(objT);
        }
    }
}
