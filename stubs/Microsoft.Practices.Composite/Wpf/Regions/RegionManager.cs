// Stub of the composite framework's WPF RegionManager (Microsoft.Practices.Composite.Wpf.Regions):
// the RegionName / RegionManager attached properties, the region adapters and their mappings. An
// element with a RegionName becomes a region, through the adapter mapped to its type, of the first
// region manager found on it or its parents: as soon as it inherits one, or else once it is loaded.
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
      DependencyProperty.RegisterAttached("RegionManager", typeof(IRegionManager), typeof(RegionManager),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, OnSetRegionManager));

    static readonly DependencyProperty IsAttachedProperty =
      DependencyProperty.RegisterAttached("IsAttached", typeof(bool), typeof(RegionManager), new PropertyMetadata(false));

    readonly RegionAdapterMappings mappings;

    public RegionManager(RegionAdapterMappings mappings)
    {
      this.mappings = mappings;
      Regions = new Dictionary<string, IRegion>();
    }

    public IDictionary<string, IRegion> Regions { get; private set; }

    public IRegionManager CreateRegionManager() { return new RegionManager(mappings); }

    public void AttachNewRegion(object regionTarget, string regionName)
    {
      var region = mappings.GetMapping(regionTarget.GetType()).Initialize(regionTarget);
      region.RegionManager = this;
      Regions.Add(regionName, region);
    }

    public static void SetRegionName(DependencyObject regionTarget, string regionName) { regionTarget.SetValue(RegionNameProperty, regionName); }
    public static string GetRegionName(DependencyObject regionTarget) { return (string)regionTarget.GetValue(RegionNameProperty); }
    public static void SetRegionManager(DependencyObject target, IRegionManager value) { target.SetValue(RegionManagerProperty, value); }
    public static IRegionManager GetRegionManager(DependencyObject target) { return (IRegionManager)target.GetValue(RegionManagerProperty); }

    static void OnSetRegionName(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var element = d as FrameworkElement;
      if (element == null || DesignerProperties.GetIsInDesignMode(element)) return;
      RoutedEventHandler loaded = null;
      loaded = (s, a) => { if ((bool)element.GetValue(IsAttachedProperty) || TryAttach(element)) element.Loaded -= loaded; };
      if (!element.IsLoaded || !TryAttach(element)) element.Loaded += loaded;
    }

    /// <summary>A window's views are put in its regions before it is shown: a region joins the
    /// region manager its element inherits from the window (or view) it is set on.</summary>
    static void OnSetRegionManager(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var element = d as FrameworkElement;
      if (element != null && e.NewValue != null && GetRegionName(element) != null && !(bool)element.GetValue(IsAttachedProperty))
        TryAttach(element);
    }

    static bool TryAttach(FrameworkElement element)
    {
      for (DependencyObject o = element; o != null; o = LogicalTreeHelper.GetParent(o) ?? (o is Visual ? VisualTreeHelper.GetParent(o) : null))
      {
        var manager = GetRegionManager(o) as RegionManager;
        if (manager != null)
        {
          if (manager.Regions.ContainsKey(GetRegionName(element))) return false;
          manager.AttachNewRegion(element, GetRegionName(element));
          element.SetValue(IsAttachedProperty, true);
          return true;
        }
      }
      return false;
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
