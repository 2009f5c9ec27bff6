/*
 * Declares helpers for case data: copying entries out of configuration, checking edited values,
 * and reading, writing and comparing the system values of an interaction. Each validator takes the
 * value as object plus a per-entry configuration dictionary and returns bool, so each format check
 * runs on its own. IsCaseDataListValid and DiscardEditedValues take an array of lists, so several
 * lists are checked or reset in one call. AreInteractionsClosable answers for a whole list of
 * interactions at once.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using System;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView
{
    public interface ICaseDataHelper
    {
        #region to and from configuration

        CaseData ExtractAdditionalCaseData(CaseData caseData);
        CaseData CloneConfigurationCaseData(CaseData caseData);

        #endregion

        #region value validators
        /// <summary>
        /// Returns the length limit as an int, read from the same configuration dictionary that the
        /// string validators receive.
        /// </summary>
        int GetStringFormatMaxLength(Dictionary<string, object> caseDataConfig);

        bool IsValidStringFormatMaxLength(object value, Dictionary<string, object> caseDataConfig);

        bool IsValidStringFormatRegex(object value, Dictionary<string, object> caseDataConfig);

        bool IsValidIntFormat(object value, Dictionary<string, object> caseDataConfig);

        bool IsValidFloatFormat(object value, Dictionary<string, object> caseDataConfig);

        bool IsValidAnyFormat(object value, Dictionary<string, object> caseDataConfig);

        bool IsCaseDataListValid(IList<CaseData>[] listOfCaseDataArray);

        IList<CaseData> DiscardEditedValues(IList<CaseData>[] listOfCaseDataArray);

        bool AreInteractionsClosable(IList<IInteraction> interactions);

        #endregion

        #region system values

        bool UpdateSystemCaseDataAdvancedConfig(KeyValueCollection userProperties, CaseData caseData);

        bool UpdateSystemCaseDataValue(IInteraction interaction, CaseData caseData);

        void SetSystemCaseDataValue(CaseData caseData, object caseDataValue);

        string GetCorrectSystemValue(Object caseDataValue);

        bool IsSystemCaseDataValid(IInteraction interaction, CaseData caseData);

        bool AreSystemCaseDataValuesEqual(CaseData caseData, object caseDataValue1, object caseDataValue2);

        bool IsCaseDataSystem(CaseData caseData);
        #endregion

        IList<string> GetAllSystemProperties();

    }
}
