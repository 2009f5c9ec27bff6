using System;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.ApplicationBlocks.Commons;

namespace Torravan.Enterprise.Framework.Strategy
{
    /// <summary>
    /// A filter strategy as a broker predicate: an object passes when the strategy, given the
    /// filter names, accepts it.
    /// </summary>
    public class FilterStrategyWrapper<T> : IPredicate<T>
    {
        private readonly IStrategy m_strategy;
        private readonly string[] m_filters;

        public FilterStrategyWrapper(IStrategy strategy, string[] filters)
        {
            m_strategy = strategy;
            m_filters = filters;
        }

        public bool Invoke(T obj)
        {
            return m_strategy == null || !m_strategy.Enabled || m_strategy.Evaluate(m_filters, obj);
        }
    }
}

namespace Torravan.Enterprise.Core
{
    /// <summary>
    /// Event names (under a key) for the objects of a target type.
    /// </summary>
    public class EventFilter : IFilter
    {
        private readonly string[] m_filters;

        public EventFilter(Type target, string key, params string[] filters)
        {
            Target = target;
            Key = key;
            m_filters = filters;
        }

        public Type Target { get; private set; }
        public string Key { get; private set; }
        public object GetFilters() { return m_filters; }
    }
}
