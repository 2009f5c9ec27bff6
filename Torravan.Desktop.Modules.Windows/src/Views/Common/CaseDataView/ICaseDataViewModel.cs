/*
 * Extends the generic data view model for the case data of one interaction. It adds a header,
 * frame and header brushes, a display mode and an expand flag for rendering. Load and Unload are
 * declared as a pair for the model's active period. IsContainingVisibleInformation and
 * IsItPossibleToAddAdditionalCaseData have only getters, which the view can read to decide what to
 * show.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Desktop.Modules.Windows.Views.Interactions;

using System.Windows;
using Torravan.Desktop.WPFCommon;
using Torravan.Enterprise.Commons.Collections;
using Microsoft.Practices.Composite.Wpf.Commands;

namespace Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView
{
    public interface ICaseDataViewModel: IGenericDataViewModel
    {
        IInteraction Interaction { get; set; }

        /// <summary>
        /// These members repeat IGenericDataViewModel with the same signatures, so one
        /// implementation satisfies both interfaces.
        /// </summary>
        IList<CaseData> ListOfCaseData { get; set; }
        IList<CaseData> ListOfAdditionalCaseData { get; set; }
        bool ReadOnly { get; set; }
        
        void SaveUpdateCaseData(CaseData caseData);
        void RefreshListOfCaseData();
        string Header { get; }
        void Load();
        void Unload();
        bool CanExpand { get; set; }
        SolidColorBrush FrameColor { get; }
        SolidColorBrush HeaderForegroundColor { get; }
        DisplayMode ViewDisplayMode { get; set; }
        bool IsContainingVisibleInformation { get; }
        bool IsItPossibleToAddAdditionalCaseData { get; }

        bool IsToastContext { get; set; }
    }
}
