#region Header

// File description: manages the minimal size of the TabDetailView window.

#endregion

#region Using Directives

using System.Collections.Generic;
using System.Windows;
using Torravan.Desktop.Modules.Windows;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

#endregion Using Directives

namespace Torravan.Desktop.Modules.Contacts.DimSizeWnd
{
    /// <summary>
    /// The component annuary use this class to manage some element of its UI
    /// </summary>
    public class TabDetailViewSizeManager : SizeManager, ITabDetailViewSizeManager
    {
        /// <summary>
        /// The container used to resolve dependency.
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// Standard constructor, it call all the basic initialisation step
        /// </summary>
        /// <param name="container">The container used to resolve dependency.</param>
        public TabDetailViewSizeManager(IUnityContainer container) : base(container)
        {
            this.container = container;
        }

        /// <summary>
        /// Standard detructor, it unregister the events
        /// </summary>
        ~TabDetailViewSizeManager()
        {
            // unregister the events
            MinSize.PropertyChanged -= MinSize_PropertyChanged;
        }

        /// <summary>
        /// Initialize the Size manager
        /// </summary>
        /// <param name="defaultMinWidth">The default minimal width.</param>
        /// <param name="defaultMinHeight">The default minimal height.</param>
        public void Init(double defaultMinWidth, double defaultMinHeight)
        {
            // Init must run before Refresh, RefreshAll or any size change, because those read
            // MinSize and the default minimums.
            MinSize = container.Resolve<IMSize>();
            MinSizeHide = container.Resolve<IMSize>();
            DeltaMainBorder = container.Resolve<IMSize>();
            // DeltaMainBorder starts at zero, so it adds nothing to the minimum until it is set.
            DeltaMainBorder.Width = 0;
            DeltaMainBorder.Height = 0;

            // The defaults are both the initial minimum and the floor that RecalcMinSize applies
            // later.
            MinSize.Width = this.defaultMinWidth = defaultMinWidth;
            MinSize.Height = this.defaultMinHeight = defaultMinHeight;

            // register the events
            MinSize.PropertyChanged += MinSize_PropertyChanged;
        }

        /// <summary>
        /// Update the size manager according to the event PropertyChanged on the MinSize
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void MinSize_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A change inside MinSize is reported to listeners as a change of the MinSize property
            // itself.
            OnPropertyChanged("MinSize");
        }

        #region ITabDetailViewSizeManager methodes

        /// <summary>
        /// Only the first entry with a matching name is toggled. An unknown name changes nothing
        /// but still recalculates and notifies.
        /// </summary>
        public void Refresh(string nameContainer, bool visible)
        {
            foreach (System.Collections.DictionaryEntry dicEntry in ListResizeContainer)
            {
                if ((dicEntry.Key as string) == nameContainer)
                {
                    var gestPanelSize = dicEntry.Value as IGestPanelSize;
                    if (gestPanelSize == null)
                    {
                        break;
                    }
                    gestPanelSize.IsVisible = visible ? Visibility.Visible : Visibility.Collapsed;
                    break;
                }
            }

            RecalcMinSize();

            OnPropertyChanged("MinSize");
        }

        private void mSize_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RecalcMinSize();

            OnPropertyChanged("MinSize");
        }

        /// <summary>
        /// The first call for a name creates its panel entry, and later calls add to the same list.
        /// Every call subscribes mSize so its changes trigger a recalculation. Visibility applies
        /// to the whole container, and the last call wins. No recalculation happens here.
        /// </summary>
        public void AddMinSize(string nameContainer, MSize mSize, Visibility isVisible)
        {
            if (!ListResizeContainer.ContainsKey(nameContainer))
            {
                // create the Gest panel size
                var gPS = container.Resolve<IGestPanelSize>();
                ListResizeContainer.Add(nameContainer, gPS);

                mSize.PropertyChanged += mSize_PropertyChanged;

                // add the min Size
                gPS.ListMinSize.Add(mSize);
                gPS.IsVisible = isVisible;
            }
            else
            {
                var gPS = ListResizeContainer[nameContainer] as IGestPanelSize;

                mSize.PropertyChanged += mSize_PropertyChanged;

                // add the min Size
                gPS.ListMinSize.Add(mSize);
                gPS.IsVisible = isVisible;
            }
        }

        /// <summary>
        /// This removes the whole container entry with every size in it, and unsubscribes only the
        /// mSize passed in. No recalculation happens here.
        /// </summary>
        public void RemoveMinSize(string nameContainer, MSize mSize)
        {
            if (ListResizeContainer.ContainsKey(nameContainer) == true)
            {
                ListResizeContainer.Remove(nameContainer);

                mSize.PropertyChanged -= mSize_PropertyChanged;
            }
        }

        public void RefreshAll()
        {
            RecalcMinSize();

            OnPropertyChanged("MinSize");
        }

        #endregion ITabDetailViewSizeManager methodes

        /// <summary>
        /// Takes the largest CalcPanel result over the visible containers, adds the border delta,
        /// then applies the defaults as a floor. For example, panels of 300x200 and 250x400 with a
        /// delta of 10x5 and defaults of 200x150 give 310x405.
        /// </summary>
        protected void RecalcMinSize()
        {
            // check the minsize
            double iMaxWidth = 0;
            double dMaxHeight = 0;

            foreach (System.Collections.DictionaryEntry dicEntry in ListResizeContainer)
            {
                var nameResizeContainer = dicEntry.Key;
                var gestPanelSize = dicEntry.Value as IGestPanelSize;

                // Collapsed containers add nothing to the minimum size.
                if (gestPanelSize.IsVisible == Visibility.Collapsed)
                    continue;

                double iWidthTemp = 0;
                double iHeightTemp = 0;
                CalcPanel(gestPanelSize, out iWidthTemp, out iHeightTemp);

                iMaxWidth = ToolSize.GetTheGreatestMinSize(new List<double> { iMaxWidth, iWidthTemp });
                dMaxHeight = ToolSize.GetTheGreatestMinSize(new List<double> { dMaxHeight, iHeightTemp });
            }

            // Adjust with the delta of the main border if one is set
            if (DeltaMainBorder != null && iMaxWidth != 0 && dMaxHeight != 0)
            {
                // The delta is added only when both maxima are non-zero. With no contributing
                // panel, the defaults apply unchanged.
                iMaxWidth += DeltaMainBorder.Width;
                dMaxHeight += DeltaMainBorder.Height;
            }

            iMaxWidth = ToolSize.GetTheGreatestMinLong(defaultMinWidth, iMaxWidth);
            dMaxHeight = ToolSize.GetTheGreatestMinLong(defaultMinHeight, dMaxHeight);

            if (MinSize.Width != iMaxWidth)
            {
                MinSize.Width = iMaxWidth;
            }

            if (MinSize.Height != dMaxHeight)
            {
                MinSize.Height = dMaxHeight;
            }
        }
    }
}
