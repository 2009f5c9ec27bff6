/*
 * Lays out children like a DockPanel, except that children after the last one whose Visibility is
 * Visible are not arranged at all, and that last visible child takes the whole remaining space.
 * Measuring docks every non-null child in order, shrinking the space offered to each by what
 * earlier ones took. Arranging then places children from those desired sizes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// This is a DockPanel subclass that ignores invisible last child
    /// </summary>
    public class DockPanelWithoutInvisibleLastChild : DockPanel
    {
        protected override Size MeasureOverride(Size constraint)
        {
            UIElementCollection childrens = InternalChildren;

            double width = 0;

            double height = 0;

            double sizeXDock = 0;

            double sizeYDock = 0;

            // Example: constraint 300x200, a Left child wanting 50x30, then a Top child wanting
            // 100x20. The Left child gives height 30 and sizeXDock 50. The Top child is offered
            // 250x200 and gives width 150 and sizeYDock 20, so the result is 150x30.
            for (int i = 0, count = childrens.Count; i < count; i++)
            {
                UIElement element = childrens[i];

                if (element != null)
                {
                    Size childConstraint = new Size(Math.Max(0.0D, constraint.Width - sizeXDock)
                                                , Math.Max(0.0D, constraint.Height - sizeYDock)
                                                );

                    element.Measure(childConstraint);

                    Size mySize = element.DesiredSize;

                    switch (GetDock(element))
                    {
                        case Dock.Left:
                        case Dock.Right:
                            height = Math.Max(height, sizeYDock + mySize.Height);
                            sizeXDock += mySize.Width;
                            break;

                        case Dock.Top:
                        case Dock.Bottom:
                            width = Math.Max(width, sizeXDock + mySize.Width);
                            sizeYDock += mySize.Height;
                            break;
                    }
                }
            }

            // Each axis takes the larger of the widest or tallest docked row and the total docked
            // along that axis.
            return new Size(Math.Max(width, sizeXDock), Math.Max(height, sizeYDock));
        }
        protected override Size ArrangeOverride(Size arrangeSize)
        {

            UIElementCollection childrens = InternalChildren;

            int count = childrens.Count; ;

            bool lastChildFill = LastChildFill;

            // Ends as the index of the last child with Visibility.Visible, so Hidden and Collapsed
            // children don't count. If none is Visible it stays 0, so the first child fills the
            // panel and the rest are skipped.
            int lastChildVisible = 0;

            for (int visibility = 0; visibility < childrens.Count; visibility++)
            {
                if (childrens[visibility].Visibility == Visibility.Visible)
                {
                    lastChildVisible = visibility;
                }
            }

            double leftDock = 0;

            double yui = 0;

            double rightDock = 0;

            double bottomDock = 0;

            for (int i = 0; i < count; i++)
            {
                UIElement element = childrens[i];

                // Children past lastChildVisible get no Arrange call.
                if (element != null && i <= lastChildVisible)
                {

                    Size childSize = element.DesiredSize;

                    Rect rcChild = new Rect(
                                                  leftDock,
                                                  yui,
                                                          Math.Max(0.0D, arrangeSize.Width - (leftDock + rightDock)),
                                                          Math.Max(0.0D, arrangeSize.Height - (yui + bottomDock)));

                    // The child at lastChildVisible skips this switch and keeps the full remaining
                    // rectangle. Example: in a 200x100 panel with a Top child 20 high, then a Left
                    // child, then a collapsed child, the Top child gets (0,0,200,20) and the Left
                    // child, being last visible, gets (0,20,200,80).
                    if (i < lastChildVisible)
                    {
                        switch (GetDock(element))
                        {
                            case Dock.Left:
                                leftDock += childSize.Width;
                                rcChild.Width = childSize.Width;
                                break;

                            case Dock.Right:
                                rightDock += childSize.Width;
                                // Right children sit against the right edge minus all right-docked
                                // width so far, clamped at 0.
                                rcChild.X = Math.Max(0.0D, arrangeSize.Width - rightDock);
                                rcChild.Width = childSize.Width;
                                break;

                            case Dock.Top:
                                yui += childSize.Height;
                                rcChild.Height = childSize.Height;
                                break;

                            case Dock.Bottom:
                                bottomDock += childSize.Height;
                                rcChild.Y = Math.Max(0.0D, arrangeSize.Height - bottomDock);
                                rcChild.Height = childSize.Height;
                                break;
                        }
                    }
                    element.Arrange(rcChild);
                }


            }
            return arrangeSize;
        }        
    }
}
