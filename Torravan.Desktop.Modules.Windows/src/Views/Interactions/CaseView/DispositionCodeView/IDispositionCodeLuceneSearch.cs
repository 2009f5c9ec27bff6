/*
 * Declares a search over disposition codes. Load takes the values to search, and
 * RebuildDispositionCodes fills a WPF ItemCollection for a criteria string.
 */
using System.Windows.Controls;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView
{
    public interface IDispositionCodeLuceneSearch
    {
        void Load(IList<IDispositionCodeValue> list);
        void RebuildDispositionCodes(ItemCollection col, string criteria);
    }
}
