/*
 * Declares a manager that builds a case detail view for a tooltip from a case, a host view and a
 * context dictionary.
 */
using System.Collections.Generic;
using System.Windows;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView
{
    public interface IInteractionToolTipCaseDetailManager
    {
        void CreateView(ICase theCase, IView view, IDictionary<string, object> context);
    }
}
