using System;
using System.Collections.Generic;
using System.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Common.DimSize
{
    /// <summary>
    /// Manager the container size (MinSize) based on panel size
    /// </summary>
    public class WorkplaceSizeManager : SizeManager, IWorkplaceSizeManager
    {
        readonly IUnityContainer container;
    
        /// <summary>
        /// Initialisation of  the controller for container size
        /// </summary>
        /// <param name="container">Unity container, see: http://unity.codeplex.com/ </param>
        public WorkplaceSizeManager(IUnityContainer container)
            : base(container)
        {
            this.container = container;
        }

        /// <summary>
        /// Initialisation
        /// </summary>
        /// <param name="defaultMinWidth"></param>
        /// <param name="defaultMinHeight"></param>
        public void Init(double defaultMinWidth, double defaultMinHeight)
        {
            // Size of container panel
            MinSize = container.Resolve<IMSize>();            
            MinSizeHide = container.Resolve<IMSize>();

            // The defaults are stored as well because every later RecalcMinSize compares its
            // result against them.
            MinSize.Width = this.defaultMinWidth = defaultMinWidth;
            MinSize.Height = this.defaultMinHeight = defaultMinHeight;
            // The border starts at zero, so until it is set the recalculated size is the plain
            // panel total.
            DeltaMainBorder = container.Resolve<IMSize>();
            DeltaMainBorder.Width = 0;
            DeltaMainBorder.Height = 0;
        }
        
        /// <summary>
        /// Update the size of the container, when a panel appears or disappears
        /// </summary>
        /// <param name="nameContainer">Name of the panel</param>
        /// <param name="visible">Visibility or hide</param>
        public void Refresh(string nameContainer, bool visible)
        {
            // Only the first entry with a matching name is changed. An unknown name changes
            // nothing, yet the size is still recalculated and MinSize still notified.
            foreach (System.Collections.DictionaryEntry itObject in ListResizeContainer)
            {
                if (itObject.Key as string == nameContainer)
                {
                    IGestPanelSize gestPanelSize = (itObject.Value as IGestPanelSize);
                    if (gestPanelSize == null)
                    {
                        break;
                    }
                    // Visibility applies to the whole panel entry, covering every size added under
                    // that name.
                    gestPanelSize.IsVisible = (visible == true) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                }
            }
            RecalcMinSize();
            
            OnPropertyChanged("MinSize");
        }

        void mSize_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RecalcMinSize();

            OnPropertyChanged("MinSize");
        }

        /// <summary>
        /// Recalc the MinSize based on the value of the panel assigned.
        /// </summary>
        public void AskRecalcMinSize()
        {
            // The current MinSize becomes the new defaults, so a size set from outside is the base
            // of the recalculation.
            this.defaultMinWidth = MinSize.Width;
            this.defaultMinHeight = MinSize.Height;
            RecalcMinSize();

            OnPropertyChanged("MinSize");
        }

        /// <summary>
        /// Assign a panel
        /// </summary>
        /// <param name="nameContainer">Name of the panel</param>
        /// <param name="mSize">Value of min size</param>
        /// <param name="isVisible">Visibility or hide</param>
        public void AddMinSize(string nameContainer, MSize mSize, Visibility isVisible) 
        {
            IGestPanelSize gestPanelSize;
            // A new name gets its own panel entry. A repeated name appends the size to the
            // existing entry, and its visibility overwrites the entry's previous one.
            if (ListResizeContainer.ContainsKey((Object)nameContainer) == false)
            {
                gestPanelSize = container.Resolve<IGestPanelSize>();
                ListResizeContainer.Add(nameContainer, gestPanelSize);

                // Each added size is watched so later changes to it trigger a recalculation;
                // adding it does not recalculate.
                mSize.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(mSize_PropertyChanged);
                gestPanelSize.ListMinSize.Add(mSize);
                gestPanelSize.IsVisible = isVisible;
            }
            else
            { 
                IGestPanelSize gps = (ListResizeContainer[nameContainer] as IGestPanelSize);
                mSize.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(mSize_PropertyChanged);
                gps.ListMinSize.Add(mSize);
                gps.IsVisible = isVisible;
            }
        }

        /// <summary>
        /// Remove a panel
        /// </summary>
        /// <param name="nameContainer">Name of the panel</param>
        /// <param name="mSize">Value of min size</param>
        public void RemoveMinSize(string nameContainer, MSize mSize)
        {
            // The whole entry is removed, with every size added under the name, and MinSize is
            // recalculated and notified.
            if (ListResizeContainer.ContainsKey((Object)nameContainer) == true)
            {
                ListResizeContainer.Remove(nameContainer);
                RecalcMinSize();

                OnPropertyChanged("MinSize");
            }
            // A new delegate still removes the earlier subscription because delegates compare by
            // target and method.
            mSize.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(mSize_PropertyChanged);
        }

        /// <summary>
        /// Calulate the size of the container, based on all the panels
        /// </summary>
        protected void RecalcMinSize()
        {
            double calcMinWidth = 0.0;
            double calcMinHeight = 0.0;

            foreach (System.Collections.DictionaryEntry itObject in ListResizeContainer)
            {
                IGestPanelSize gestPanelSize = (itObject.Value as IGestPanelSize);
                // Only Collapsed panels are skipped; Hidden ones still count towards the size.
                if (gestPanelSize.IsVisible != Visibility.Collapsed)
                {                    
                    double tempMinWidth = 0.0;
                    double tempMinHeight = 0.0;

                    CalcPanel(gestPanelSize, out tempMinWidth, out tempMinHeight);

                    // Panels stack vertically: heights add up while width goes through
                    // GetTheGreatestMinSize. For example, visible heights 100 and 50 give 150.
                    calcMinWidth = ToolSize.GetTheGreatestMinSize(new List<double> {calcMinWidth, tempMinWidth} );
                    calcMinHeight += tempMinHeight;                    
                }
            }
            if (this.DeltaMainBorder != null)
            {
                // With no visible panel both totals stay 0, so the border is not added; it is also
                // skipped when either total is 0.
                if ((calcMinWidth != 0.0) && (calcMinHeight != 0.0))
                {
                    calcMinWidth += this.DeltaMainBorder.Width;
                    calcMinHeight += this.DeltaMainBorder.Height;
                }
            }
            calcMinWidth = ToolSize.GetTheGreatestMinLong(this.defaultMinWidth, calcMinWidth);
            calcMinHeight = ToolSize.GetTheGreatestMinLong(this.defaultMinHeight, calcMinHeight);

            // MinSize is written only when the value differs, so equal results leave it untouched.
            if (MinSize.Width != calcMinWidth)
            {
                MinSize.Width = calcMinWidth;
            }
            if (MinSize.Height != calcMinHeight)
            {
                MinSize.Height = calcMinHeight;
            }
        }  
    }
}
