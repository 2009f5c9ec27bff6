/*
 * A toggle button with a drop-down part whose items live in a ContextMenu created on first need.
 * Placement, rectangle and offsets are borrowed ContextMenuService properties whose change
 * callbacks copy each new value straight onto that menu. In Split mode a click on PART_DropDown
 * opens the menu; in Dropdown mode that handler does nothing and every main click releases the
 * button and runs its command. IsPushed mirrors IsChecked the same way as in SideButton.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace Torravan.Desktop.WPFCommon.Controls
{
	/// <summary>
	/// Content set in XAML goes into Items, so child elements become context menu items.
	/// </summary>
	[TemplatePart(Name = "PART_DropDown", Type = typeof(Button))]
	[DefaultProperty("Items")]
	[ContentProperty("Items")]
	public class SplitToggleButton : CheckBox
	{
		public enum SplitButtonMode
		{
			Split,
			Dropdown
		}

		/// <summary>
		/// These five are assigned in the static constructor; IsPushedProperty is set by its field
		/// initializer.
		/// </summary>
		public static readonly DependencyProperty PlacementProperty;
		public static readonly DependencyProperty PlacementRectangleProperty;
		public static readonly DependencyProperty HorizontalOffsetProperty;
		public static readonly DependencyProperty VerticalOffsetProperty;
		public static readonly DependencyProperty ModeProperty;
		public static readonly DependencyProperty IsPushedProperty =
			DependencyProperty.Register("IsPushed", typeof(bool), typeof(SplitToggleButton), new UIPropertyMetadata(IsPushedChanged));

		/// <summary>
		/// Mode defaults to Split, and the default style is looked up by this type's key.
		/// </summary>
		static SplitToggleButton()
		{
			ModeProperty = DependencyProperty.Register("Mode", typeof(SplitButtonMode), typeof(SplitToggleButton),
				new FrameworkPropertyMetadata(SplitButtonMode.Split));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitToggleButton), new FrameworkPropertyMetadata(typeof(SplitToggleButton)));

			// AddOwner reuses the ContextMenuService properties with defaults specific to this
			// type, such as MousePoint placement and zero offsets. Their callbacks keep the menu
			// in sync only when a value actually changes.
			PlacementProperty = ContextMenuService.PlacementProperty.AddOwner(typeof(SplitToggleButton),
				new FrameworkPropertyMetadata(PlacementMode.MousePoint, OnPlacementChanged));
			PlacementRectangleProperty = ContextMenuService.PlacementRectangleProperty.AddOwner(typeof(SplitToggleButton),
				new FrameworkPropertyMetadata(Rect.Empty, OnPlacementRectangleChanged));
			HorizontalOffsetProperty = ContextMenuService.HorizontalOffsetProperty.AddOwner(typeof(SplitToggleButton),
				new FrameworkPropertyMetadata((double)0, OnHorizontalOffsetChanged));
			VerticalOffsetProperty = ContextMenuService.VerticalOffsetProperty.AddOwner(typeof(SplitToggleButton),
				new FrameworkPropertyMetadata((double)0, OnVerticalOffsetChanged));
		}

		/// <summary>
		/// Returns a hit for every point tested against this element itself, so it responds to
		/// pointer input even where nothing is drawn.
		/// </summary>
		protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
		{
			return new PointHitTestResult(this, hitTestParameters.HitPoint);
		}

		/// <summary>
		/// Reading Items creates the ContextMenu if there is none yet, so it never returns null.
		/// </summary>
		public ItemCollection Items
		{
			get
			{
				this.EnsureContextMenuIsValid();
				return this.ContextMenu.Items;
			}
		}

		public PlacementMode Placement
		{
			get { return (PlacementMode)GetValue(PlacementProperty); }
			set { SetValue(PlacementProperty, value); }
		}

		/// <summary>
		/// Each placement callback follows the same pattern: ignore other owners, make sure a menu
		/// exists, then copy the new value onto it.
		/// </summary>
		private static void OnPlacementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			SplitToggleButton splitButton = d as SplitToggleButton;
			if (splitButton == null)
			{
				return;
			}
			splitButton.EnsureContextMenuIsValid();
			splitButton.ContextMenu.Placement = (PlacementMode)e.NewValue;
		}

		public Rect PlacementRectangle
		{
			get { return (Rect)GetValue(PlacementRectangleProperty); }
			set { SetValue(PlacementRectangleProperty, value); }
		}

		private static void OnPlacementRectangleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			SplitToggleButton splitButton = d as SplitToggleButton;
			if (splitButton == null)
			{
				return;
			}
			splitButton.EnsureContextMenuIsValid();
			splitButton.ContextMenu.PlacementRectangle = (Rect)e.NewValue;
		}

		public double HorizontalOffset
		{
			get { return (double)GetValue(HorizontalOffsetProperty); }
			set { SetValue(HorizontalOffsetProperty, value); }
		}

		private static void OnHorizontalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			SplitToggleButton splitButton = d as SplitToggleButton;
			if (splitButton == null)
			{
				return;
			}
			splitButton.EnsureContextMenuIsValid();
			splitButton.ContextMenu.HorizontalOffset = (double)e.NewValue;
		}

		public double VerticalOffset
		{
			get { return (double)GetValue(VerticalOffsetProperty); }
			set { SetValue(VerticalOffsetProperty, value); }
		}

		private static void OnVerticalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			SplitToggleButton splitButton = d as SplitToggleButton;
			if (splitButton == null)
			{
				return;
			}
			splitButton.EnsureContextMenuIsValid();
			splitButton.ContextMenu.VerticalOffset = (double)e.NewValue;
		}

		public SplitButtonMode Mode
		{
			get { return (SplitButtonMode)GetValue(ModeProperty); }
			set { SetValue(ModeProperty, value); }
		}

		/// <summary>
		/// If the template has no PART_DropDown button, no drop-down click handler is attached and
		/// the menu is not opened from here.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			ButtonBase part_DropDown = base.Template.FindName("PART_DropDown", this) as ButtonBase;
			if (part_DropDown != null)
			{
				part_DropDown.Click += new RoutedEventHandler(this.DoDropdownClick);
			}
		}

		/// <summary>
		/// Creates the menu lazily; an existing menu, including one assigned by the caller, is
		/// kept.
		/// </summary>
		private void EnsureContextMenuIsValid()
		{
			if (base.ContextMenu == null)
			{
				base.ContextMenu = new ContextMenu();
			}
		}

		/// <summary>
		/// In Split mode, opens the menu at this button only when it has items, and marks the click
		/// handled so later handlers on the route don't act on it. An empty or missing menu leaves
		/// the click unhandled.
		/// </summary>
		private void DoDropdownClick(object sender, RoutedEventArgs e)
		{
			if (this.Mode == SplitButtonMode.Dropdown)
			{
				return;
			}

			if ((base.ContextMenu != null) && (base.ContextMenu.HasItems))
			{
				base.ContextMenu.PlacementTarget = this;
				base.ContextMenu.IsOpen = true;
				e.Handled = true;
			}
		}

		/// <summary>
		/// A new key is built on each call; ComponentResourceKey instances match by type and id, so
		/// lookups still resolve to the same resource.
		/// </summary>
		public static ComponentResourceKey VistaSplitToggleButtonStyleKey
		{
			get
			{
				return new ComponentResourceKey(typeof(SplitToggleButton), "vistaSplitToggleButtonStyle");
			}
		}

		/// <summary>
		/// In Dropdown mode this branch is taken on every click, so the button never stays checked
		/// and each click runs the command and raises Click.
		/// </summary>
		protected override void OnClick()
		{
			if ((this.Mode == SplitButtonMode.Dropdown) || (this.IsChecked == true))
			{
				this.IsChecked = false;

				if (this.Command != null)
				{
					RoutedCommand command = this.Command as RoutedCommand;
					if (command != null)
					{
						command.Execute(this.CommandParameter, this.CommandTarget);
					}
					else
					{
						this.Command.Execute(this.CommandParameter);
					}
				}

				RoutedEventArgs newEvent = new RoutedEventArgs(ButtonBase.ClickEvent, this);
				this.RaiseEvent(newEvent);
			}
			else
			{
				base.OnClick();
			}
		}

		protected override void OnChecked(RoutedEventArgs e)
		{
			base.OnChecked(e);

			// Same sync rule as SideButton: null IsChecked counts as pushed, and the guard avoids
			// redundant sets.
			if (this.IsPushed != (this.IsChecked ?? true))
			{
				this.IsPushed = this.IsChecked ?? true;
			}
		}

		protected override void OnUnchecked(RoutedEventArgs e)
		{
			base.OnUnchecked(e);

			if (this.IsPushed)
			{
				this.IsPushed = false;
			}
		}

		public bool IsPushed
		{
			get { return (bool)GetValue(IsPushedProperty); }
			set { SetValue(IsPushedProperty, value); }
		}

		private static void IsPushedChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			SplitToggleButton button = source as SplitToggleButton;
			if (button != null)
			{
				// Writing IsChecked raises OnChecked or OnUnchecked, which find IsPushed already
				// matching and stop there.
				if ((button.IsChecked != button.IsPushed) || (button.IsChecked == null))
				{
					button.IsChecked = button.IsPushed;
				}
			}
		}
	}

}
