/*
 * Declares the model for a window that edits case data for one or more interactions. It holds the
 * interaction ids and the case data list, exposes Apply and Cancel commands, and offers
 * SetEditableCurrentValue and SaveUpdateListOfCaseData for committing edits.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Microsoft.Practices.Composite.Wpf.Commands;

namespace Torravan.Desktop.Modules.OpenMedia.View.EditableCaseData
{
    public interface IEditableCaseDataWindowModel
    {
        IList<string> InteractionIds { get; set; }

        object WorkbinsView { get; set; }

        void SaveUpdateListOfCaseData();

        IList<CaseData> ListOfCaseData { get; set; }

        DelegateCommand<object> CancelCommand { get; }

        DelegateCommand<object> ApplyCommand { get; }

        void SetEditableCurrentValue(CaseData caseData, object o);

        bool CanCommitCaseData { get;}
    }
    
}
