/*
 * Shows an attached ContextMenu directly below the button when it is clicked, unless the cursor
 * moved while the left button was held. A left press records the screen cursor position and starts
 * tracking; each mouse move compares the current position with the last one and flags movement
 * while tracking. OnClick then opens the menu only if no movement was flagged. Each mouse override
 * raises its matching extra event before the base handler runs.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Point = System.Drawing.Point;

namespace Torravan.Desktop.WPFCommon.Controls
{
    public class DropDownButtonEx : Button
    {
        /// <summary>
        /// Defaults to null, so a plain click opens nothing.
        /// </summary>
        public static readonly DependencyProperty DropDownProperty = DependencyProperty.Register("DropDown", typeof(System.Windows.Controls.ContextMenu), typeof(DropDownButtonEx), new UIPropertyMetadata(null));

        /// <summary>
        /// Fills screen coordinates in pixels; System.Drawing.Point's two int fields match the
        /// native POINT layout.
        /// </summary>
        [DllImport("user32")]
        private static extern int GetCursorPos(ref Point lpPoint);

        private bool isDragging = false;
        /// <summary>
        /// Cleared on every press of any button, so only movement since the latest press blocks the
        /// menu.
        /// </summary>
        private bool hasMoved = false;
        private Point lastMove;

        public System.Windows.Controls.ContextMenu DropDown
        {
            get { return (System.Windows.Controls.ContextMenu)GetValue(DropDownProperty); }
            set { SetValue(DropDownProperty, value); }
        }

        public event System.Windows.Input.MouseEventHandler MouseMoveEx;
        public event System.Windows.Input.MouseButtonEventHandler MouseDownEx;
        public event System.Windows.Input.MouseButtonEventHandler MouseUpEx;

        protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            this.hasMoved = false;

            if (this.MouseDownEx != null)
            {
                this.MouseDownEx(this, e);
            }

            base.OnMouseDown(e);

            if (e.ChangedButton == MouseButton.Left)
            {
                // Baseline for the first movement check.
                GetCursorPos(ref this.lastMove);
                isDragging = true;
            }

        }

        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            Point pos = new Point(0, 0);
            GetCursorPos(ref pos);
            // Pressing at (100,50) then moving to (101,50) sets hasMoved, so the following click
            // opens no menu.
            if (this.isDragging && pos != this.lastMove)
            {
                this.hasMoved = true;
            }
            // Updated on every move, so each check compares against the previous move.
            this.lastMove = pos;

            if (this.MouseMoveEx != null)
                MouseMoveEx(this, e);

            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                isDragging = false;
            }

            if (this.MouseUpEx != null)
                this.MouseUpEx(this, e);

            base.OnMouseUp(e);
        }

        protected override void OnClick()
        {
            base.OnClick();

            if (this.DropDown != null && !this.hasMoved)
            {
                // Anchors the menu to this button's bottom edge.
                this.DropDown.PlacementTarget = this;
                this.DropDown.Placement = PlacementMode.Bottom;
                this.DropDown.IsOpen = true;
            }
        }

    }
}
