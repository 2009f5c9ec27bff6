/*
 * Holds the view state of one case bundle in the worksheet: display mode, selection, first-time
 * flag, main media type and allowed display modes. Each setter raises PropertyChanged only when
 * the value really changes. Setting DisplayMode to anything but Unknow also stores it in
 * CoreOptions under the current MainMediaType. MainMediaType therefore needs to be set before
 * DisplayMode for the setting to be stored under the right media type.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions
{
    /// <summary>
    /// Holds information about Case Bundle View in Worksheet
    /// </summary>
    internal class CaseViewStatus : ICaseViewStatus
    {
        public CaseViewStatus()
        {
            // A new status starts as first time; the field would otherwise default to false.
            this.IsFirstTime = true;
        }

        private DisplayMode displayMode;
        public DisplayMode DisplayMode
        {
            get
            {
                return this.displayMode;
            }
            set
            {
                if (this.displayMode != value)
                {
                    this.displayMode = value;
                    // Unknow is not written to the options, so the stored setting is left
                    // unchanged, while listeners are still told of the change.
                    if (this.displayMode != DisplayMode.Unknow)
                        CoreOptions.Default.SetInteractionBarQuickAccessModesSetting(this.MainMediaType, this.displayMode.ToString());
                    // Get Property Changed Listeners
                    OnPropertyChanged("DisplayMode");
                }
            }
        }
        private bool isSelected;
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    // Get Property Changed Listeners
                    OnPropertyChanged("IsSelected");
                }
            }
        }
        private bool isFirstTime;
        public bool IsFirstTime
        {
            get
            {
                return this.isFirstTime;
            }
            set
            {
                if (this.isFirstTime != value)
                {
                    this.isFirstTime = value;
                    // Get Property Changed Listeners
                    OnPropertyChanged("IsFirstTime");
                }
            }
        }
 
        private string mainMediaType;
 
        public string MainMediaType
        {
            get
            {
                return this.mainMediaType;
            }
            set
            {
                // String inequality here is an ordinal value comparison, so setting the same text
                // again raises no event.
                if(this.mainMediaType != value)
                {
                    this.mainMediaType = value;
                    OnPropertyChanged("MainMediaType");
                }
            }
        }
 
 
        public DisplayMode[] AuthorizedDisplayModes { get; set; }
 
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
