/*
 * InstantiatedView pairs a created view with its name and region manager, and InstantiatedViews is
 * a list of them bound to one region.
 */
using System.Collections.Generic;
using Microsoft.Practices.Composite.Regions;

namespace Torravan.Desktop.Infrastructure.ViewManager
{
    public class InstantiatedView
    {
        public string ViewName { get; set; }
        public object View { get; set; }
        public IRegionManager RegionManager { get; set; }
    }

    public class InstantiatedViews : List<InstantiatedView>
    {
        public IRegion Region { get; set; }

        /// <summary>
        /// Linear search returning the first view with exactly that name, or null when none
        /// matches.
        /// </summary>
        public InstantiatedView GetViewByName(string viewName)
        {
            foreach (InstantiatedView view in this)
            {
                if (view.ViewName == viewName)
                {
                    return view;
                }
            }
            return null;
        }
    }
}
