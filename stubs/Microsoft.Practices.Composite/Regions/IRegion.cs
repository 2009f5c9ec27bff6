// Stub of the composite framework's region interfaces (Microsoft.Practices.Composite.Regions);
// the WPF implementations are in Wpf/Regions.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Microsoft.Practices.Composite.Regions
{
  public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
  {
  }

  public interface IRegion
  {
    IViewsCollection Views { get; }
    IViewsCollection ActiveViews { get; }
    IRegionManager RegionManager { get; set; }
    IRegionManager Add(object view);
    IRegionManager Add(object view, string viewName);
    IRegionManager Add(object view, string viewName, bool createRegionManagerScope);
    void Remove(object view);
    void Activate(object view);
    void Deactivate(object view);
    object GetView(string viewName);
  }

  public interface IRegionManager
  {
    IDictionary<string, IRegion> Regions { get; }
    IRegionManager CreateRegionManager();
  }

  public interface IRegionAdapter
  {
    IRegion Initialize(object regionTarget);
  }
}
