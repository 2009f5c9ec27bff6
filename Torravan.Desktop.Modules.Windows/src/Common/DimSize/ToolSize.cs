/*
 * Provides static helpers for sizes: parsing a "width;height" option string and taking the
 * component-wise maximum of sizes or lengths. The size managers call the double overloads to fold
 * panel widths into running maxima and to apply fixed floors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Globalization;

namespace Torravan.Desktop.Modules.Windows.Common.DimSize
{
  public class ToolSize
  {
    /// <summary>
    /// Always returns true. Null or malformed input, or input without exactly two parts, leaves
    /// width and height at 0. Both parts must parse before either is used. Parsing uses
    /// NumberStyles.Float with the current culture, so "120.5;80" gives 120.5 and 80 where '.' is
    /// the decimal separator.
    /// </summary>
    public static bool GetSize(string optionName, out double width, out double height)
    {
      width = 0;
      height = 0;
      switch (optionName)
      {
        case null:
          break;
        default:
          string[] valuesize = optionName.Split(';');
          double readWidth = 0;
          double readHeight = 0;
          if (valuesize.Length == 2)
          {
            if (Double.TryParse(valuesize[0], NumberStyles.Float, null, out readWidth)
            && Double.TryParse(valuesize[1], NumberStyles.Float, null, out readHeight))
            {
              width = readWidth;
              height = readHeight;
            }
          }
          break;
      }
      return true;
    }

    //Without name
    public static Size GetTheGreatestMinSize(List<Size> listSize)
    {
      // Starts from the first element rather than from zero, so an all-negative list keeps its own
      // values; an empty list returns 0x0. For example, 100x50 and 80x70 give 100x70.
      Size size = new Size(0, 0);
      bool firstTurnIsOver = false;
      foreach (Size _Size in listSize)
      {
        if (!firstTurnIsOver)
        {
          size = _Size;
          firstTurnIsOver = true;
          continue;
        }

        size.Width = _Size.Width < size.Width ? size.Width : _Size.Width;
        size.Height = _Size.Height < size.Height ? size.Height : _Size.Height;
      }
      return size;
    }

    //list of ControlSize with Name
    public static MSize GetTheGreatestMinSize(ObservableCollection<MSize> listSize)
    {
      // Same component-wise maximum as the Size overload; an empty collection returns a new 0x0
      // MSize.
      MSize mSize = new MSize() { Width = 0, Height = 0 };
      bool firstTurnIsOver = false;
      foreach (MSize _MSize in listSize)
      {
        if (!firstTurnIsOver)
        {
          mSize = _MSize;
          firstTurnIsOver = true;
          continue;
        }

        mSize.Width = _MSize.Width < mSize.Width ? mSize.Width : _MSize.Width;
        mSize.Height = _MSize.Height < mSize.Height ? mSize.Height : _MSize.Height;
      }
      return mSize;
    }

    public static Size GetTheGreatestMinSize(Size size1, Size size2)
    {
      Size trueSize = new Size(0, 0)
      {
        Width = size1.Width < size2.Width ? size2.Width : size1.Width,
        Height = size1.Height < size2.Height ? size2.Height : size1.Height
      };
      return trueSize;
    }

    /// <summary>
    /// Returns the larger value, or width1 when they are equal; the managers use it as a floor, as
    /// in (350, x).
    /// </summary>
    public static double GetTheGreatestMinLong(double width1, double width2)
    {
      return width1 < width2 ? width2 : width1;
    }
    
    /// <summary>
    /// Maximum of the list, seeded by its first element; an empty list returns 0.
    /// </summary>
    public static double GetTheGreatestMinSize(List<double> listLonger)
    {
      double longer = 0;
      bool firstTurnIsOver = false;
      foreach (Double _LongerFromList in listLonger)
      {
        if (!firstTurnIsOver)
        {
          longer = _LongerFromList;
          firstTurnIsOver = true;
          continue;
        }

        longer = _LongerFromList < longer ? longer : _LongerFromList;
      }
      return longer;
    }
  }
}
