/*
 * Keeps the workplace toolbar minimum at the largest width and the largest height among all
 * registered size entries, floored by the Init defaults through ToolSize.GetTheGreatestMinLong,
 * plus 2 on each axis. Init must run first; AddMinSize and RemoveMinSize then register or drop a
 * control's entries, and any setter change on a registered MSize recalculates through
 * mSize_PropertyChanged. Each recalculation raises MinSize so bindings refresh, and Release
 * detaches the MinSize handler and empties the registry.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Threading;

using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Windows.Views.Common.DimSize
{
    internal class MainToolbarInteractionSizeManager : SizeManager, IMainToolbarInteractionSizeManager
    {
        #region Constructor

        public MainToolbarInteractionSizeManager(IUnityContainer container)
            : base(container)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// To use with DeltaTarget.Workplace
        /// </summary>
        public void Init(
            double defaultMinWidth,
            double defaultMinHeight)
        {
            MinSize = container.Resolve<IMSize>();
            MinSizeHide = container.Resolve<IMSize>();

            // Subscribed before the defaults are set, so these two assignments already raise
            // MinSize on this manager.
            MinSize.PropertyChanged += new PropertyChangedEventHandler(MinSize_PropertyChanged);

            MinSize.Width = this.defaultMinWidth = defaultMinWidth;
            MinSize.Height = this.defaultMinHeight = defaultMinHeight;
        }

        /// <summary>
        /// Release event
        /// </summary>
        public void Release()
        {
            MinSize.PropertyChanged -= new PropertyChangedEventHandler(MinSize_PropertyChanged);

            ListResizeContainer.Clear();
        }

        /// <summary>
        /// Relays any Width or Height change on MinSize as a change of the MinSize property itself.
        /// </summary>
        private void MinSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("MinSize");
        }

        private void mSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RecalcMinSize();

            OnPropertyChanged("MinSize");
        }

        /// <summary>
        /// Registers a control once: a second call with the same key adds nothing and keeps its
        /// first MSize, yet still recalculates. The new modifier hides the base AddMinSize, so a
        /// call through a base-typed reference runs the base version.
        /// </summary>
        public new void AddMinSize(object control, MSize mSize)
        {
            if (!ListResizeContainer.ContainsKey(control))
            {
                // cas d'une container de control qui n'exist pas, on le crée et on met la valeur dans la liste
                IGestPanelSize panelSize = container.Resolve<IGestPanelSize>();
                ListResizeContainer.Add(control, panelSize);

                mSize.PropertyChanged += new PropertyChangedEventHandler(mSize_PropertyChanged);

                panelSize.ListMinSize.Add(mSize);
            }

            RecalcMinSize();

            OnPropertyChanged("MinSize");
        }

        /// <summary>
        /// Drops every entry of the control, not only mSize, then recalculates; the handler on
        /// mSize is detached even when the control was not registered.
        /// </summary>
        public void RemoveMinSize(object control, MSize mSize)
        {
            if (ListResizeContainer.ContainsKey(control))
            {
                IGestPanelSize panelSize = ListResizeContainer[control] as IGestPanelSize;
                if (panelSize != null)
                {
                    panelSize.ListMinSize.Clear();
                }

                ListResizeContainer.Remove(control);

                RecalcMinSize();

                OnPropertyChanged("MinSize");
            }

            mSize.PropertyChanged -= new PropertyChangedEventHandler(mSize_PropertyChanged);
        }

        protected void RecalcMinSize()
        {
            double valTotalWidth = 0.0;
            double valTotalHeight = 0.0;

            foreach (System.Collections.DictionaryEntry item in ListResizeContainer)
            {
                IGestPanelSize panelSize = item.Value as IGestPanelSize;
                if (panelSize == null)
                {
                    continue;
                }

                // Width and height maxima are taken independently, so entries 300 x 40 and 250 x
                // 60 give 300 x 60.
                foreach (IMSize mSizeItem in panelSize.ListMinSize)
                {
                    if (mSizeItem.Width > valTotalWidth)
                    {
                        valTotalWidth = mSizeItem.Width;
                    }
                    if (mSizeItem.Height > valTotalHeight)
                    {
                        valTotalHeight = mSizeItem.Height;
                    }
                }
            }

            // Correspond au mini taille du MainWindow
            valTotalWidth = ToolSize.GetTheGreatestMinLong(defaultMinWidth, valTotalWidth) + 2;
            // The 2 is added after the floor, so with an empty registry the minimum is the floored
            // default plus 2 on each axis.
            valTotalHeight = ToolSize.GetTheGreatestMinLong(defaultMinHeight, valTotalHeight) + 2;

            // pour éviter des notifications inutiles
            if (GetMinWidth() != valTotalWidth)
            {
                // The base setters run only on an actual change, so an unchanged total raises
                // nothing from here.
                SetMinWidth(valTotalWidth);
            }
            if (GetMinHeight() != valTotalHeight)
            {
                SetMinHeight(valTotalHeight);
            }
        }

        #endregion
    }
}
