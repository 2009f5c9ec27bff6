/*
 * A rich text box whose measure pass ignores its content unless UseAutoResize is true. It reports
 * a height of 1 and takes its width from the layout constraint, from an enclosing Popup's
 * MinWidth, or else 1.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;


namespace Torravan.Desktop.WPFCommon.Controls
{
	public class RichTextBoxNoAutoResize : RichTextBoxEx
	{

		public RichTextBoxNoAutoResize()
			: base()
		{
		}

		/// <summary>
		/// Later width sources override earlier ones: 1, then popup MinWidth, then any finite
		/// constraint width. With an infinite constraint inside a popup of MinWidth 200 the result
		/// is 200x1, and with a constraint of 350 it is 350x1.
		/// </summary>
		protected override Size MeasureOverride(Size constraint)
		{
            if (UseAutoResize)
            {
                return (base.MeasureOverride(constraint));
            }
            else
            {
			    double width = 1;

                Popup popup = Utils.FindParent<System.Windows.Controls.Primitives.Popup>(this);
                if (popup != null)
                {
                    width = popup.MinWidth;
                }

			    if (double.IsPositiveInfinity(constraint.Width) == false)
			    {
				    width = constraint.Width;
			    }

			    Size size = new Size(width, 1);

			    // The first visual child still gets a measure pass with the same fixed size, so
			    // the template content is laid out within it.
			    if (this.VisualChildrenCount > 0)
			    {
				    UIElement topControl = this.GetVisualChild(0) as UIElement;
				    if (topControl != null)
				    {
					    topControl.Measure(size);
				    }
			    }

			    return size;
            }
		}

        public bool UseAutoResize
        {
            get { return (bool)GetValue(UseAutoResizeProperty); }
            set { SetValue(UseAutoResizeProperty, value); }
        }

		/// <summary>
		/// Defaults to false, so the fixed-size measuring applies unless a caller opts in.
		/// </summary>
		public static readonly DependencyProperty UseAutoResizeProperty = DependencyProperty.Register(
			"UseAutoResize",
			typeof(bool),
			typeof(RichTextBoxNoAutoResize),
			new UIPropertyMetadata(false));
	}
}
