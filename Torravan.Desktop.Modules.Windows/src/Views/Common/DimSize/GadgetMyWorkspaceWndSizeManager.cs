/*
 * Keeps a gadget window's minimum size as the widest registered panel by the sum of panel heights,
 * plus a fixed border delta and a margin of 1. Every add, remove, refresh or change on a
 * registered MSize recalculates and then raises MinSize. Writes go through the base lock-aware
 * setters, so while LockMinSize is set the result is stored in MinSizeHide.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Common.DimSize
{
  internal class GadgetMyWorkspaceWndSizeManager : SizeManager, IGadgetMyWorkspaceWndSizeManager
  {
    readonly IUnityContainer container;

    public GadgetMyWorkspaceWndSizeManager(IUnityContainer container): base(container)
    {
      this.container = container;
    }

    /// <summary>
    /// The border delta of 4x56 is set after the defaults, and it is added only when some panel has
    /// a nonzero size.
    /// </summary>
    public void Init(double defaultMinWidth, double defaultMinHeight)
    {
      MinSize = container.Resolve<IMSize>();
      MinSizeHide = container.Resolve<IMSize>();
      MinSize.PropertyChanged += MinSize_PropertyChanged;
      MinSize.Width = this.defaultMinWidth = defaultMinWidth ;
      MinSize.Height = this.defaultMinHeight  = defaultMinHeight;

      DeltaMainBorder = container.Resolve<IMSize>();
      DeltaMainBorder.Width = 4;
      DeltaMainBorder.Height = 56;
    }

    /// <summary>
    /// Detaches only the MinSize relay; handlers hooked on MSize objects stay until RemoveMinSize.
    /// </summary>
    public void Release()
    {
      MinSize.PropertyChanged -= MinSize_PropertyChanged;
      ListResizeContainer.Clear();
    }

    private void MinSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged("MinSize");
    }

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
    /// A repeated name appends to the existing panel's list, and every call hooks its mSize and
    /// overwrites the panel's visibility with the latest value.
    /// </summary>
    public void AddMinSize(string nameContainer, MSize mSize, Visibility isVisible)
    {
      if (!ListResizeContainer.ContainsKey(nameContainer))
      {
        IGestPanelSize gestPanelSize = container.Resolve<IGestPanelSize>();
        ListResizeContainer.Add(nameContainer, gestPanelSize);
        mSize.PropertyChanged += mSize_PropertyChanged;
        gestPanelSize.ListMinSize.Add(mSize);
        gestPanelSize.IsVisible = isVisible;
      }
      else
      {
        IGestPanelSize gestPanelSize = ListResizeContainer[nameContainer] as IGestPanelSize;
        mSize.PropertyChanged += mSize_PropertyChanged;
        gestPanelSize.ListMinSize.Add(mSize);
        gestPanelSize.IsVisible = isVisible;
      }
      RecalcMinSize();
      OnPropertyChanged("MinSize");
    }

    /// <summary>
    /// Drops the whole named panel with every MSize in it, but unhooks only the mSize passed in. An
    /// unknown name still unhooks that mSize and recalculates.
    /// </summary>
    public void RemoveMinSize(string nameContainer, MSize mSize)
    {
      if (ListResizeContainer.ContainsKey(nameContainer))
      {
        IGestPanelSize gestPanelSize = ListResizeContainer[nameContainer] as IGestPanelSize;
        if (gestPanelSize != null)
          gestPanelSize.ListMinSize.Clear();
        ListResizeContainer.Remove(nameContainer);
      }
      mSize.PropertyChanged -= mSize_PropertyChanged;
      RecalcMinSize();
      OnPropertyChanged("MinSize");
    }

    /// <summary>
    /// For example, panels 200x100 and 150x80 give 200 wide and 180 high. The delta brings this to
    /// 204x236, and defaults of 300x200 give 301x237. With no panels, the delta is skipped and the
    /// result is the defaults plus 1.
    /// </summary>
    protected void RecalcMinSize()
    {
      double max_Width = 0;
      double sum_Height = 0;

      foreach (DictionaryEntry _GestPanel in ListResizeContainer)
      {
        var gestPanelSize = _GestPanel.Value as IGestPanelSize;
        // Hidden panels still count here, but CalcPanel adds only their EmptySize.
        if (gestPanelSize.IsVisible != Visibility.Collapsed)
        {
          double width = 0;
          double height = 0;
          CalcPanel(gestPanelSize, out width, out height);
          max_Width = ToolSize.GetTheGreatestMinSize(new List<double>() { max_Width, width });
          sum_Height = sum_Height + height;
        }
      }

      if (DeltaMainBorder != null)
      {
        // Adds the border only when both sums are nonzero, so an empty window is not padded.
        if (max_Width != 0 && sum_Height != 0)
        {
          max_Width = max_Width + DeltaMainBorder.Width;
          sum_Height = sum_Height + DeltaMainBorder.Height;
        }
      }

      max_Width = ToolSize.GetTheGreatestMinLong(defaultMinWidth, max_Width) + 1;
      sum_Height = ToolSize.GetTheGreatestMinLong(defaultMinHeight, sum_Height) + 1;

      // The lock-aware getter compares against the size that the next write will actually hit.
      if (GetMinWidth() != max_Width)
        SetMinWidth(max_Width);

      if (GetMinHeight() != sum_Height)
        SetMinHeight(sum_Height);
    }
  }
}
