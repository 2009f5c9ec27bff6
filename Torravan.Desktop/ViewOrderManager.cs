using System;
using System.Windows;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ViewManager;

namespace Torravan.Desktop
{
    /// <summary>
    /// Orders the views of a region from the options "views.&lt;region&gt;.order" and
    /// "views.&lt;region&gt;.activate-order": comma-separated view names, the first at 1. A view
    /// that is not listed, or known only as an object, keeps the default.
    /// </summary>
    internal class ViewOrderManager : IViewOrderManager
    {
        private readonly IConfigManager configManager;

        public ViewOrderManager(IConfigManager configManager)
        {
            this.configManager = configManager;
        }

        public int GetViewOrder(DependencyObject view, int defaultOrder) { return defaultOrder; }

        public int GetViewOrder(string regionName, string viewName, int defaultOrder)
        {
            return GetOrder("views." + regionName + ".order", viewName, defaultOrder);
        }

        public int GetActivateOrder(DependencyObject view, int defaultOrder) { return defaultOrder; }

        public int GetActivateOrder(string regionName, string viewName, int defaultOrder)
        {
            return GetOrder("views." + regionName + ".activate-order", viewName, defaultOrder);
        }

        private int GetOrder(string key, string viewName, int defaultOrder)
        {
            var names = (configManager.GetValue(key, "") as string ?? "").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int index = Array.IndexOf(names, viewName);
            return index < 0 ? defaultOrder : index + 1;
        }
    }
}
