/*
 * Computes the minimum size of a window that holds a left and a right panel separated by a
 * fixed-width splitter. Widgets register their minimum sizes under a container name through
 * AddMinSize, which groups them into one panel record per name. Three things rerun RecalcMinSize:
 * a change in any registered size, a visibility toggle through Refresh, or a call to RefreshAll.
 * RecalcMinSize combines the visible records into minimums for each side and for the whole window,
 * writes them to MinSizeLeft, MinSizeRight and MinSize, and callers then raise PropertyChanged.
 * Init must run before any recalculation, because it creates the size objects the recalculation
 * writes to.
 */
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using System.Windows;

namespace Torravan.Desktop.Modules.OpenMedia.View.DimSize
{
	internal class WorkbinsSizeManager : SizeManager, IWorkbinsSizeManager
	{
		#region Attributes

		/// <summary>
		/// Used by Init and AddMinSize to resolve the size objects and panel records this manager
		/// fills.
		/// </summary>
		private readonly IUnityContainer container;
	    /// <summary>
	    /// Backing field for WidthSideButtonItemsControl; this class only stores and announces it.
	    /// </summary>
	    private double _WidthSideButtonItemsControl;

        private IMSize _MinSizeLeft;
        private IMSize _MinSizeRight;

        // Panel names given to AddMinSize by MainToolbarWorkbinsContainerView; the splitter is 7
        // wide there and nothing sits above the panels.
        private const string PanelLeft = "PanelLeft";
        private const string PanelRight = "PanelRight";
        /// <summary>
        /// Added once between the two side widths, and only when the right side has a nonzero
        /// width.
        /// </summary>
        private const double WidthSplitter = 7;
        /// <summary>
        /// Added to both side heights before they are compared; at 0 it leaves them unchanged.
        /// </summary>
        private const double TopData = 0;

		#endregion

		#region Constructor

        public WorkbinsSizeManager(IUnityContainer container) : base (container)
		{
			this.container = container;
		}       

		/// <summary>
		/// Detaches the handlers attached in Init; each null check covers an instance on which Init
		/// never ran.
		/// </summary>
		~WorkbinsSizeManager()
		{
            if (MinSizeLeft != null)
                (MinSizeLeft as INotifyPropertyChanged).PropertyChanged -= new PropertyChangedEventHandler(MinSizeLeft_PropertyChanged);
            if (MinSize != null)
                (MinSize as INotifyPropertyChanged).PropertyChanged -= new PropertyChangedEventHandler(MinSize_PropertyChanged);
            if (MinSizeRight != null)
                (MinSizeRight as INotifyPropertyChanged).PropertyChanged -= new PropertyChangedEventHandler(MinSizeRight_PropertyChanged);
		} 

		#endregion

		#region INSTANCIATE MEMBERS

        /// <summary>
        /// Initiate the size manager
        /// </summary>
        /// <param name="defaultMinWidth">minimal windows width</param>
        /// <param name="defaultMinHeight">minimal windows height</param>
        public void Init(double defaultMinWidth, double defaultMinHeight)
        {
            // The overall size relays its own changes as a MinSize notification, so bindings to
            // MinSize refresh when its width or height is set.
            MinSize = container.Resolve<IMSize>();
            MinSizeHide = container.Resolve<IMSize>();
            (MinSize as INotifyPropertyChanged).PropertyChanged += new PropertyChangedEventHandler(MinSize_PropertyChanged);

            // The left and right sizes relay their changes the same way, each under its own
            // property name.
            MinSizeLeft = container.Resolve<IMSize>();
            (MinSizeLeft as INotifyPropertyChanged).PropertyChanged += new PropertyChangedEventHandler(MinSizeLeft_PropertyChanged);
            MinSizeRight = container.Resolve<IMSize>();
            (MinSizeRight as INotifyPropertyChanged).PropertyChanged += new PropertyChangedEventHandler(MinSizeRight_PropertyChanged);

            // Starts at zero, so it adds nothing to the totals until a caller changes it.
            DeltaMainBorder = container.Resolve<IMSize>();
            DeltaMainBorder.Width = 0;
            DeltaMainBorder.Height = 0;
            
            // The chained assignment stores the defaults in the fields RecalcMinSize later applies
            // as a floor, and seeds MinSize with the same values.
            this.MinSize.Width = this.defaultMinWidth = defaultMinWidth;
            this.MinSize.Height = this.defaultMinHeight = defaultMinHeight;
        }

        private void MinSizeRight_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("MinSizeRight");
        }

        private void MinSizeLeft_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("MinSizeLeft");
        }

        private void MinSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("MinSize");
        }

	    public double WidthSideButtonItemsControl
	    {
	        get { return _WidthSideButtonItemsControl; }
	        // Raises the notification on every set, even when the value does not change.
	        set
	        {
	            _WidthSideButtonItemsControl = value;
                OnPropertyChanged("WidthSideButtonItemsControl");
	        }
	    }

        public IMSize MinSizeLeft
        {
            get { return _MinSizeLeft; }
            // The setter is private, so only Init replaces the object; later changes go through
            // its Width and Height.
            private set 
            {
                _MinSizeLeft = value;
                OnPropertyChanged("MinSizeLeft");
            }
        }
        public IMSize MinSizeRight
        {
            get { return _MinSizeRight; }
            private set
            {
                _MinSizeRight = value;
                OnPropertyChanged("MinSizeRight");
            }
        }

	    /// <summary>
	    /// Recalc the splitter 
	    /// </summary>
	    /// <param name="nameContainer">name widget</param>
	    /// <param name="visible">visible or not in mainwindow</param>
        public void Refresh(string nameContainer, bool visible)
        {
            // Stops at the first entry whose key equals nameContainer; an unknown name changes
            // nothing, but the sizes below are still recalculated.
            foreach (DictionaryEntry de in this.ListResizeContainer)
            {
                if (!(de.Key as string == nameContainer)) continue;
                IGestPanelSize ipanelSize = de.Value as IGestPanelSize;
                if (ipanelSize == null)
                {
                    break;
                }
                ipanelSize.IsVisible = visible ? Visibility.Visible : Visibility.Collapsed;
                break;
            }

            this.RecalcMinSize();
            this.OnPropertyChanged("MinSize");
        }
        
		/// <summary>
		/// Event tirggered when one of the minSizeWidget is changed in order to calculate the biggest width and height
		/// </summary>
		/// <param name="sender">instigator class</param>
		/// <param name="e">event</param>
        private void mSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Attached to every MSize passed to AddMinSize, so a change in any one widget's size
            // reruns the whole calculation.
            this.RecalcMinSize();
            this.OnPropertyChanged("MinSize");
        }
        
        /// <summary>
        /// This method will add a specific MinSize for a nameContainer
        /// </summary>
        /// <param name="nameContainer">Widget name</param>
        /// <param name="panelName">the name of PanelLeft or PanelRight</param>
        /// <param name="mSize">minSize width and height</param>
        /// <param name="isVisible">Visibility of the MinSize</param>
        public void AddMinSize(string nameContainer, string panelName, MSize mSize, Visibility isVisible)
        {            
            // The first call for a name creates its record and fixes its side from panelName.
            // Later calls for that name ignore panelName, append to the same list and overwrite
            // the record's visibility with the newest value.
            if (!ListResizeContainer.ContainsKey(nameContainer))
            {
                var panelSize = container.Resolve<IGestPanelSize>();
                panelSize.NameObject = panelName;
                ListResizeContainer.Add(nameContainer, panelSize);
                mSize.PropertyChanged += mSize_PropertyChanged;
                panelSize.ListMinSize.Add(mSize);
                panelSize.IsVisible = isVisible;
            }
            else
            {
                var panelSize = ListResizeContainer[nameContainer] as IGestPanelSize;
                mSize.PropertyChanged += mSize_PropertyChanged;
                panelSize.ListMinSize.Add(mSize);
                panelSize.IsVisible = isVisible;
            }            
        }
        
        /// <summary>
        /// A windows has created
        /// </summary>
        public void RefreshAll()
        {
			this.RecalcMinSize();
            this.OnPropertyChanged("MinSize");
        }

		/// <summary>
		/// recalculate each minSize for each panel
		/// </summary>
        protected void RecalcMinSize()
        {
            // Each side starts at 0, so a side with no visible records keeps 0 for both width and
            // height.
            var widthContainerLeft = 0d;
            var widthContainerRight = 0d;
            var heightContainerLeft = 0d;
            var heightContainerRight = 0d;

            foreach (DictionaryEntry var in this.ListResizeContainer)
            {
                var nameContainer = var.Key;
                IGestPanelSize gestPanel = var.Value as IGestPanelSize;

                // Collapsed records are skipped, so hiding a widget through Refresh can shrink the
                // minimum.
                if (gestPanel.IsVisible == Visibility.Collapsed) continue;

            	double wContainer = 0;
            	double hContainer = 0;
                // CalcPanel yields one width and height for the whole list of sizes held by this
                // record.
                this.CalcPanel(gestPanel, out wContainer, out hContainer);

                // A record whose side name matches neither constant is measured but counted on no
                // side.
                if ((string)gestPanel.NameObject == PanelLeft)
                {
                    // Each side keeps one value, chosen by ToolSize.GetTheGreatestMinSize, from
                    // its running value and this record's size.
                    widthContainerLeft = ToolSize.GetTheGreatestMinSize(new List<double> { widthContainerLeft, wContainer });
                    heightContainerLeft = ToolSize.GetTheGreatestMinSize(new List<double> { heightContainerLeft, hContainer });
                }
                else if ((string)gestPanel.NameObject == PanelRight)
                {
                    widthContainerRight = ToolSize.GetTheGreatestMinSize(new List<double> { widthContainerRight, wContainer });
                    heightContainerRight = ToolSize.GetTheGreatestMinSize(new List<double> { heightContainerRight, hContainer });
                }
            }
            // Example: a left width of 300 and a right width of 200 give 300 + 200 + 7 = 507. With
            // the right width at 0, the total is just 300 and no splitter width is added.
            var widthRight  = widthContainerRight != 0 ? widthContainerLeft + widthContainerRight + WidthSplitter : widthContainerLeft;
            var heightCalc = ToolSize.GetTheGreatestMinLong(heightContainerLeft + TopData, heightContainerRight + TopData);
			if (this.DeltaMainBorder != null)
			{
				// The border delta is added only when both totals are nonzero, so an empty layout
				// stays at zero until the defaults are applied.
				if (widthRight != 0 && heightCalc != 0)
				{
					widthRight += this.DeltaMainBorder.Width;
                    heightCalc += this.DeltaMainBorder.Height;
				}
			}

            // The defaults from Init are combined last, so they can raise the result even after
            // the border delta is added.
            widthRight = ToolSize.GetTheGreatestMinLong(this.defaultMinWidth, widthRight);
            heightCalc = ToolSize.GetTheGreatestMinLong(this.defaultMinHeight, heightCalc);

            // Zero values are never written, so a side with no visible records keeps its previous
            // minimum.
            if (this.MinSizeLeft.Width != widthContainerLeft && widthContainerLeft != 0)
                this.MinSizeLeft.Width = widthContainerLeft;
            if (this.MinSizeLeft.Height != heightContainerLeft && heightContainerLeft != 0)
				this.MinSizeLeft.Height = heightContainerLeft;

            // The right width comes from the final total, not from widthContainerRight. Example:
            // left 300, right 200 and a border delta of 10 give a total of 517, so the right side
            // gets 517 - (300 + 7) = 210. The right side therefore absorbs the border and any
            // raise from the defaults.
            if (this.MinSizeRight.Width != widthContainerRight && widthContainerRight != 0)
                this.MinSizeRight.Width = widthRight - (widthContainerLeft + WidthSplitter);
            if (this.MinSizeRight.Height != heightContainerRight && heightContainerRight != 0)
				this.MinSizeRight.Height = heightContainerRight;
			
            // The overall size is written through the base setters named WithoutPropertyChange;
            // every caller of RecalcMinSize raises MinSize itself right after.
            if (this.MinSize.Width != widthRight)
			{
				SetMinSizeWidthWithoutPropertyChange(widthRight);
			}
			
			if(this.MinSize.Height != heightCalc)
			{
				SetMinSizeHeightWithoutPropertyChange(heightCalc);
			}
        }
        #endregion
	}
}
