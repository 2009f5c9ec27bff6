/*
 * Adapts an IPredicatable<T> to IPredicate<T>, the reverse of MessageFilterWrapper. A null inner
 * predicate accepts every object. Equality and hash code follow the wrapped predicate, so a
 * wrapper built later around the same predicate equals an earlier one.
 */
using System;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;


namespace Torravan.Enterprise.Model.ComponentModel
{
    public class PredicateWrapper<T> : IPredicate<T>
    {
        private IPredicatable<T> m_predicate;
        public PredicateWrapper(IPredicatable<T> predicate)
        {
            m_predicate = predicate;
        }

        public IPredicatable<T> Predicate
        {
            get{ return m_predicate;}
        }

        public bool Invoke(T obj)
        {
            // True by default, so with no inner predicate nothing is filtered out.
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
        
        public override bool Equals (object obj)
        {
            if (obj != null)
            {
                PredicateWrapper<T> m = obj as PredicateWrapper<T>;
                return m == null ? false : m.Predicate.Equals(m_predicate);
            }
            return false;
        }
    }
}
