/*
 * View model for one case: it holds the ICase, its error state, and the case data and last alert
 * error sub-view-models. It also exposes a dictionary from bundle ID to bundle controller, next to
 * HasBundleId and GetBundleControllerByBundleId lookups by the same key.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface ICaseViewModel : INotifyPropertyChanged
    {
        ICase Case { get; set; }
        bool IsCaseError { get; }
        ICaseDataViewModel CaseDataViewModel { get; set; }
        ILastAlertErrorViewModel LastAlertErrorViewModel { get; set; } 

        bool IsSharedInformation { get; }
        bool IsDisplayedCaseDataInformation { get; }

        /// <summary>
        /// SharedInformation is a method and is separate from the read-only IsSharedInformation
        /// flag.
        /// </summary>
        void SharedInformation();
        
        IDictionary<string, IBundleController> BundleControllerByBundleId { get; }
        bool HasBundleId(string bundleId);

        /// <summary>
        /// The case interaction panel's visibility and the enabled state of its toggle button are
        /// both settable, so they can be changed independently.
        /// </summary>
        bool IsCaseInteractionPanelVisible { get; set; }
        bool IsCaseInteractionPanelToggleBtnEnabled { get; set; }


        IBundleController GetBundleControllerByBundleId(string bundleId);

        void CloseCase();

        void Load();
        void Unload();
    }
}
