/*
 * A CheckBox used as a push toggle that keeps IsPushed and IsChecked in step in both directions.
 * Its click handling runs the command and raises Click both when pushing in and when releasing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Torravan.Desktop.WPFCommon.Controls
{
	public class SideButton : CheckBox
	{
		/// <summary>
		/// A change to IsPushed is pushed back into IsChecked by IsPushedChanged.
		/// </summary>
		public static readonly DependencyProperty IsPushedProperty =
			DependencyProperty.Register("IsPushed", typeof(bool), typeof(SideButton), new UIPropertyMetadata(IsPushedChanged));

		static SideButton()
		{
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SideButton), new FrameworkPropertyMetadata(typeof(SideButton)));
		}

		/// <summary>
		/// Releasing a checked button sets IsChecked false, which runs OnUnchecked and clears
		/// IsPushed. It then executes the command itself, passing CommandTarget for routed
		/// commands, and raises Click manually. An unchecked click goes to the base toggle instead.
		/// </summary>
		protected override void OnClick()
		{
			if (this.IsChecked == true)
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

			// An indeterminate (null) IsChecked counts as pushed; the inequality guard avoids
			// setting IsPushed to its current value.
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
			SideButton button = source as SideButton;
			if (button != null)
			{
				// A null IsChecked is always overwritten, even when no mismatch can be seen, so
				// the button cannot stay indeterminate after IsPushed changes.
				if ((button.IsChecked != button.IsPushed) || (button.IsChecked == null))
				{
					button.IsChecked = button.IsPushed;
				}
			}
		}
	}

}
