/*
 * Declares conversion between stored case data values and the values shown in controls, driven by
 * an advanced configuration dictionary. GetDefaultValue supplies the starting value.
 */
using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView
{
    public interface ICfgToCaseData
    {
        void LoadCfgCaseData(CaseData caseData, KeyValueCollection collection);
        object DataToGraphicData(Dictionary<string, object> advancedConfig, object value);
        object GraphicDataToData(Dictionary<string, object> advancedConfig, object value);
        object GetDefaultValue(Dictionary<string, object> advancedConfig);
    }
}
