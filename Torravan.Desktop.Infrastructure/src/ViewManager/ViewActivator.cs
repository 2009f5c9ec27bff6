using System;

namespace Torravan.Desktop.Infrastructure.ViewManager
{
    /// <summary>
    /// Describes one view to place in a region. Defaults are no view type, condition or start
    /// event, no activation, order 0 and no sort index.
    /// </summary>
    public class ViewActivator
    {
        public ViewActivator()
        {
            Callback = null;
            ViewName = null;
            ActivateView = false;
            ActivateOrder = 0;
            CreateNewRegionManager = false;
            DynamicOnly = false;

            ViewType = null;
            Condition = null;
            StartEvent = null;
            SortIndexOrder = null;
        }

        public Func<object> Callback { get; set; }

        public Type ViewType { get; set; }

        public ContextEventDelegate StartEvent { get; set; }

        public ConditionDelegate Condition { get; set; }

        public string ViewName { get; set; }

        public string RegionName { get; set; }

        public bool ActivateView { get; set; }
        
        public int ActivateOrder { get; set; }

        public int? SortIndexOrder { get; set; }

        /// <summary>
        /// When region is switch the CreateNewRegionManager use to know if
        /// an new region manager must be created to manage this view
        /// </summary>
        public bool CreateNewRegionManager { get; set; }

        /// <summary>
        /// When we use View Activator, it's use to know if the object
        /// is from type managed by a region
        /// </summary>
        public bool DynamicOnly { get; set; }

        /// <summary>
        /// The callback runs on every call and nothing is cached here. With no callback the result
        /// is null.
        /// </summary>
        internal object GetPresenter()
        {
            if (Callback != null)
            {
                return Callback();
            }
            return null;
        }
    }
}
