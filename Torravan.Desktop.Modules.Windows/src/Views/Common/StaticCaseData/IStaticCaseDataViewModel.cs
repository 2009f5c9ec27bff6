/*
 * Extends the generic data view model with a case id, user data held as a key-value collection,
 * disposition codes and header styling. Load and Unload are declared together for the model's
 * active period, and OverrideBusinessAttributeName can be set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Windows.Views.Common.StaticCaseData
{
    public interface IStaticCaseDataViewModel: IGenericDataViewModel
    { 
        string CaseId { get; set; }
        /// <summary>
        /// ListOfCaseData, ReadOnly and RefreshListOfCaseData repeat IGenericDataViewModel with the
        /// same signatures, so one implementation serves both.
        /// </summary>
        IList<CaseData> ListOfCaseData { get; set; }
        /// <summary>
        /// Has only a getter, so callers change this collection's contents rather than the
        /// instance, and bound controls follow through its change notifications.
        /// </summary>
        ObservableCollection<CaseData> ListOfDispositionCode { get; }
        KeyValueCollection UserData { get; set; }

        SolidColorBrush FrameColor { get; }
        SolidColorBrush HeaderForegroundColor { get; }
        string Header { get; }

        bool ReadOnly { get; set; }
        void RefreshListOfCaseData();

        void Load();
        void Unload();

        string DispositionCodeLabel { get; }

        string OverrideBusinessAttributeName { get; set; }
    }
}
