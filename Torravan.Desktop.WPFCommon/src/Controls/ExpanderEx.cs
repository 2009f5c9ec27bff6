/*
 * Extends Expander to raise AfterExpandedChanged with the new expanded state and the sizes before
 * and after. The check runs on each render-size change and compares IsExpanded with the last state
 * seen. A toggle that does not change the rendered size is therefore not reported until a later
 * size change.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Torravan.Desktop.WPFCommon.Controls
{

    public class ExpanderEx : System.Windows.Controls.Expander
    {

        public delegate void AfterExpandedChangedEventHandler(object sender, AfterExpandedChangedEventArgs e);


        private bool oldState;
        private System.Windows.Size oldSize;

        #region Constructors

        public ExpanderEx()
        {
            oldState = IsExpanded;
            // No layout has run yet, so ActualWidth and ActualHeight are 0 and the first event
            // reports an OldSize of 0 by 0.
            oldSize = new System.Windows.Size(ActualWidth, ActualHeight);
        }

        #endregion

        #region Public properties

        public static readonly DependencyProperty CanExpandProperty
            = DependencyProperty.Register("CanExpand", typeof(bool), typeof(ExpanderEx), new UIPropertyMetadata(true));

        public bool CanExpand
        {
            get { return (bool)GetValue(CanExpandProperty); }
            set { SetValue(CanExpandProperty, value); }
        }

        #endregion

        #region Public events

        public event AfterExpandedChangedEventHandler AfterExpandedChanged;

        /// <summary>
        /// RaiseExpandedEvent
        /// </summary>
        protected virtual void OnRaiseExpandedEvent(SizeChangedInfo sizeInfo)
        {
            if (oldState != IsExpanded)
            {
                // Set before the args are built, so their IsExpanded is the new state: going from
                // collapsed to expanded reports true.
                oldState = IsExpanded;
                if (AfterExpandedChanged != null)
                {
                    AfterExpandedChanged(this, new AfterExpandedChangedEventArgs(oldState, oldSize, sizeInfo.NewSize));
                }
                // Updated even with no subscribers, so the next event's OldSize is the size at
                // this change.
                oldSize = sizeInfo.NewSize;
            }
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            OnRaiseExpandedEvent(sizeInfo);
        }

        #endregion

    }

    // Expanded State Changed class
    public class AfterExpandedChangedEventArgs : EventArgs
    {

        public AfterExpandedChangedEventArgs(bool expanded, Size oldSize, Size newSize)
        {
            this.IsExpanded = expanded;
            this.OldSize = oldSize;
            this.NewSize = newSize;
        }

        /// <summary>
        /// A property describing if the expander is expanded
        /// </summary>
        public bool IsExpanded { get; private set; }

        public Size OldSize { get; private set; }

        public Size NewSize { get; private set; }
    }


}
