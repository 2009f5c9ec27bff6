/*
 * Walks up from an element to its nearest ancestor of a given type, trying the visual tree first
 * and falling back to the logical Parent of a FrameworkElement.
 */
using System.Windows;
using System.Windows.Media;

namespace Torravan.Desktop.Modules.Windows.Common.DimSize
{
  public class ToolsWindow
  {
    /// <summary>
    /// Recursive. The child itself is never tested, and null is returned when the chain ends before
    /// a T is found.
    /// </summary>
    public static T FindParent<T>(DependencyObject child) where T : DependencyObject
    {
      DependencyObject parentObject = VisualTreeHelper.GetParent(child) as DependencyObject;
      if (parentObject == null)
      {
        parentObject = child as FrameworkElement == null ? null : ((FrameworkElement)child).Parent;
      }
      if (parentObject == null)
      {
        return null;
      }
      T parent = parentObject as T;
      if (parent != null)
      {
        return parent;
      }
      else
      {
        return FindParent<T>(parentObject);
      }
    }
  }
}
