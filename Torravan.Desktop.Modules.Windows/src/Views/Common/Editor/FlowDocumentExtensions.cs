using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Editor
{
    public static class FlowDocumentExtensions
    {
        /// <summary>
        /// The elements of type T the element holds, at any depth, in document order.
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject element) where T : DependencyObject
        {
            foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>())
            {
                if (child is T) yield return (T)child;
                foreach (var descendant in FindChildren<T>(child)) yield return descendant;
            }
        }
    }
}
