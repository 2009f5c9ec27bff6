// Stub of the composite framework's WPF regions (Microsoft.Practices.Composite.Wpf.Regions): a
// region keeps its views with name and active flag; Views and ActiveViews are live filtered
// collections that report adds and removes with their index.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Composite.Regions;

[assembly: System.Windows.Markup.XmlnsDefinition("http://www.codeplex.com/CompositeWPF", "Microsoft.Practices.Composite.Wpf.Regions")]

namespace Microsoft.Practices.Composite.Wpf.Regions
{
  public class ItemMetadata
  {
    bool isActive;

    public ItemMetadata(object item) { Item = item; }

    public object Item { get; private set; }
    public string Name { get; set; }

    public bool IsActive
    {
      get { return isActive; }
      set
      {
        if (isActive == value) return;
        isActive = value;
        if (MetadataChanged != null) MetadataChanged(this, EventArgs.Empty);
      }
    }

    public event EventHandler MetadataChanged;
  }

  public class ViewsCollection : IViewsCollection
  {
    readonly ObservableCollection<ItemMetadata> list;
    readonly Predicate<ItemMetadata> filter;
    readonly List<object> current = new List<object>();

    public ViewsCollection(ObservableCollection<ItemMetadata> list, Predicate<ItemMetadata> filter)
    {
      this.list = list;
      this.filter = filter;
      foreach (var m in list) m.MetadataChanged += (s, e) => Refresh();
      list.CollectionChanged += (s, e) =>
      {
        if (e.NewItems != null) foreach (ItemMetadata m in e.NewItems) m.MetadataChanged += (s2, e2) => Refresh();
        Refresh();
      };
      Refresh();
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    void Refresh()
    {
      var next = list.Where(m => filter(m)).Select(m => m.Item).ToList();
      foreach (var old in current.Where(o => !next.Contains(o)).ToList())
      {
        var index = current.IndexOf(old);
        current.RemoveAt(index);
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, old, index));
      }
      foreach (var item in next.Where(o => !current.Contains(o)).ToList())
      {
        var index = next.IndexOf(item);
        current.Insert(index, item);
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
      }
    }

    protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
      if (CollectionChanged != null) CollectionChanged(this, e);
    }

    public IEnumerator<object> GetEnumerator() { return current.ToList().GetEnumerator(); }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
  }

  public class Region : IRegion
  {
    readonly ObservableCollection<ItemMetadata> itemMetadataCollection = new ObservableCollection<ItemMetadata>();
    IViewsCollection views, activeViews;

    protected ObservableCollection<ItemMetadata> ItemMetadataCollection { get { return itemMetadataCollection; } }

    public virtual IViewsCollection Views
    {
      get { return views ?? (views = new ViewsCollection(itemMetadataCollection, m => true)); }
    }

    public virtual IViewsCollection ActiveViews
    {
      get { return activeViews ?? (activeViews = new ViewsCollection(itemMetadataCollection, m => m.IsActive)); }
    }

    public IRegionManager RegionManager { get; set; }

    public IRegionManager Add(object view) { return Add(view, null, false); }
    public IRegionManager Add(object view, string viewName) { return Add(view, viewName, false); }

    /// <summary>
    /// With a scope, the view gets a new region manager of its own, else the region's; the view
    /// holds it (so the regions its XAML declares join it) and it is returned.
    /// </summary>
    public virtual IRegionManager Add(object view, string viewName, bool createRegionManagerScope)
    {
      if (viewName != null && GetView(viewName) != null)
        throw new InvalidOperationException(string.Format("A view named {0} is already in the region.", viewName));
      var manager = createRegionManagerScope ? RegionManager.CreateRegionManager() : RegionManager;
      var element = view as DependencyObject;
      if (element != null && manager != null) Regions.RegionManager.SetRegionManager(element, manager);
      itemMetadataCollection.Add(new ItemMetadata(view) { Name = viewName });
      return manager;
    }

    public virtual void Remove(object view) { itemMetadataCollection.Remove(Find(view)); }
    public virtual void Activate(object view) { Find(view).IsActive = true; }
    public virtual void Deactivate(object view) { Find(view).IsActive = false; }

    /// <summary>
    /// A null viewName is not rejected in this stub: GetView(null) returns the first view that was
    /// added without a name. The framework's Region.GetView throws ArgumentException for a null or
    /// empty name.
    /// </summary>
    public virtual object GetView(string viewName)
    {
      var metadata = itemMetadataCollection.FirstOrDefault(m => m.Name == viewName);
      return metadata == null ? null : metadata.Item;
    }

    ItemMetadata Find(object view)
    {
      var metadata = itemMetadataCollection.FirstOrDefault(m => m.Item == view);
      if (metadata == null) throw new ArgumentException("The view is not in the region.", "view");
      return metadata;
    }
  }

  /// <summary>Every view is active.</summary>
  public class AllActiveRegion : Region
  {
    public override IViewsCollection ActiveViews { get { return Views; } }

    public override void Deactivate(object view)
    {
      throw new InvalidOperationException("Views of this region cannot be deactivated.");
    }
  }

  /// <summary>At most one view is active; activating one deactivates the others.</summary>
  public class SingleActiveRegion : Region
  {
    public override void Activate(object view)
    {
      foreach (var active in ActiveViews.Where(v => v != view).ToList()) Deactivate(active);
      base.Activate(view);
    }
  }
}

namespace Microsoft.Practices.Composite.Presentation.Regions
{
  /// <summary>The later name of the Wpf AllActiveRegion.</summary>
  public class AllActiveRegion : Microsoft.Practices.Composite.Wpf.Regions.AllActiveRegion
  {
  }
}
