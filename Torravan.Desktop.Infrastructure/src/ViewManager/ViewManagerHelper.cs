/*
 * Declares the ViewActivator dependency property with a default of null; it uses Register rather
 * than RegisterAttached, so it belongs to ViewManagerHelper instances.
 */
using System.Windows;

namespace Torravan.Desktop.Infrastructure.ViewManager
{
    public class ViewManagerHelper : DependencyObject
    {
        public static readonly DependencyProperty ViewActivatorProperty =
            DependencyProperty.Register("ViewActivator", typeof(ViewActivator), typeof(ViewManagerHelper),
                                        new UIPropertyMetadata(null));
    }
}
