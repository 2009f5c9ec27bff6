// Stub of the composite framework's WPF RegionManager (Microsoft.Practices.Composite.Wpf.Regions):
// the RegionName / RegionManager attached properties, the region adapters and their mappings. An
// element with a RegionName becomes a region, through the adapter mapped to its type, of the first
// region manager found on it or its parents once it is loaded, or as soon as that manager's regions
// are read (a view fills its own regions right after it is created, before it is loaded).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Practices.Composite.Regions;

namespace Microsoft.Practices.Composite.Wpf.Regions
{
  public class RegionManager : IRegionManager
  {
    public static readonly DependencyProperty RegionNameProperty =
      DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(OnSetRegionName));

    public static readonly DependencyProperty RegionManagerProperty =
      DependencyProperty.RegisterAttached("RegionManager", typeof(IRegionManager), typeof(RegionManager), null);

    static readonly List<WeakReference> pending = new List<WeakReference>();

    readonly RegionAdapterMappings mappings;
    readonly Dictionary<string, IRegion> regions = new Dictionary<string, IRegion>();

    public RegionManager(RegionAdapterMappings mappings)
    {
      this.mappings = mappings;
    }

    public IDictionary<string, IRegion> Regions
    {
      get
      {
        foreach (var reference in pending.ToList())
        {
          var element = reference.Target as FrameworkElement;
          if (element == null) pending.Remove(reference);
          else if (FindRegionManager(element) == this && !regions.ContainsKey(GetRegionName(element)) && TryAttach(element)) pending.Remove(reference);
        }
        return regions;
      }
    }

    public IRegionManager CreateRegionManager() { return new RegionManager(mappings); }

    public void AttachNewRegion(object regionTarget, string regionName)
    {
      var region = mappings.GetMapping(regionTarget.GetType()).Initialize(regionTarget);
      region.RegionManager = this;
      regions.Add(regionName, region);
    }

    public static void SetRegionName(DependencyObject regionTarget, string regionName) { regionTarget.SetValue(RegionNameProperty, regionName); }
    public static string GetRegionName(DependencyObject regionTarget) { return (string)regionTarget.GetValue(RegionNameProperty); }
    public static void SetRegionManager(DependencyObject target, IRegionManager value) { target.SetValue(RegionManagerProperty, value); }
    public static IRegionManager GetRegionManager(DependencyObject target) { return (IRegionManager)target.GetValue(RegionManagerProperty); }

    static void OnSetRegionName(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var element = d as FrameworkElement;
      if (element == null || DesignerProperties.GetIsInDesignMode(element)) return;
      if (element.IsLoaded && TryAttach(element)) return;
      var reference = new WeakReference(element);
      pending.Add(reference);
      RoutedEventHandler loaded = null;
      loaded = (s, a) => { if (!pending.Contains(reference) || TryAttach(element)) { pending.Remove(reference); element.Loaded -= loaded; } };
      element.Loaded += loaded;
    }

    static RegionManager FindRegionManager(FrameworkElement element)
    {
      for (DependencyObject o = element; o != null; o = LogicalTreeHelper.GetParent(o) ?? (o is Visual ? VisualTreeHelper.GetParent(o) : null))
      {
        var manager = GetRegionManager(o) as RegionManager;
        if (manager != null) return manager;
      }
      return null;
    }

    static bool TryAttach(FrameworkElement element)
    {
      var manager = FindRegionManager(element);
      if (manager == null) return false;
      manager.AttachNewRegion(element, GetRegionName(element));
      return true;
    }
  }

  public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
  {
    public IRegion Initialize(object regionTarget)
    {
      var region = CreateRegion();
      Adapt(region, (T)regionTarget);
      return region;
    }

    protected abstract void Adapt(IRegion region, T regionTarget);
    protected abstract IRegion CreateRegion();
  }

  /// <summary>Adapters by control type; a control without its own takes its nearest base type's.</summary>
  public class RegionAdapterMappings
  {
    readonly Dictionary<Type, IRegionAdapter> mappings = new Dictionary<Type, IRegionAdapter>();

    public void RegisterMapping(Type controlType, IRegionAdapter adapter) { mappings.Add(controlType, adapter); }

    public IRegionAdapter GetMapping(Type controlType)
    {
      for (var t = controlType; t != null; t = t.BaseType)
      {
        IRegionAdapter adapter;
        if (mappings.TryGetValue(t, out adapter)) return adapter;
      }
      throw new KeyNotFoundException("No region adapter for " + controlType);
    }
  }

  /// <summary>Shows the active view as the content.</summary>
  public class ContentControlRegionAdapter : RegionAdapterBase<ContentControl>
  {
    protected override void Adapt(IRegion region, ContentControl regionTarget)
    {
      ((INotifyCollectionChanged)region.ActiveViews).CollectionChanged += (s, e) => regionTarget.Content = region.ActiveViews.FirstOrDefault();
      regionTarget.Content = region.ActiveViews.FirstOrDefault();
    }

    protected override IRegion CreateRegion() { return new SingleActiveRegion(); }
  }

  /// <summary>Shows every view as an item; items already in the control move into the region.</summary>
  public class ItemsControlRegionAdapter : RegionAdapterBase<ItemsControl>
  {
    protected override void Adapt(IRegion region, ItemsControl regionTarget)
    {
      foreach (var item in regionTarget.Items.Cast<object>().ToList()) region.Add(item);
      regionTarget.Items.Clear();
      regionTarget.ItemsSource = region.Views;
    }

    protected override IRegion CreateRegion() { return new AllActiveRegion(); }
  }
}
