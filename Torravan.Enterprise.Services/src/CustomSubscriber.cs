/*
 * Abstract base for services that subscribe to events of type T. It adds container behaviour from
 * ContainerBase and passes every broker operation to one IBrokerManager<T>. The first constructor
 * builds a DualBrokerManager around this instance. The second accepts a manager from the caller,
 * which may be null. With a null manager, each member falls back: EventSubscription returns null,
 * Count returns 0, the GetList overloads return null, and Publish does nothing. GetPredicate
 * separately combines filter strategies into one AND predicate.
 */
using System;
using System.Linq;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.ServiceModel;
using System.Collections.Generic;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Exceptions.Strategy;
using Torravan.Enterprise.Framework.Strategy;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Custom subscriber base class
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <example>
    /// [EnterpriseService("TeststatisticEvent", "", "TestStatisticEventService", "")]
    /// public partial class TestStatisticEventService : CustomSubscriber<TestStatisticEvent>
    /// {
    ///}
    /// 
	/// [EnterpriseService("TestEventCommand", "", "TestEventCommandService", "")]
	/// public partial class TestEventCommandService : CustomSubscriber<TestEventCommand>
	/// {
	/// }
	/// </example>
    public abstract class CustomSubscriber<T> : ContainerBase, IBrokerSubscriber<T>, IBrokerPublisher
    {
        #region Private region
        /// <summary>
        /// Stays null while the ContainerBase constructor runs, so any override called from base
        /// construction sees no broker manager.
        /// </summary>
        protected IBrokerManager<T> m_eventSubscriber;

        #region Constructors
        protected CustomSubscriber(IContainerBase service)
            : base(service)
        {
            // Passes this subscriber and the open generic type CustomBroker<>, not a broker
            // instance.
            m_eventSubscriber = new DualBrokerManager<T>(this, typeof(CustomBroker<>));
        }

        protected CustomSubscriber(IContainerBase service, IBrokerManager<T> eventBroker)
            : base(service)
        {
            m_eventSubscriber = eventBroker;
        }
        #endregion
        #endregion

        #region IBroker<T> Members
        /// <summary>
        /// Event subscription
        /// </summary>
        public virtual IServiceSubscriber<T> EventSubscription
        {
            get { return m_eventSubscriber != null ? m_eventSubscriber.EventSubscription : null; }
        }

        public int Count
        {
            get
            {
                return m_eventSubscriber != null ? m_eventSubscriber.Count : 0;
            }
        }

        /// <summary>
        /// Return a list of object type U
        /// </summary>
        /// <typeparam name="U">Type</typeparam>
        /// <param name="flag">Item Location</param>
        /// <returns>IEnumerable</returns>
        public IEnumerable<U> GetList<U>(ItemLocation flag)
        {
            IEnumerable<U> result = null;
            if (m_eventSubscriber != null)
            {
                result = m_eventSubscriber.GetList<U>(flag);
            }
            return result;
        }

        /// <summary>
        /// Return list of object type targetObject
        /// </summary>
        /// <param name="targetObject">Type</param>
        /// <param name="flag">Item Location</param>
        /// <returns>IEnumerable</returns>
        public System.Collections.IEnumerable GetList(Type targetObject, ItemLocation flag)
        {
            System.Collections.IEnumerable result = null;
            if (m_eventSubscriber != null)
            {
                result = m_eventSubscriber.GetList(targetObject, flag);
            }
            return result;
        }
        #endregion
        #region IBrokerPublisher
        /// <summary>
        /// T0 is not limited to T: any object type is passed through. It returns this so calls can
        /// be chained.
        /// </summary>
        public virtual IBrokerPublisher Publish<T0>(T0 obj)
        {
            if (m_eventSubscriber != null)
            {
                m_eventSubscriber.Publish<T0>(obj);
            }
            return this;
        }
        #endregion

        #region Strategy
        protected CompositePredicateBase<T0> GetPredicate<T0>(
          IStrategy[] strategyList,
          IFilter[] filterList
          )
        {
          
            // Every predicate added is combined under AND, so an item must satisfy all the
            // strategies.
            AndPredicate<T0> composite = new AndPredicate<T0>();
            int predicates = 0;
            if (strategyList != null)
            {
                foreach (var strategy in strategyList)
                {
                    if (strategy != null)
                    {
                        if (strategy.TargetStrategy != StrategyType.Filter)
                        {
                            // Throws on the first strategy that is not a filter, even if earlier
                            // strategies were already added. Null entries in the list are skipped.
                            throw new StrategyException(strategy.Name, StrategyErrorType.NotFilterKind, String.Format("Strategy '{0}' must be of filter type", strategy.Name));
                        }
                        // The filter strings are gathered again for each strategy, so every
                        // wrapper receives the full combined list. For example, filters yielding
                        // {"a"} and {"b"} with two strategies give two wrappers, each holding
                        // ["a","b"].
                        List<string> filtersList = new List<string>();
                        if (filterList != null)
                        {
                            foreach (var filter in filterList)
                            {
                                filtersList.AddRange(filter.GetFilters() as string[]);
                            }
                        }
                        var predicate = new FilterStrategyWrapper<T0>(strategy, filtersList.ToArray());
                        if (predicate != null)
                        {
                            composite.AddPredicate(predicate);
                            predicates++;
                        }
                    }
                }
            }
            // Returns null, not an empty composite, when nothing was added: for example, when
            // strategyList is null, empty, or holds only null entries.
            return predicates > 0 ? composite : null;
        }
        #endregion
    }

}
