/*
 * Keeps an interaction window's minimum size as the widest registered panel by the sum of panel
 * heights, plus a border delta of 4x56 and a margin of 1. Add, refresh and changes on a registered
 * MSize recalculate and raise MinSize; RemoveMinSize only unregisters. Results go through the base
 * lock-aware setters.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Common.DimSize
{
  internal class InteractionSizeManager : SizeManager, IInteractionSizeManager
  {
    /// <summary>
    /// Uses the container held by the base class.
    /// </summary>
    public InteractionSizeManager(IUnityContainer container): base(container)
    {
    }

    /// <summary>
    /// The defaults become the floors for every later recalculation.
    /// </summary>
    public void Init(double defaultMinWidth ,double defaultMinHeight)
    {
      MinSize = container.Resolve<IMSize>();
      MinSizeHide = container.Resolve<IMSize>();
      MinSize.PropertyChanged += MinSize_PropertyChanged;
      MinSize.Width = this.defaultMinWidth = defaultMinWidth;
      MinSize.Height = this.defaultMinHeight = defaultMinHeight;

      DeltaMainBorder = container.Resolve<IMSize>();
      DeltaMainBorder.Width = 4;
      DeltaMainBorder.Height = 56;
    }

    /// <summary>
    /// Detaches only the MinSize relay and empties the table.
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
    /// A repeated name appends to that panel's list; each call hooks its mSize, replaces the
    /// panel's visibility and recalculates.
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
    /// Clears and removes the whole named panel and unhooks the given mSize, but does not
    /// recalculate, so MinSize keeps its old value until the next add, refresh or change.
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
    }

    /// <summary>
    /// For example, one visible panel of 250x120 becomes 254x176 with the delta; defaults of
    /// 200x300 then give 255x301.
    /// </summary>
    protected void RecalcMinSize()
    {
      double max_Width = 0;
      double sum_Height = 0;

      foreach (DictionaryEntry _GestPanel in ListResizeContainer)
      {
        var gestPanelSize = _GestPanel.Value as IGestPanelSize;
        // A Hidden panel passes this test but contributes only its EmptySize through CalcPanel.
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
        // No border is added while either sum is 0, for instance when nothing is registered.
        if (max_Width != 0 &&  sum_Height != 0)
        { 
          max_Width = max_Width + DeltaMainBorder.Width;
          sum_Height = sum_Height + DeltaMainBorder.Height;
        }
      }

      // The floor is applied first and then 1 is added, so the minimum is always at least the
      // default plus 1.
      max_Width = ToolSize.GetTheGreatestMinLong(defaultMinWidth, max_Width) + 1;
      sum_Height = ToolSize.GetTheGreatestMinLong(defaultMinHeight, sum_Height) + 1;
      
      // While LockMinSize is set, this compares and writes the parked MinSizeHide instead of
      // MinSize.
      if(GetMinWidth() != max_Width)
        SetMinWidth(max_Width);
      
      if(GetMinHeight() != sum_Height)
        SetMinHeight(sum_Height);
    }
  }
}
