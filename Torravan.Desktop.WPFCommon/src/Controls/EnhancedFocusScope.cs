using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// EnhancedFocusScope provides the ability to set focus to the "active"
    /// element in a focus scope when the scope gets focus.
    /// </summary>
    /// <remarks>
    /// In WPF, all elements in a scope remember the last element that had focus
    /// and once the scope gets focus again, pressing the keyboard navigation keys
    /// will simply refocus that "last" element.  Some VS windows like the Property 
    /// Grid expect this behavior and make a big deal out of keeping focus (so you
    /// don't lose your edit session).  However, other windows like our Options 
    /// dialog want to be able to switch back to focus back to the default or "first"
    /// element in the window and so need to do something different.
    /// </remarks>
    public static class EnhancedFocusScope
    {
        /// <summary>
        /// Identifies the IsEnhancedFocusScope attached property.
        /// </summary>
        public static readonly DependencyProperty IsEnhancedFocusScopeProperty = DependencyProperty.RegisterAttached(
                "IsEnhancedFocusScope", typeof(bool), typeof(EnhancedFocusScope), new UIPropertyMetadata(false, OnIsEnhancedFocusScopeChanged));

        /// <summary>
        /// Sets the focus scope to the "active" element.
        /// </summary>
        public static void SetFocusOnActiveElementInScope(UIElement scope)
        {
            // The remembered element of the scope wins. Only when there is none does focus go to
            // the first traversable element.
            IInputElement focusedElement = FocusManager.GetFocusedElement(scope);
            if (focusedElement != null)
            {
                Keyboard.Focus(focusedElement);
            }
            else
            {
                scope.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
        }

        /// <summary>
        /// Gets whether to use an enhanced focus behavior.
        /// </summary>
        public static bool GetIsEnhancedFocusScope(UIElement element)
        {
            return (bool)element.GetValue(IsEnhancedFocusScopeProperty);
        }

        /// <summary>
        /// Sets whether to use an enhanced focus behavior.
        /// </summary>
        public static void SetIsEnhancedFocusScope(UIElement element, bool value)
        {
            element.SetValue(IsEnhancedFocusScopeProperty, value);
        }

        /// <summary>
        /// Updates any element handlers that have been connected.
        /// </summary>
        private static void OnIsEnhancedFocusScopeChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = depObj as UIElement;

            if (element == null)
            {
                return;
            }

            // The element must be a focus scope, because the focus walk records and stops only at
            // focus scopes. Turning the property off also clears IsFocusScope, even if it was set
            // some other way.
            if ((bool)e.NewValue)
            {
                FocusManager.SetIsFocusScope(element, true);
                // GotKeyboardFocus bubbles, so this runs when focus lands on any descendant, and
                // once for each enhanced scope it passes.
                element.GotKeyboardFocus += OnGotKeyboardFocus;
            }
            else
            {
                FocusManager.SetIsFocusScope(element, false);
                element.GotKeyboardFocus -= OnGotKeyboardFocus;
            }
        }

        /// <summary>
        /// Sets the keyboard focus held on our scope to the new active element.
        /// </summary>
        private static void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Walks up from the newly focused element and records it in every focus scope on the
            // way. The walk passes through enhanced scopes and stops at the first ordinary one.
            IInputElement focus = e.NewFocus;
            DependencyObject d = focus as DependencyObject;

            while (d != null)
            {
                if (FocusManager.GetIsFocusScope(d))
                {
                    // Update all of the focus scopes with our new focus
                    d.SetValue(FocusManager.FocusedElementProperty, focus);

                    // We want to stay within our scope or any "child" scope, so stop here...
                    if (!(bool)d.GetValue(IsEnhancedFocusScopeProperty))
                    {
                        break;
                    }
                }

                // Content elements have no visual parent, so the logical tree is used for them.
                if (d is Visual)
                {
                    d = VisualTreeHelper.GetParent(d);
                }
                else
                {
                    d = LogicalTreeHelper.GetParent(d);
                }
            }
        }
    }
}
