/*
 * Keeps a group of registered WPF elements, hosted in ExpanderEx controls or SectionItems, so that
 * opening one collapsible expander collapses the other collapsible ones, and then resizes the
 * owning window by the net height change. Add finds each element's hosts by walking up the element
 * trees, stores them in two dictionaries and subscribes to the expander's events; Remove reverses
 * this and either reopens the most recently expanded remaining expander or shrinks the window. Add
 * and both event handlers share preventRecursion, resizeHeightAccumulator and
 * numberOfExpanderCollapsed, so several collapses caused by one expansion add up to a single
 * RequestSpace call once the counter reaches zero. RequestHeight and RequestSpace grow or shrink
 * the window inside the working area of its screen.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Infrastructure;
    using Microsoft.Practices.Unity;
    using WPFCommon;
    using WPFCommon.Controls;

    #endregion

    /// <summary>
    /// Implementation of the <see cref="IExpanderGroupOpener"/> interface
    /// </summary>
    internal class ExpanderGroupOpener : IExpanderGroupOpener
    {
        #region Constructors, properties, variables

        /// <summary>
        /// When true, both expander handlers write BEGIN and END traces with the expander header to
        /// the console.
        /// </summary>
        private bool debug;
        /// <summary>
        /// Read once in the constructor. When true, Add and Remove register and unregister without
        /// collapsing or resizing, both handlers return at once, and RequestHeight returns false.
        /// </summary>
        private bool accessibilityVisualImpairmentProfile;
        // prevent recursion on event for changing IsExpanded
        private bool preventRecursion;
        // accumulator for resize when changing IsExpanded
        private double resizeHeightAccumulator;
        /// <summary>
        /// Number of expanders collapsed by CollapseOthersExpander whose collapse has not yet been
        /// counted down by expander_AfterExpandedChanged. For example, expanding A by +100 while B
        /// and C get collapsed sets it to 2 with the accumulator at 100. B reporting -80 leaves 20
        /// and 1, and C reporting -60 leaves -40 and 0, so the window is shrunk by 40 in one call.
        /// </summary>
        private int numberOfExpanderCollapsed;

        /// <summary>
        /// Maps each element passed to Add to its record. Only elements with an expander or a
        /// section item host are stored, and the key stays the same as long as the element is
        /// registered.
        /// </summary>
        private Dictionary<FrameworkElement, OpenerElement> registerElement
            = new Dictionary<FrameworkElement,OpenerElement>();

        /// <summary>
        /// Lets the handlers find a record from the sender expander. When several elements share
        /// one expander, the latest Add wins, and Remove points the entry at another remaining
        /// record that uses the same expander.
        /// </summary>
        private Dictionary<Expander, OpenerElement> registerExpanderPerElement
            = new Dictionary<Expander, OpenerElement>();
        
        /// <summary>
        /// Walks upward preferring the logical parent, then the visual parent, then the templated
        /// parent, and stops at the first ancestor of type T or when no parent is left. The do loop
        /// moves before testing, so the starting object itself is never returned.
        /// </summary>
        private static T FindAncestor<T>(DependencyObject dependencyObject)
            where T : class
        {
            DependencyObject target = dependencyObject;
            do
            {
                DependencyObject parentlogique = LogicalTreeHelper.GetParent(target);
                if (parentlogique == null)
                    parentlogique = VisualTreeHelper.GetParent(target);
                if (parentlogique == null)
                    parentlogique = GetTemplatedParent(target);

                target = parentlogique;
            }
            while (target != null && !(target is T));
            return target as T;
        }

        /// <summary>
        /// Same walk as FindAncestor but with the visual parent tried first. Add calls this first
        /// and uses FindAncestor only when it returns null, because the two orders can pass through
        /// different parents and reach different ancestors.
        /// </summary>
        private static T FindAncestor2<T>(DependencyObject dependencyObject)
            where T : class
        {
            DependencyObject target = dependencyObject;
            do
            {
                DependencyObject parent = VisualTreeHelper.GetParent(target);
                if (parent == null)
                    parent = LogicalTreeHelper.GetParent(target);
                if (parent == null)
                    parent = GetTemplatedParent(target);

                target = parent;
            }
            while (target != null && !(target is T));
            return target as T;
        }

        /// <summary>
        /// Follows visual parents only and, unlike the other two walks, tests the starting object
        /// first, so it returns the object itself when it is already a T.
        /// </summary>
        private static T FindAncestor3<T>(DependencyObject dependencyObject)
            where T : class
        {
            DependencyObject target = dependencyObject;
            while (target != null && !(target is T))
            {
                target = VisualTreeHelper.GetParent(target);
            }
            return target as T;
        }

        /// <summary>
        /// Returns the TemplatedParent of a FrameworkElement or FrameworkContentElement, and null
        /// for any other kind of object, which ends the upward walks when the other parents are
        /// null too.
        /// </summary>
        private static DependencyObject GetTemplatedParent(DependencyObject depObj)
        {
            FrameworkElement frameworkElement = depObj as FrameworkElement;
            FrameworkContentElement frameworkContentElement = depObj as FrameworkContentElement;
            if (frameworkElement != null)
                return frameworkElement.TemplatedParent;
            if (frameworkContentElement != null)
                return frameworkContentElement.TemplatedParent;
            return null;
        }

        /// <summary>
        /// Per-element record. LastExpanded and ManuallyCollapsed decide which expander Remove
        /// reopens, and CanBeCollapsed keeps an element both out of CollapseOthersExpander and from
        /// collapsing the others itself.
        /// </summary>
        private class OpenerElement
        {
            public FrameworkElement Element { get; set; }
            public ExpanderEx Expander { get; set; }
            public SectionItem SectionItem { get; set; }
            public SectionPanel SectionPanel { get; set; }
            public ScrollViewer ScrollViewer { get; set; }
            public EventHandler ExpandSiteEventHandler { get; set; }
            public DateTime LastExpanded { get; set; }
            public bool ManuallyCollapsed { get; set; }
            public bool CanBeCollapsed { get; set; }
        }

        /// <summary>
        /// RequestSpace compares the name of this value with "Popup" to let height changes through
        /// even when quick access is enabled. The constructor sets it to InteractionWindow.
        /// </summary>
        public ContainerDisplayMode ContainerDisplayMode { get; set; }

        #endregion

        #region Constructors

        public ExpanderGroupOpener()
        {
            // The option is captured here, so changing it later has no effect on an existing
            // instance.
            this.accessibilityVisualImpairmentProfile = WindowsOptions.Default.AccessibilityVisualImpairmentProfile;
            this.ContainerDisplayMode = ContainerDisplayMode.InteractionWindow;
        }

        #endregion

        #region Interface implementation

        /// <summary>
        /// Add a new element that can be an Expander, scrollable or not
        /// </summary>
        /// <param name="frameworkElementToOpen">The framework element</param>
        /// <param name="collapseOthers">When false do not collapse the others</param>
        public void Add(FrameworkElement frameworkElementToOpen, bool collapseOthers)
        {
            // Elements added through this overload can be collapsed by others and can collapse
            // others.
            this.Add(frameworkElementToOpen, collapseOthers, true);
        }

        /// <summary>
        /// Add a new element that can be an Expander, scrollable or not
        /// </summary>
        /// <param name="frameworkElementToOpen">The framework element</param>
        /// <param name="collapseOthers">When false do not collapse the others</param>
        /// <param name="canBeCollapsed">When false do not collapse the element</param>
        public void Add(FrameworkElement frameworkElementToOpen, bool collapseOthers, bool canBeCollapsed)
        {
            if (frameworkElementToOpen == null)
                return;
            // A second Add of the same element is ignored, and the first record with its settings
            // stays in place.
            if (this.registerElement.ContainsKey(frameworkElementToOpen))
                return;

            OpenerElement openerElement = new OpenerElement()
            {
                Element = frameworkElementToOpen,
                CanBeCollapsed = canBeCollapsed,
                SectionItem = ExpanderGroupOpener.FindAncestor2<SectionItem>(frameworkElementToOpen)
            };

            if (openerElement.SectionItem == null)
                openerElement.SectionItem = ExpanderGroupOpener.FindAncestor<SectionItem>(frameworkElementToOpen);

            // The panel is searched upward from the section item, not from the element. Remove
            // uses it as the element through which the window is found.
            openerElement.SectionPanel = openerElement.SectionItem != null ? FindAncestor2<SectionPanel>(openerElement.SectionItem) : null;
            openerElement.ManuallyCollapsed = false;
            openerElement.Expander = ExpanderGroupOpener.FindAncestor2<ExpanderEx>(frameworkElementToOpen);

            if (openerElement.Expander == null)
                openerElement.Expander = ExpanderGroupOpener.FindAncestor<ExpanderEx>(frameworkElementToOpen);

            // Each Add subscribes once, so an expander shared by two records holds two
            // subscriptions, and removing one record leaves the other subscription active.
            if (openerElement.Expander != null)
            {
                this.registerExpanderPerElement[openerElement.Expander] = openerElement;
                openerElement.Expander.Collapsed += this.expander_Collapsed;
                openerElement.Expander.AfterExpandedChanged += this.expander_AfterExpandedChanged;
            }

            openerElement.ScrollViewer = ExpanderGroupOpener.FindAncestor2<ScrollViewer>(frameworkElementToOpen);
            if (openerElement.ScrollViewer == null)
                openerElement.ScrollViewer = ExpanderGroupOpener.FindAncestor<ScrollViewer>(frameworkElementToOpen);

            // Elements with neither host are not stored. No events were subscribed for them,
            // because subscribing needs an expander, which would have passed this check.
            if (openerElement.Expander == null && openerElement.SectionItem == null)
                return; // no host!

            this.registerElement.Add(frameworkElementToOpen, openerElement);

            // Only elements inside an expander trigger collapsing and resizing when they are
            // added.
            if (!accessibilityVisualImpairmentProfile)
            {
                if (openerElement.Expander != null)
                {
                    // While this flag is set, Collapsed and AfterExpandedChanged events that
                    // arrive during the collapse are ignored by the handlers.
                    this.preventRecursion = true;
                    openerElement.LastExpanded = DateTime.Now;
                    openerElement.ManuallyCollapsed = false;
                    // When collapseOthers is false, the counter keeps whatever value it already
                    // had, which decides below whether the resize is sent now or deferred.
                    if (collapseOthers)
                        this.numberOfExpanderCollapsed = this.CollapseOthersExpander(openerElement);
                    // The new host's height is the space to add: the section item if there is one,
                    // otherwise the expander.
                    if (openerElement.SectionItem != null)
                        this.resizeHeightAccumulator = openerElement.SectionItem.ActualHeight;
                    else 
                        this.resizeHeightAccumulator = openerElement.Expander.ActualHeight;
                    // When other expanders were just collapsed, the request is deferred. The
                    // accumulator keeps the new height, and the handler adds the collapsed
                    // expanders' negative deltas as they report, then sends the net amount. For
                    // example, 120 added and one collapse of -100 gives a single request of +20.
                    if (this.numberOfExpanderCollapsed <= 0)
                    {
                        // Rounded up, so 120.2 becomes 121.
                        this.resizeHeightAccumulator = Math.Ceiling(this.resizeHeightAccumulator);

                        // A scroll viewer with no content extent adds no height, so no resize is
                        // sent.
                        if (openerElement.ScrollViewer != null && openerElement.ScrollViewer.ExtentHeight <= 0)
                            this.resizeHeightAccumulator = 0;
                            
                        if (this.resizeHeightAccumulator != 0)
                        {
                            Window window;
                            // This runs only inside the expander branch, so the window that owns
                            // the expander is the one resized.
                            UIElement target = (openerElement.Expander != null
                                ? (UIElement)openerElement.Expander
                                : (UIElement)openerElement.SectionItem);
                            this.RequestSpace(
                                target,
                                out window,
                                0,
                                this.resizeHeightAccumulator);
                        }
                        // Both values are reset so the next operation starts from zero.
                        this.resizeHeightAccumulator = 0;
                        this.numberOfExpanderCollapsed = 0;
                    }
                    // Cleared only at the end, so from here on the handlers react to events,
                    // including pending collapse reports for a deferred resize.
                    this.preventRecursion = false;
                }
            }
        }

        /// <summary>
        /// Remove an element
        /// </summary>
        /// <param name="frameworkElementToOpen">The framework element</param>
        public void Remove(FrameworkElement frameworkElementToOpen)
        {
            if (frameworkElementToOpen == null)
                return;

            // When the element is not registered, the lookup result is null and Remove does
            // nothing.
            OpenerElement openerElement = this.registerElement.TryGetValue(frameworkElementToOpen);
            if (openerElement != null)
            {
                if (openerElement.Expander != null)
                {
                    openerElement.Expander.Collapsed -= this.expander_Collapsed;
                    openerElement.Expander.AfterExpandedChanged -= this.expander_AfterExpandedChanged;
                    this.registerExpanderPerElement.Remove(openerElement.Expander);
                    // Keeps the expander map pointing at a record that still uses this expander,
                    // because that record's subscription stays active.
                    foreach (OpenerElement otherOpenerElement in this.registerElement.Values)
                    {
                        if (otherOpenerElement != openerElement && otherOpenerElement.Expander == openerElement.Expander)
                            this.registerExpanderPerElement[openerElement.Expander] = otherOpenerElement;
                    }
                }

                this.registerElement.Remove(frameworkElementToOpen);

                // The removed host's height is entered as a negative amount, so the window shrinks
                // by it unless an expander is reopened below.
                if (openerElement.Expander != null && !accessibilityVisualImpairmentProfile)
                {
                    if (openerElement.SectionItem != null)
                        this.resizeHeightAccumulator = -openerElement.SectionItem.ActualHeight;
                    else
                        this.resizeHeightAccumulator = -openerElement.Expander.ActualHeight;

                    // Picks the remaining record with the latest LastExpanded that has an
                    // expander, can be collapsed and was not collapsed by the user. Because the
                    // comparison is strict, records still at DateTime.MinValue never qualify.
                    OpenerElement lastOpenerElement = null;
                    DateTime lastExpanded = DateTime.MinValue;
                    foreach (OpenerElement openerElementToCheck in this.registerElement.Values)
                    {
                        if (openerElementToCheck.Expander != null
                         && openerElementToCheck.CanBeCollapsed
                         && !openerElementToCheck.ManuallyCollapsed
                         && openerElementToCheck.LastExpanded > lastExpanded)
                        {
                            lastExpanded = openerElementToCheck.LastExpanded;
                            lastOpenerElement = openerElementToCheck;
                        }
                    }

                    // Reopening hands the pending negative height to
                    // expander_AfterExpandedChanged, which adds the reopened expander's growth.
                    // For example, removing 200 and reopening an expander that grows by 150
                    // shrinks the window by 50.
                    if (lastOpenerElement != null && !lastOpenerElement.Expander.IsExpanded)
                    {
                        lastOpenerElement.Expander.IsExpanded = true;
                    }
                    else
                    {
                        Window window = null;
                        if (this.resizeHeightAccumulator != 0)
                        {
                            // The target only serves to find the window. The section panel is used
                            // when there is one, otherwise the expander.
                            UIElement target = (openerElement.SectionPanel == null ? (UIElement)openerElement.Expander : (UIElement)openerElement.SectionPanel);
                            this.RequestSpace(
                                target,
                                out window,
                                0,
                                this.resizeHeightAccumulator);
                        }

                        this.resizeHeightAccumulator = 0;
                        this.numberOfExpanderCollapsed = 0;
                    }
                }

                // The record's UI references are cleared after the dictionaries no longer hold it.
                openerElement.Element = null;
                openerElement.Expander = null;
                openerElement.SectionItem = null;
                openerElement.SectionPanel = null;
                openerElement.ScrollViewer = null;
            }
        }

        /// <summary>
        /// Get back the expander for a registered element
        /// </summary>
        /// <param name="frameworkElementToOpen">The framework element</param>
        /// <returns>the expander or null</returns>
        public Expander GetExpander(FrameworkElement frameworkElementToOpen)
        {
            if (frameworkElementToOpen == null)
                return null;

            // Returns null both when the element is not registered and when it has no expander.
            OpenerElement openerElement = this.registerElement.TryGetValue(frameworkElementToOpen);
            return openerElement != null ? openerElement.Expander : null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Collapses every other record that has an expander, is collapsible and is currently
        /// expanded, and returns how many it collapsed. When the current element cannot be
        /// collapsed, nothing is touched and 0 is returned.
        /// </summary>
        private int CollapseOthersExpander(OpenerElement currentElement)
        {
            int numberOfExpanderCollapsed = 0;

            if (currentElement.CanBeCollapsed)
            {
                foreach (OpenerElement otherOpenerElement in this.registerElement.Values)
                {
                    if (otherOpenerElement != currentElement
                     && otherOpenerElement.Expander != null
                     && otherOpenerElement.CanBeCollapsed
                     && otherOpenerElement.Expander.IsExpanded)
                    {
                        otherOpenerElement.Expander.IsExpanded = false;
                        numberOfExpanderCollapsed++;
                    }
                }
            }

            return numberOfExpanderCollapsed;
        }

        #endregion


        #region Events handlers

        /// <summary>
        /// Handles the Collapsed event of the expander control.
        /// IsExpanded = false
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void expander_Collapsed(object sender, RoutedEventArgs e)
        {
            // A collapse that reaches this point while preventRecursion is false is marked
            // ManuallyCollapsed, which keeps that expander out of Remove's choice of expander to
            // reopen.
            if (accessibilityVisualImpairmentProfile)
                return;

            if (this.preventRecursion)
                return;
            this.preventRecursion = true;

            if (this.debug)
            {
                Expander expanderEx = sender as Expander;
                if (expanderEx != null)
                    Console.WriteLine("expander_Collapsed BEGIN {0}", expanderEx.Header);
            }

            var expander = sender as Expander;
            if (expander != null)
            {
                // The record is found through the expander map, not through the element map.
                var openerElement = this.registerExpanderPerElement.TryGetValue(expander);
                openerElement.ManuallyCollapsed = true;
            }

            if (this.debug)
            {
                Expander expanderEx = sender as Expander;
                if (expanderEx != null)
                    Console.WriteLine("expander_Collapsed END {0}", expanderEx.Header);
            }

            this.preventRecursion = false;
        }

        /// <summary>
        /// Handles the AfterExpandedChanged event of the expander control.
        /// IsExpanded = true / false
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Torravan.Desktop.WPFCommon.Controls.AfterExpandedChangedEventArgs"/> instance containing the event data.</param>
        private void expander_AfterExpandedChanged(object sender, AfterExpandedChangedEventArgs e)
        {
            if (accessibilityVisualImpairmentProfile)
                return;

            if (this.preventRecursion)
                return;
            this.preventRecursion = true;

            if (this.debug)
            {
                Expander expanderEx = sender as Expander;
                if (expanderEx != null)
                    Console.WriteLine("AfterExpandedChanged BEGIN IsExpanded:{1} Height:{2}->{3} Header:{0}", expanderEx.Header, e.IsExpanded, e.OldSize.Height, e.NewSize.Height);
            }

            var expander = sender as Expander;
            if (expander != null)
            {
                var openerElement = this.registerExpanderPerElement.TryGetValue(expander);

                // On expansion, the record becomes the most recent, loses its manual mark,
                // collapses the others (which replaces the pending counter) and adds its own
                // growth to the accumulator.
                if (e.IsExpanded)
                {
                    openerElement.LastExpanded = DateTime.Now;
                    openerElement.ManuallyCollapsed = false;
                    this.numberOfExpanderCollapsed = this.CollapseOthersExpander(openerElement);
                    this.resizeHeightAccumulator += (e.NewSize.Height - e.OldSize.Height);
                }
                else
                {
                    // A reported collapse adds its negative height delta and counts down one
                    // pending collapse.
                    this.resizeHeightAccumulator += (e.NewSize.Height - e.OldSize.Height);
                    this.numberOfExpanderCollapsed--;
                }

                // Once no collapses are pending, the accumulated net height is sent in one call
                // and both values are reset.
                if (this.numberOfExpanderCollapsed <= 0)
                {
                    Window window = null;
                    if (this.resizeHeightAccumulator != 0)
                        this.RequestSpace(
                            expander,
                            out window,
                            0,
                            this.resizeHeightAccumulator);

                    this.resizeHeightAccumulator = 0;
                    this.numberOfExpanderCollapsed = 0;
                }
            }
            if (this.debug)
            {
                Expander expanderEx = sender as Expander;
                if (expanderEx != null)
                    Console.WriteLine("AfterExpandedChanged END Header:{0}", expanderEx.Header);
            }

            this.preventRecursion = false;
        }
        #endregion


        #region RequestHeight
        /// <summary>
        /// Request Height without the width
        /// This one perform an ExpanderGroup analyse to adapt the size of the window if needed
        /// </summary>
        /// <param name="element">the element that request height space</param>
        /// <param name="requestedHeight">the additional height when positive need to be superior of the standard height</param>
        /// <param name="force">who let separate window handles correctly the call</param>
        /// <example>
        /// <code lang="XML">
        /// <![CDATA[
        ///    <RichTextBox LostKeyboardFocus="InteractionNoteView_LostKeyboardFocus"
        ///                  GotKeyboardFocus="InteractionNoteView_GotKeyboardFocus"
        ///                  HorizontalScrollBarVisibility="Auto"
        ///                  VerticalScrollBarVisibility="Auto"
        ///                  AcceptsTab="True" AcceptsReturn="True"
        ///                  SizeChangedEx="InteractionNoteView_SizeChangedEx"
        ///                  PreviewKeyDown="InteractionNoteView_PreviewKeyDown"
        ///                  x:Name="InteractionNoteView_txtNote" />
        /// ]]>
        /// <![CDATA[
        /// 	void InteractionNoteView_SizeChangedEx(object sender, SizeChangedEventArgs e)
        /// 	{
        /// 		if(e.HeightChanged)
        /// 		    ExpanderGroupOpenerProxy.Default.RequestHeight(sender as UIElement, e.NewSize.Height - e.PreviousSize.Height, false);
        /// 	}
        /// ]]>
        /// </code>
        /// </example>
        public bool RequestHeight(UIElement element, double requestedHeight, bool force)
        {
            // Returns false without resizing when the profile is on or no element is given.
            if (accessibilityVisualImpairmentProfile)
                return false;

            if (element == null)
                return false;

            Window window;
            bool continueExecution = true;
            // When not forced, the request is measured against the scroll viewer of the registered
            // profile around the element. If there is already room, nothing is requested.
            // Otherwise only the shortfall is requested. With viewport 300 and extent 250, +40
            // gives 290 < 300 and no request, and +80 gives 330, so 30 is requested.
            if (!force)
            {
                // The search starts above the element. A further enclosing ISectionItemProfile,
                // when one is found, replaces the first, so the outer of the two is the one looked
                // up.
                FrameworkElement frameworkElementScrollable = FindAncestor2<ISectionItemProfile>(element) as FrameworkElement;
                if (frameworkElementScrollable != null)
                {
                    {
                        FrameworkElement childFrameworkElementScrollable = FindAncestor2<ISectionItemProfile>(frameworkElementScrollable) as FrameworkElement;
                        if (childFrameworkElementScrollable != null)
                        {
                            frameworkElementScrollable = childFrameworkElementScrollable;
                        }
                    
                    }

                    // When the profile is not registered or has no scroll viewer, the request goes
                    // on unchanged.
                    OpenerElement openerElement = this.registerElement.TryGetValue(frameworkElementScrollable);
                    if (openerElement != null && openerElement.ScrollViewer != null)
                    {
                        // When the viewport is exactly equal to extent plus request, this test
                        // fails and the else branch computes a request of 0, which leaves the
                        // height unchanged.
                        if ((openerElement.ScrollViewer.ViewportHeight > openerElement.ScrollViewer.ExtentHeight + requestedHeight))
                        {
                            continueExecution = false;
                        }
                        else
                        {
                            requestedHeight = (openerElement.ScrollViewer.ExtentHeight + requestedHeight) - openerElement.ScrollViewer.ViewportHeight;
                            continueExecution = true;
                        }
                    }
                }
            }

            // Because of the short-circuit, RequestSpace is not called when the viewport already
            // has room.
            return continueExecution && this.RequestSpace(element, out window, 0, requestedHeight);
        }
        #endregion

        /// <summary>
        /// Request Space for the window position and size after the new size or location request
        /// The new height has to be cumulative because of element size and GUI locking !!!
        /// The task could not take too much time !!!
        /// </summary>
        /// <param name="element">the element that request height space</param>
        /// <param name="window">return what it use as the window</param>
        /// <param name="requestedWidth">the additional width when positive need to be superior of the standard width</param>
        /// <param name="requestedHeight">the additional height when positive need to be superior of the standard height</param>
        /// <example>
        /// <code lang="XML">
        /// <![CDATA[
        ///    <RichTextBox LostKeyboardFocus="InteractionNoteView_LostKeyboardFocus"
        ///                  GotKeyboardFocus="InteractionNoteView_GotKeyboardFocus"
        ///                  HorizontalScrollBarVisibility="Auto"
        ///                  VerticalScrollBarVisibility="Auto"
        ///                  AcceptsTab="True" AcceptsReturn="True"
        ///                  SizeChangedEx="InteractionNoteView_SizeChangedEx"
        ///                  PreviewKeyDown="InteractionNoteView_PreviewKeyDown"
        ///                  x:Name="InteractionNoteView_txtNote" />
        /// ]]>
        /// <![CDATA[
        /// 	void InteractionNoteView_SizeChangedEx(object sender, SizeChangedEventArgs e)
        /// 	{
        /// 	    if(e.HeightChanged)
        /// 	    {
        ///             Window window = null;
        ///             if(ExpanderGroupOpenerProxy.Default.RequestSpace(sender as UIElement, out window, 0, e.NewSize.Height - e.PreviousSize.Height))
        ///             {
        ///                 // some code if the request space is ok
        ///             }
        /// 	    }
        /// 	}
        /// ]]>
        /// </code>
        /// </example>
        public bool RequestSpace(UIElement element, out Window window, double requestedWidth, double requestedHeight)
        {
            // Stays true whenever a window is found and is not minimized, even when the change is
            // clamped or not applied. It is false when there is no window, or when a minimized
            // window has no usable saved "Top".
            bool result = true;

            // Find window
            window = Window.GetWindow(element);

            if (window != null)
            {
                double windowTop = window.Top;
                // For a minimized window, the top is read from the "Top" entry of the Tag
                // dictionary instead of window.Top. An entry that is not a boxed double makes the
                // cast throw, which is caught here and returns false.
                if (window.WindowState == WindowState.Minimized)
                {
                    Dictionary<string, object> windowsSavStates = window.Tag as Dictionary<string, object>;
                    if (windowsSavStates == null)
                        return false;
                    if (!windowsSavStates.ContainsKey("Top"))
                        return false;
                    try
                    {
                        windowTop = (double)windowsSavStates["Top"];
                    }
                    catch
                    {
                        return false;
                    }
                }
                // Find in witch screen the window is
                System.Drawing.Point point = new System.Drawing.Point((int)WindowHelper.ConvertWPFUnitToPixel(window.Left),
                                                                        (int)WindowHelper.ConvertWPFUnitToPixel(windowTop));

                
                
                // The screen is chosen from the window's top-left corner converted to pixels. Its
                // WorkingArea, which leaves out taskbars, is converted back to WPF units for the
                // limits below.
                System.Windows.Forms.Screen currentScreen = System.Windows.Forms.Screen.FromPoint(point);
  
                // get the sreen size without taskbar
                Rect screen = new Rect(WindowHelper.ConvertPixelToWPFUnit(currentScreen.WorkingArea.Left),
                                           WindowHelper.ConvertPixelToWPFUnit(currentScreen.WorkingArea.Top),
                                           WindowHelper.ConvertPixelToWPFUnit(currentScreen.WorkingArea.Width),
                                           WindowHelper.ConvertPixelToWPFUnit(currentScreen.WorkingArea.Height));

                // Height changes are applied only when quick access is disabled or the display
                // mode is Popup. Width changes below apply in every mode.
                if (!Modules.Core.CoreOptions.Default.InteractionBarEnableQuickAccess || this.ContainerDisplayMode.ToString() == "Popup")
                {
                    // Verify that the height request is inside the screen
                    if (requestedHeight > 0)
                    {
                        // Growth is limited by the working area's bottom edge. With top 100,
                        // height 500 and bottom 1040, +300 gives 800, while +500 only adds 440. A
                        // window that already reaches past the bottom gets a negative addition and
                        // shrinks.
                        double height = windowTop + window.Height;
                        if ((height + requestedHeight) < screen.Bottom)
                        {
                            window.Height += requestedHeight;
                        }
                        else
                        {
                            // Problems need to decrease the starttop and height according to requestedHeight
                            window.Height += (screen.Bottom - height);
                        }
                    }
                    else if (requestedHeight < 0)
                    {
                        // A shrink that would leave the height negative is logged as a warning
                        // through the container-resolved logger and not applied. For example,
                        // height 200 with -250 is logged and the window is not changed.
                        double height = window.Height + requestedHeight;
                        double windowHeight = window.Height;
                        if (height < 0)
                        {
                            Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container
                                .Resolve<Platform.Commons.Logging.ILogger>()
                                .CreateChildLogger("ExpanderGroupOpener")
                                .WarnFormat("RequestSpace requests negatif value for height {0} [WindowHeight:{1}] [2]",
                                   requestedHeight, windowHeight, element
                                    );
                        }
                        else
                        {
                            window.Height += requestedHeight;
                        }
                    }
                }

                // Verify that the width request is inside the screen
                if (requestedWidth > 0)
                {
                    // Width growth is limited by the working area's right edge in the same way as
                    // height. A negative width is added as it is.
                    double width = window.Left + window.Width;
                    if ((width + requestedWidth) < screen.Right)
                    {
                        window.Width += requestedWidth;
                    }
                    else
                    {
                        // Problems need to decrease the startleft and width according to requestedWidth
                        window.Width += (screen.Right - width);
                    }
                }
                else if (requestedWidth < 0)
                {
                    window.Width += requestedWidth;
                }
            }
            else
            {
                // An element without a window gets false, and the out window is null.
                result = false;
            }
            return result;
        }
    }
}
