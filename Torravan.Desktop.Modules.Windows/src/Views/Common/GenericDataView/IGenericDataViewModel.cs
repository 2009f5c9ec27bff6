/*
 * Declares the shared model for editable case data. It keeps a main list and an additional list,
 * with calls to save, add and remove entries and to set an edited value. IsCaseDataListValid
 * checks the edits and DiscardEditedValues drops them. Id has only a getter.
 */
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    public interface IGenericDataViewModel
    {
        int Id { get; }
        bool ReadOnly { get; set; }

        void RefreshListOfCaseData();

        IList<CaseData> ListOfCaseData { get; set; }
        IList<CaseData> ListOfAdditionalCaseData { get; set; }

        void SaveUpdateCaseData(CaseData caseData);
        void RemoveAdditionalCaseData(CaseData caseData);
        void AddAdditionalCaseData(CaseData caseData);

        void SetEditableCurrentValue(CaseData caseData, object value);

        bool IsCaseDataListValid();
        void DiscardEditedValues();
    }
}
