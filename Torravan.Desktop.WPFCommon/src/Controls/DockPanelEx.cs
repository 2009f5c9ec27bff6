/*
 * Builds a DockPanel whose measure pass, unless UseAutoResize is true, reports a fixed size
 * instead of what its children want. That size is the offered width, or 1 when the width is
 * unbounded, by a height of 1, and only the first visual child is measured. Arranging is left to
 * DockPanel unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Torravan.Desktop.WPFCommon.Controls
{
    public class DockPanelEx : DockPanel
    {
        public DockPanelEx()
        {

        }

        protected override Size MeasureOverride(Size constraint)
        {

            if (UseAutoResize)
            {
                return base.MeasureOverride(constraint);
            }

            // Example: an offer of 300 by infinity gives 300 by 1, and an unbounded width gives 1
            // by 1.
            Size size = new Size(double.IsPositiveInfinity(constraint.Width) ? 1 : constraint.Width, 1);

            if (this.VisualChildrenCount > 0)
            {
                UIElement uIElement = this.GetVisualChild(0) as UIElement;
                if (uIElement != null)
                {
                    uIElement.Measure(size);
                }
            }

            return size;
        }
        
        public static readonly DependencyProperty UseAutoResizeProperty =
            DependencyProperty.Register("UseAutoResize", typeof(bool), typeof(DockPanelEx),
            new UIPropertyMetadata(false));
        
        public bool UseAutoResize
        {
            get
            {                
                return (bool)GetValue(UseAutoResizeProperty);
            }
            set
            {
                SetValue(UseAutoResizeProperty, value);                
            }
        }
    }
}
