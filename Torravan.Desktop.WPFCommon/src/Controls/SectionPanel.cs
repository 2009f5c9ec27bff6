/*
 * Stacks its children top to bottom and stretches one of them to fill the leftover height.
 * Measuring offers each child the height left after the earlier ones and reports their summed
 * height and the widest width. Arranging adds up the heights the children will take, then gives
 * the whole surplus to the first SectionItem that is either the last open child or a
 * resize-in-priority item the user has not resized; every other child gets its desired height.
 * Removing a child after load reruns SectionItem.UpdatePanelLayout so another item can become the
 * last open child.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using PropertyChangedEventHandler=System.ComponentModel.PropertyChangedEventHandler;

namespace Torravan.Desktop.WPFCommon.Controls
{
	/// <summary>
	/// Ajust children's height so they use the total available height
	/// </summary>
	public class SectionPanel : Panel
	{
		/// <summary>
		/// Duration in milliseconds of each vertical slide; used only while UseAnimation is true.
		/// </summary>
		public static readonly DependencyProperty AnimationSpeedProperty = DependencyProperty.Register("AnimationSpeed", typeof(int), typeof(SectionPanel),
			new UIPropertyMetadata(200));

		public static readonly DependencyProperty UseAnimationProperty = DependencyProperty.Register("UseAnimation", typeof(bool), typeof(SectionPanel),
			new UIPropertyMetadata(false));

		public int AnimationSpeed
		{
			get
			{
				return (int)GetValue(AnimationSpeedProperty);
			}
			set
			{
				SetValue(AnimationSpeedProperty, value);
			}
		}

		public bool UseAnimation
		{
			get
			{
				return (bool)GetValue(UseAnimationProperty);
			}
			set
			{
				SetValue(UseAnimationProperty, value);
			}
		}

		protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
		{
			base.OnVisualChildrenChanged(visualAdded, visualRemoved);

			// Only removals are handled here, because an added SectionItem calls
			// InvalidateParentLayout itself once its template is applied.
			if (this.IsLoaded && visualRemoved != null)
			{
				SectionItem.UpdatePanelLayout(this);
			}
		}

		bool debugMeasureOverride = false;
		bool debugArrangeOverride = false;

		/// <summary>
		/// previousWidth never grows, so each child is offered the full width and the height left
		/// after earlier children, floored at zero; the result is the widest child by the summed
		/// desired heights.
		/// </summary>
		protected override Size MeasureOverride(Size constraint)
		{
			if (debugMeasureOverride) Console.WriteLine("MeasureOverride(constraint = {0})", constraint.Height);

			UIElementCollection children = this.InternalChildren;
			double availableWidth = 0.0;
			double availableHeight = 0.0;
			double previousWidth = 0.0;
			double previousHeight = 0.0;

			int index = 0;
			int count = children.Count;

			// An exception from a child's Measure ends the loop, and the sizes gathered so far are
			// returned.
			try
			{
				while (index < count)
				{
					UIElement element = children[index];
					if (element != null)
					{
						Size availableSize = new Size(Math.Max(0.0, constraint.Width - previousWidth), Math.Max(0.0, constraint.Height - previousHeight));
						if (debugMeasureOverride) Console.WriteLine("\telement[{0}].Measure({1})", index, availableSize.Height);
						element.Measure(availableSize);
						Size desiredSize = element.DesiredSize;
						if (debugMeasureOverride) Console.WriteLine("\telement[{0}].DesiredSize: {1}", index, element.DesiredSize.Height);
						availableWidth = Math.Max(availableWidth, previousWidth + desiredSize.Width);
						previousHeight += desiredSize.Height;
					}

					index++;
				}
			}
			catch (Exception)
			{
			}

			Size result = new Size(Math.Max(availableWidth, previousWidth), Math.Max(availableHeight, previousHeight));

			if (debugMeasureOverride) Console.WriteLine("MeasureOverride return {0})", result.Height);
			return result;
		}

		/// <summary>
		/// The first pass totals the height before surplus: an open SectionItem with an explicit
		/// Height counts that value, and every other child counts its DesiredSize. Example: an
		/// arrangeSize of 500 with one child desired at 100 and another set to 150 gives 250, so
		/// the surplus is 250.
		/// </summary>
		protected override Size ArrangeOverride(Size arrangeSize)
		{
			if (debugArrangeOverride) Console.WriteLine("ArrangeOverride(arrangeSize: {0})", arrangeSize.Height);

			UIElementCollection children = this.InternalChildren;
			int childrenCount = children.Count;
			double totalOriginalHeight = 0;
			int counter = 0;

			for (int i = 0; i < childrenCount; i++)
			{
				UIElement child = children[i];
				if (child != null)
				{
					SectionItem sectionItem = child as SectionItem;

					if (sectionItem != null)
					{
						if (sectionItem.IsOpen)
						{
							if (sectionItem.Height.Equals(Double.NaN))
							{
								totalOriginalHeight += child.DesiredSize.Height;
								counter++;
							}
							else
							{
								totalOriginalHeight += sectionItem.Height;
							}
						}
						else
						{
							totalOriginalHeight += child.DesiredSize.Height;
						}
					}
					else
					{
						totalOriginalHeight += child.DesiredSize.Height;
					}
				}
			}

			// Floored at zero, so when content is taller than the panel, each child keeps its
			// desired height and the excess simply overflows.
			double surplus = Math.Max(0, arrangeSize.Height - totalOriginalHeight);

			bool assignedSurplus = false;

			double left = 0.0;
			double top = 0.0;
			double width = 0.0;
			double height = 0.0;

			for (int i = 0; i < childrenCount; i++)
			{
				UIElement child = children[i];
				if (child != null)
				{
					Size size = child.DesiredSize;

					if (debugArrangeOverride) Console.WriteLine("\telement[{0}].DesiredSize: {1}", i, child.DesiredSize.Height);

					Rect finalRect = new Rect(left, top, Math.Max(0, arrangeSize.Width - (left + width)), Math.Max(0, arrangeSize.Height - (top + height)));

					double finalSizeHeight = size.Height;

					bool isResizeInPriority = false;
					SectionItem childSectionItem = child as SectionItem;
					if (childSectionItem != null)
					{
						ISectionItemProfile sectionItemProfile = childSectionItem.Content as ISectionItemProfile;

						if (sectionItemProfile != null)
						{
							// A priority item takes the surplus only while it is not fixed size
							// and the user has not dragged it to a height.
							isResizeInPriority = sectionItemProfile.ResizeInPriority && !childSectionItem.IsHeightAjusted && !sectionItemProfile.IsFixedSize;

							if (debugArrangeOverride)
							{
								Console.WriteLine("\telement[{0}].IsLastOpenChild: {1}", i, childSectionItem.IsLastOpenChild);
								Console.WriteLine("\telement[{0}].IsOpen: {1}", i, childSectionItem.IsOpen);
								Console.WriteLine("\telement[{0}].ResizeInPriority: {1}", i, sectionItemProfile.ResizeInPriority);
								Console.WriteLine("\telement[{0}].IsFixedSize: {1}", i, sectionItemProfile.IsFixedSize);
								Console.WriteLine("\telement[{0}].IsHeightAjusted: {1}", i, childSectionItem.IsHeightAjusted);
								Console.WriteLine("\telement[{0}].Height: {1}", i, childSectionItem.Height);
								Console.WriteLine("\telement[{0}].MyMinHeight: {1}", i, childSectionItem.ContentMinHeight);
							}
						}

						// Only one child receives the surplus: the first in order that qualifies,
						// even when a later child is the last open child.
						if (!assignedSurplus)
						{
							if (childSectionItem.IsLastOpenChild || isResizeInPriority)
							{
								finalSizeHeight = finalSizeHeight + surplus;
								assignedSurplus = true;
							}
						}
					}

					top = top + finalSizeHeight;

					finalRect.Height = finalSizeHeight;

					// With animation, each child is arranged at the top and slid into place by a
					// TranslateTransform; Compose combines the new slide with any animation
					// already running on that transform.
					if (this.UseAnimation)
					{
						TranslateTransform translateTransform = child.RenderTransform as TranslateTransform;

						if (translateTransform == null)
						{
							// A transform is created once per child and reused on later passes;
							// any RenderTransform that is not a TranslateTransform is replaced.
							child.RenderTransformOrigin = new Point(0, 0);
							translateTransform = new TranslateTransform();
							child.RenderTransform = translateTransform;
						}

						child.Arrange(new Rect(finalRect.Left, 0, finalRect.Width, finalRect.Height));

						translateTransform.BeginAnimation(TranslateTransform.YProperty, new DoubleAnimation(finalRect.Top, TimeSpan.FromMilliseconds(AnimationSpeed)), HandoffBehavior.Compose);
					}
					else
					{
						child.Arrange(finalRect);
					}
				}
			}

			if (debugArrangeOverride)
				Console.WriteLine("");

            // The panel always claims the full size it is offered.
            return arrangeSize;
		}
	}
}
