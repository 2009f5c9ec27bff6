/*
 * Holds the minimum-size state that window size managers share: a MinSize that views follow
 * through PropertyChanged, a parked copy used while the minimum is locked, a border delta, and a
 * table of named panels. Derived classes must resolve MinSize, MinSizeHide and DeltaMainBorder in
 * their Init before anything reads them. CalcPanel turns one registered panel into a width and
 * height. The protected Get/SetMin accessors send reads and writes to the visible or the parked
 * size, depending on LockMinSize.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Views.Common.DimSize;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Common.DimSize
{
  public abstract class SizeManager : ISizeManager, INotifyPropertyChanged
  {
    protected ITraceHelperSize TraceHelperSize;

    public SizeManager(IUnityContainer container)
    {
      this.container = container;
      TraceHelperSize = container.Resolve<ITraceHelperSize>();
    }

    /// <summary>
    /// Keys are container names and values are the IGestPanelSize objects that derived managers
    /// create in AddMinSize. Hashtable order is unspecified, which does not matter here because
    /// results are maxima and sums.
    /// </summary>
    protected Hashtable ListResizeContainer = new Hashtable();

    protected readonly IUnityContainer container;
    /// <summary>
    /// Floors stored by the derived Init methods; recalculated minimums are never set below them.
    /// </summary>
    protected double defaultMinWidth = 0;
    protected double defaultMinHeight = 0;

    private IMSize _MinSize;

    public IMSize MinSize
    {
      get { return _MinSize; }
      protected set
      {
        _MinSize = value;
        OnPropertyChanged("MinSize");
      }
    }

    /// <summary>
    /// Returns true when the width or the height differed from the given value; each differing
    /// value is written through SetWidthSilence/SetHeightSilence rather than the Width/Height
    /// setters, and equal values are left alone.
    /// </summary>
    public bool SetMinSizeSilent(double width, double height)
    {
      bool _Changed = false;
      if (_MinSize.Width != width)
      {
        _MinSize.SetWidthSilence(width);
        _Changed = true;
      }
      if (_MinSize.Height != height)
      {
        _MinSize.SetHeightSilence(height);
        _Changed = true;
      }
      return _Changed;
    }

    public void SetMinSizeHeightWithoutPropertyChange(double height)
    {
      _MinSize.SetHeightSilence(height);
    }

    public void SetMinSizeWidthWithoutPropertyChange(double width)
    {
      _MinSize.SetWidthSilence(width);
    }

    private IMSize _DeltaMainBorder;

    public IMSize DeltaMainBorder
    {
      get { return _DeltaMainBorder; }
      set
      {
        _DeltaMainBorder = value;
        OnPropertyChanged("DeltaMainBorder");
      }
    }

    

    private bool _LockMinSize = false;
    protected IMSize MinSizeHide = null;

    /// <summary>
    /// Locking parks the current minimum in MinSizeHide and zeroes MinSize; unlocking copies it
    /// back. For example, 800x600 becomes 0x0 when locked; a SetMinWidth(900) while locked lands in
    /// MinSizeHide; unlocking then gives 900x600. Both notifications fire even when the value did
    /// not change.
    /// </summary>
    public bool LockMinSize
    {
      get { return _LockMinSize; }
      set
      {
        var changed = false;
        if (_LockMinSize != value)
        {
          changed = true;
        }

        _LockMinSize = value;
        if (changed)
        {
          if (_LockMinSize)
          {
            MinSizeHide.Width = MinSize.Width;
            MinSizeHide.Height = MinSize.Height;
            MinSize.Width = 0;
            MinSize.Height = 0;
          }
          else
          {
            MinSize.Width = MinSizeHide.Width;
            MinSize.Height = MinSizeHide.Height;
          }
        }
        OnPropertyChanged("MinSize");
        OnPropertyChanged("LockMinSize");
      }
    }

    protected void SetMinWidth(double val)
    {
      if (!LockMinSize)
        MinSize.Width = val;
      else
        MinSizeHide.Width = val;
    }

    protected void SetMinHeight(double val)
    {
      if (!LockMinSize)
        MinSize.Height = val;
      else
        MinSizeHide.Height = val;
    }

    protected double GetMinWidth()
    {
      if (LockMinSize)
        return MinSizeHide.Width;
        return MinSize.Width;
    }

    protected double GetMinHeight()
    {
      if (LockMinSize)
        return MinSizeHide.Height;

        return MinSize.Height;
    }

    /// <summary>
    /// Takes the largest width and height among ListMinSize entries, plus OffsetSizeIsVisible, only
    /// when the list exists and the panel is Visible; EmptySize is always added. For example,
    /// entries 100x40 and 80x60 with offset 5x5 and empty 2x2 give 107x67, while a Hidden panel
    /// gives just 2x2.
    /// </summary>
    protected void CalcPanel(IGestPanelSize gestPanelSize, out double width, out double height)
    {
      width = 0;
      height = 0;
      if (gestPanelSize.ListMinSize != null && gestPanelSize.IsVisible == Visibility.Visible)
      {
        foreach (MSize _MSize in gestPanelSize.ListMinSize)
        {
          if (width < _MSize.Width)
          {
            width = _MSize.Width;
          }
          if (height < _MSize.Height)
          {
            height = _MSize.Height;
          }
        }
        width = width + gestPanelSize.OffsetSizeIsVisible.Width;
        height = height + gestPanelSize.OffsetSizeIsVisible.Height;
      }
      width = width + gestPanelSize.EmptySize.Width;
      height = height + gestPanelSize.EmptySize.Height;
    }

    #region resize container

    public delegate void ForcingResizeParent(object sender, ResizeEventArgs e);

    public event ForcingResizeParent SizeToChanged;

    /// <summary>
    /// Raises SizeToChanged with this manager as sender; does nothing when no handler is attached.
    /// </summary>
    public virtual void CallParentToResize(ResizeEventArgs e)
    {
      if (SizeToChanged != null)
        SizeToChanged(this, e);
    }
    #endregion resize container

    #region Property Changed
    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string name)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(name));
    }
    #endregion
  }
}
