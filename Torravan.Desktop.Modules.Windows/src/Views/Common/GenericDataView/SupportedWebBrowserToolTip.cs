/*
 * A tooltip that works on its popup each time it gets a non-null template. It opens itself while
 * hidden so the popup exists, walks up the visual tree to find that popup, and turns off its
 * transparency. Then it closes and becomes visible again. ParentUri is a plain settable property
 * with no behaviour here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    public class SupportedWebBrowserToolTip : ToolTip
    {


        protected override void OnTemplateChanged(ControlTemplate oldTemplate, ControlTemplate newTemplate)
        {
            if (newTemplate != null)
            {
                // Hack for fixing GPU acceleration of popup
                // --
                // http://stackoverflow.com/questions/177415/rendering-hwndhost-within-layout-transform-attachments

                this.Visibility = Visibility.Hidden;
                // Opening the tooltip, while it is hidden, is what builds its visual tree inside
                // the popup. Without this there would be no parent chain to walk.
                this.IsOpen = true;
                var popup = GetPopupFromVisualChild(this);

                if (popup != null)
                {
                    popup.AllowsTransparency = false;
                }

                this.IsOpen = false;
                this.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Climbs to the top-most visual ancestor, keeping the last one that is a FrameworkElement.
        /// That element's logical Parent is returned if it is a Popup, otherwise null.
        /// </summary>
        private static Popup GetPopupFromVisualChild(Visual child)
        {
            var parent = child;
            FrameworkElement frameworkElement = null;
            while (parent != null)
            {
                frameworkElement = parent as FrameworkElement;
                parent = VisualTreeHelper.GetParent(parent) as Visual;
            }

            Popup result = null;
            if (frameworkElement != null)
            {
                result = frameworkElement.Parent as Popup;
            }
            return result;
        }

        public System.Uri ParentUri { get; set; }
    }
}
