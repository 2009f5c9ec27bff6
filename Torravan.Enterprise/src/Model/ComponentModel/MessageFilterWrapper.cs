/*
 * Adapts an IPredicate<T> to the IPredicatable<T> interface. A null predicate lets every object
 * through. Two wrappers are equal when they wrap equal predicates, and the hash code is taken from
 * the wrapped predicate to match.
 */
using Torravan.Platform.ApplicationBlocks.Commons;

namespace Torravan.Enterprise.Model.ComponentModel
{
    public class MessageFilterWrapper<T> : IPredicatable<T>
    {
        private IPredicate<T> m_predicate;
        public MessageFilterWrapper(IPredicate<T> predicate)
        {
            m_predicate = predicate;
        }

        public IPredicate<T> Predicate
        {
            get { return m_predicate; }
        }

        public bool Invoke(T obj)
        {
            // Defaults to true, so a wrapper with no predicate accepts all input.
            bool ret = true;
            if (m_predicate != null)
            {
                ret = m_predicate.Invoke(obj);
            }
            return ret;
        }

        public override int GetHashCode()
        {
            return m_predicate.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj != null)
            {
                MessageFilterWrapper<T> m = obj as MessageFilterWrapper<T>;
                return m == null ? false : m.Predicate.Equals(m_predicate);
            }
            return false;
        }
    }
}
