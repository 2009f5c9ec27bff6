/*
 * A text box that sizes itself to the layout constraint rather than to its text.
 */
using System.Windows.Controls;
using System.Windows;


namespace Torravan.Desktop.WPFCommon.Controls
{
	public class TextBoxNoAutoResize : TextBox
	{
		public TextBoxNoAutoResize()
			: base()
		{
		}

		/// <summary>
		/// Height is always 1, and width is the constraint width or 1 when unbounded, e.g. infinite
		/// gives 1x1 and 250 gives 250x1.
		/// </summary>
		protected override Size MeasureOverride(Size constraint)
		{
			double width = constraint.Width;

			if (double.IsPositiveInfinity(width))
			{
				width = 1;
			}

			Size size = new Size(width, 1);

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
}
