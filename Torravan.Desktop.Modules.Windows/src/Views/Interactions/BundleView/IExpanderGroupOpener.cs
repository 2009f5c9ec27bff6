/*
 * Declares a coordinator for a group of WPF Expanders. Elements are added with a choice to
 * collapse the others and, optionally, whether they may themselves collapse. GetExpander returns
 * the expander for an element. RequestHeight asks for height and returns bool, with force to
 * insist.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView
{
    public interface IExpanderGroupOpener
    {
        void Add(FrameworkElement frameworkElementToOpen, bool collapseOthers);
        void Add(FrameworkElement frameworkElementToOpen, bool collapseOthers, bool canBeCollapsed);
        void Remove(FrameworkElement frameworkElementToOpen);

        Expander GetExpander(FrameworkElement frameworkElementToOpen);

        bool RequestHeight(UIElement element, double requestedHeight, bool force);

        ContainerDisplayMode ContainerDisplayMode { get; set; }        
    }
}
