/*
 * Picks a background brush for a list row by its position. Even-indexed ListViewItem rows, and
 * every other input, get the same base color, while odd-indexed rows get a lighter version of it
 * made by WinForms ControlPaint.Light. The color is copied into a System.Drawing color for that
 * call and then back into a WPF color. ConvertBack returns null, so the converter only works in
 * one direction.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace Torravan.Desktop.Modules.Windows.Controls.Views.Workbins.CommandAssembler
{
  /// <summary>
  /// Convert target a color of dim for difference along same level of the items
  /// Manage colors for Odd and even items
  /// </summary>
  [ValueConversion(typeof(ListViewItem), typeof(string))]
  public class ColorLightConverter : IValueConverter
  {
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      ListViewItem item = value as ListViewItem;
      TreeViewItem treeItem = value as TreeViewItem;
      if (item != null)
      {

        // ItemsControlFromItemContainer gives the control that generated this container; a row
        // that is not hosted in a ListView falls back to the base color.
        ListView itemsControl = ItemsControl.ItemsControlFromItemContainer(item) as ListView;
        if (itemsControl == null)
          return new SolidColorBrush(Color.FromRgb(0xfb, 0xd3, 0xc5));

        // Rows 0, 2, 4 keep the base color and rows 1, 3, 5 get the lighter one. An index of -1
        // gives -1 % 2 = -1, so it also takes the lighter path.
        int index = itemsControl.ItemContainerGenerator.IndexFromContainer(item);
        if (index % 2 == 0)
          return new SolidColorBrush(Color.FromRgb(0xfb, 0xd3, 0xc5));
        Color tempColor = Color.FromRgb(0xfb, 0xd3, 0xc5);
        // ControlPaint.Light only accepts a System.Drawing.Color, so all four channels, alpha
        // included, are copied across first.
        System.Drawing.Color SearchColor = System.Drawing.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);

        System.Drawing.Color lightPickedColor = System.Windows.Forms.ControlPaint.Light(SearchColor);
        return new SolidColorBrush(Color.FromArgb(lightPickedColor.A,
                        lightPickedColor.R,
                        lightPickedColor.G,
                        lightPickedColor.B));

      }

      // A TreeViewItem, or any value that is not a ListViewItem, gets the base color whatever its
      // position.
      if (treeItem != null)
      {

        return new SolidColorBrush(Color.FromRgb(0xfb, 0xd3, 0xc5));
      }
      else
        return new SolidColorBrush(Color.FromRgb(0xfb, 0xd3, 0xc5));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return null;
    }

    #endregion
  }
}
