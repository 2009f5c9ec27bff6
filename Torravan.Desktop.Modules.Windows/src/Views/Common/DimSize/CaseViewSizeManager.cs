/*
 * Computes a case view's minimum size from named panels split into two columns. Panels whose names
 * match views in the owner's InteractionWorksheetRegion form the right column; all others form the
 * left column. Init must run before anything else, and OwnerView must be set before recalculation
 * so that the region and option lookups see the right view. Changes on MinSize, MinSizeLeft and
 * MinSizeRight are relayed as this object's own PropertyChanged, and Release detaches those
 * relays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Common.DimSize
{
  public class CaseViewSizeManager : SizeManager, ICaseViewSizeManager
  {
    /// <summary>
    /// This field hides the base container; both are assigned the same instance.
    /// </summary>
    readonly IUnityContainer container;
    readonly IViewManager viewManager;

    #region in out parameters

    public CaseViewSizeManager(IUnityContainer container, IViewManager viewManager)
      : base(container)
    {
      this.container = container;
      this.viewManager = viewManager;
    }

    /// <summary>
    /// Detaches the three IMSize relays and empties the panel table; it needs Init to have run,
    /// otherwise the sizes are null.
    /// </summary>
    public void Release()
    {
      ListResizeContainer.Clear();
      MinSizeLeft.PropertyChanged -= MinSizeLeft_PropertyChanged;
      MinSize.PropertyChanged -= MinSize_PropertyChanged;
      MinSizeRight.PropertyChanged -= MinSizeRight_PropertyChanged;
    }

    /// <summary>
    /// Stores the defaults as the floors used by RecalcMinSize. DeltaMainBorder starts at 0x0 here,
    /// so it adds nothing unless set later through its public setter.
    /// </summary>
    public void Init(double defaultMinWidth, double defaultMinHeight)
    {
      MinSize = container.Resolve<IMSize>();
      MinSizeHide = container.Resolve<IMSize>();
      MinSize.PropertyChanged += MinSize_PropertyChanged;

      MinSizeLeft = container.Resolve<IMSize>();
      MinSizeLeft.PropertyChanged += MinSizeLeft_PropertyChanged;
      MinSizeRight = container.Resolve<IMSize>();
      MinSizeRight.PropertyChanged += MinSizeRight_PropertyChanged;

      DeltaMainBorder = container.Resolve<IMSize>();
      DeltaMainBorder.Width = 0;
      DeltaMainBorder.Height = 0;

      MinSize.Width = this.defaultMinWidth = defaultMinWidth;
      MinSize.Height = this.defaultMinHeight = defaultMinHeight;
    }

    #endregion in out parameters

    /// <summary>
    /// Passed to the view manager and to WindowsOptions on every recalculation.
    /// </summary>
    public object OwnerView { get; set; }

    private void MinSizeRight_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged("MinSizeRight");
    }

    private void MinSizeLeft_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged("MinSizeLeft");
    }

    private void MinSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged("MinSize");
    }

    private double _WidthSideButtonItemsControl;

    public double WidthSideButtonItemsControl
    {
      get { return _WidthSideButtonItemsControl; }
      set
      {
        _WidthSideButtonItemsControl = value;
        OnPropertyChanged("WidthSideButtonItemsControl");
      }
    }

    private IMSize _MinSizeLeft;

    public IMSize MinSizeLeft
    {
      get { return _MinSizeLeft; }
      private set
      {
        _MinSizeLeft = value;
        OnPropertyChanged("MinSizeLeft");
      }
    }

    private IMSize _MinSizeRight;

    public IMSize MinSizeRight
    {
      get { return _MinSizeRight; }
      private set
      {
        _MinSizeRight = value;
        OnPropertyChanged("MinSizeRight");
      }
    }

    /// <summary>
    /// Finds the entry by scanning, and an unknown name changes nothing. The minimum is
    /// recalculated either way.
    /// </summary>
    public void Refresh(string nameContainer, bool visible)
    {
      foreach (DictionaryEntry _GestPanel in ListResizeContainer)
      {
        var currentKey = _GestPanel.Key as string;
        if (currentKey == nameContainer)
        {
          var gestPanelSize = _GestPanel.Value as IGestPanelSize;
          if (gestPanelSize == null)
            break;
          gestPanelSize.IsVisible = visible ? Visibility.Visible : Visibility.Collapsed;
          break;
        }
      }

      RecalcMinSize();
      OnPropertyChanged("MinSize");
    }

    private void mSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      RecalcMinSize();
      OnPropertyChanged("MinSize");
    }

    /// <summary>
    /// Only the first registration for a name is kept. A duplicate returns false and its mSize is
    /// not hooked. No recalculation happens here; it waits for Refresh, RefreshAll or a change on a
    /// registered mSize.
    /// </summary>
    public bool AddMinSize(string nameContainer, MSize mSize, Visibility isVisible)
    {
      if (!ListResizeContainer.ContainsKey(nameContainer))
      {
        IGestPanelSize gestPanelSize = container.Resolve<IGestPanelSize>();
        ListResizeContainer.Add(nameContainer, gestPanelSize);
        mSize.PropertyChanged += mSize_PropertyChanged;
        gestPanelSize.ListMinSize.Add(mSize);
        gestPanelSize.IsVisible = isVisible;
        return true;
      }

      return false;
    }

    public void RefreshAll()
    {
      RecalcMinSize();
      OnPropertyChanged("MinSize");
    }

    protected void RecalcMinSize()
    {
      // Names of the views in this region decide which panels belong to the right column.
      var views = viewManager.GetAllViewsInRegion(OwnerView, "InteractionWorksheetRegion");
      IList<string> inInteractionWorksheetRegionNameList = new List<string>();

      if (views != null)
      {
        foreach (var view in views)
        {
          var fEl = view as FrameworkElement;
          // Unnamed views are skipped, so they never move a panel to the right column.
          if (fEl != null && !String.IsNullOrEmpty(fEl.Name))
          {
            if (!inInteractionWorksheetRegionNameList.Contains(fEl.Name))
              inInteractionWorksheetRegionNameList.Add(fEl.Name);
          }
        }
      }


      double minLeftWidthOnTop = 0;       // Panel in register SwitchWorkspace 
      double minLeftHeightOnTop = 0;

      double minRightWidthInBound = 0;
      double minRightHeightInBound = 0;

      foreach (DictionaryEntry _GestPanel in ListResizeContainer)
      {
        var currentKey = _GestPanel.Key as string;
        // Every value comes from AddMinSize, which always stores a resolved IGestPanelSize.
        var gestPanelSize = _GestPanel.Value as IGestPanelSize;
        
        // Hidden panels pass this test, but CalcPanel adds only their EmptySize.
        if (gestPanelSize.IsVisible != Visibility.Collapsed)
        {
          double width = 0;
          double height = 0;
          CalcPanel(gestPanelSize, out width, out height);
          // Each column takes the widest panel and stacks heights as a sum.
          if (!inInteractionWorksheetRegionNameList.Contains(currentKey)) //Register in site - Switch Workspace, only Left Region
          {
            minLeftWidthOnTop = ToolSize.GetTheGreatestMinSize(new List<double>() { minLeftWidthOnTop, width });
            minLeftHeightOnTop = minLeftHeightOnTop + height;
          }
          else
          {
            minRightWidthInBound = ToolSize.GetTheGreatestMinSize(new List<double>() { minRightWidthInBound, width });
            minRightHeightInBound = minRightHeightInBound + height;
          }
        }
      }

      // Logs the raw column widths before any floor is applied.
      TraceHelperSize.DebugFormat("RecalcMinSize: widthTotalRight[{0}] widthTotalLeft[{1}]", minRightWidthInBound, minLeftWidthOnTop);

      // The left column is never narrower than 350.
      minLeftWidthOnTop = ToolSize.GetTheGreatestMinLong(350, minLeftWidthOnTop);

      // The left height floor is 42 when the option sizes the interaction bar to content,
      // otherwise 350.
      if (!WindowsOptions.Default.InteractionBarSizeCaseViewToContent(this.OwnerView))
        minLeftHeightOnTop = ToolSize.GetTheGreatestMinLong(350, minLeftHeightOnTop);  // need some size as default to show buttons and icons
      else
        minLeftHeightOnTop = ToolSize.GetTheGreatestMinLong(42, minLeftHeightOnTop);  // need some size as default to show buttons and icons

      double width1 = minLeftWidthOnTop;

      // A non-empty right column sits beside the left one, with an extra 11 between them.
      if (minRightWidthInBound != 0)
        width1 = width1 + minRightWidthInBound + 11;
        
      // The two columns share one row, so the height is the taller column.
      double height1 = ToolSize.GetTheGreatestMinLong(minLeftHeightOnTop, minRightHeightInBound); //in one row! Max not Summ

      if (DeltaMainBorder != null)
      {
        // After the floors, width1 is at least 350 and height1 at least 42, so the border delta is
        // added whenever DeltaMainBorder exists.
        if (width1 != 0 && height1 != 0)
        { //Only one of MainBorder need side effect (left LeftSwithWorkSpace)
          width1 = width1 + DeltaMainBorder.Width;
          height1 = height1 + DeltaMainBorder.Height;
        }
      }
      
      //Compare minSize
      width1 = ToolSize.GetTheGreatestMinLong(defaultMinWidth, width1);
      // The Init defaults act as a final floor on both dimensions.
      height1 = ToolSize.GetTheGreatestMinLong(defaultMinHeight, height1);
                 

      // The left width gets 18 added. The right width is whatever remains of the total after the
      // left width plus 18. For example, left panels 200x100 and 300x150 give 350x350 after the
      // floors; a right panel of 400x500 gives a total of 761x500 with a zero delta. Left then
      // becomes 368x350 and right becomes 393x500. Zero results leave the old values in place.
      if (MinSizeLeft.Width != minLeftWidthOnTop && minLeftWidthOnTop != 0)
        MinSizeLeft.Width = minLeftWidthOnTop + 18;

      if (MinSizeLeft.Height != minLeftHeightOnTop && minLeftHeightOnTop != 0)
        MinSizeLeft.Height = minLeftHeightOnTop;

      //Side effect - hiden left panel, so well set size after summ 
      if (MinSizeRight.Width != minRightWidthInBound && minRightWidthInBound != 0)
        MinSizeRight.Width = width1 - (minLeftWidthOnTop + 18);
        
      if (MinSizeRight.Height != minRightHeightInBound && minRightHeightInBound != 0)
        MinSizeRight.Height = minRightHeightInBound;

      // Assigned only on change to avoid needless notifications through the MinSize relay.
      if (MinSize.Width != width1)
        MinSize.Width = width1;
      if (MinSize.Height != height1)
        MinSize.Height = height1;

      TraceHelperSize.DebugFormat("RecalcMinSize: MinSizeLeft[{0},{1}], MinSizeRight[{2},{3}], MinSize[{4},{5}]", 
        MinSizeLeft.Width, MinSizeLeft.Height, MinSizeRight.Width, MinSizeRight.Height,
        MinSize.Width, MinSize.Height
        );
    }
  }
}
